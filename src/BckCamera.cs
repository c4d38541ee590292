/*
 * Moves the camera between three Animator tours and its starting pose. Start saves the position
 * and rotation and turns the Animator off. Each tour method turns it on and plays one state.
 * goToHome turns it off, restores the saved pose and rebinds the Animator.
 */
using UnityEngine;

public class BckCamera : MonoBehaviour {

	private Animator anm;
	private Vector3 origPosiz;
	private Vector3 origRotat;

	// Use this for initialization
	void Start () {
		anm = GetComponent<Animator>();
		origPosiz = transform.position;
		origRotat = transform.eulerAngles;
		stopTour();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void startTour01(){
		anm.enabled = true;
		anm.Play("Clock02");
	}

	public void startTour02(){
		anm.enabled = true;
		anm.Play("Clock01");
	}

	public void startTour03(){
		anm.enabled = true;
		anm.Play("Clock03");
	}
	public void stopTour(){
		anm.enabled = false;
	}

	public void goToHome(){
		stopTour();
		transform.position = origPosiz;
		transform.eulerAngles = origRotat;
		anm.Rebind() ;
	}


}
