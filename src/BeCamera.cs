/*
 * Moves the camera between three Animator tours, two external and one internal, and its starting
 * pose. Start saves the pose and turns the Animator off. Each tour turns it on and plays one
 * state. goToHome turns it off, restores the pose and rebinds.
 */
using UnityEngine;

public class BECamera : MonoBehaviour {
	
	private Vector3 origPosiz;
	private Vector3 origRotat;

	private Animator anm;

	// Use this for initialization
	void Start () {
		anm = GetComponent<Animator>();
		origPosiz = transform.position;
		origRotat = transform.eulerAngles;
		stopTour();
	}

	public void startTourExt(){
		anm.enabled = true;
		anm.Play("ElectricB_External01");
	}
	public void startTourExt2(){
		anm.enabled = true;
		anm.Play("ElectricB_External02");
	}

	public void startTourInt(){
		anm.enabled = true;
		anm.Play("ElectricB_Internal01");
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
	// Update is called once per frame
	void Update () {
		
	}
}
