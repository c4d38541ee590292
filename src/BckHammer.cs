/*
 * Swings a hammer about its x axis between Euler 240 (up) and 300 (down), keeping the start y and
 * z, and plays its clip when a down stroke ends. Update handles three flags: runToStart lifts the
 * hammer once at startup, and down and up set runDw and runUp so that only one of them is on. Each
 * stop test compares the raw quaternion x component with a threshold, not the Euler angle.
 */
using UnityEngine;

public class BckHammer : MonoBehaviour {

	bool runToStart=true;
	bool runUp=false;
	bool runDw=false;
	float startPos=240;
	float endPos=300;
	Vector3 downRotation;
	Vector3 upRotation;
	AudioSource as_bang;

	void Awake() {
		as_bang = gameObject.AddComponent<AudioSource>();

	}
	// Use this for initialization
	void Start () {
		downRotation = new Vector3(endPos, transform.rotation.eulerAngles.y , transform.rotation.eulerAngles.z);
		upRotation = new Vector3(startPos, transform.rotation.eulerAngles.y , transform.rotation.eulerAngles.z);
	}

	// Update is called once per frame
	void Update () {
		// Each frame eases a fraction of the remaining turn, scaled by the frame time.
		if (runToStart==true){
			transform.rotation =  Quaternion.Slerp(transform.rotation, Quaternion.Euler(upRotation), Time.deltaTime * 1.0f) ;
			if(transform.rotation.x > 0.81f){
				runToStart=false;
			}
		}
		if (runDw==true){
			// The down stroke eases at 12 times the frame time and the return at 10, against 1 for
			// the startup lift.
			transform.rotation =  Quaternion.Slerp(transform.rotation, Quaternion.Euler(downRotation), Time.deltaTime * 12f) ;
			if(transform.rotation.x<0.53f){
				runDw=false;
				// The sound plays when the stroke ends, not at contact.
				as_bang.Play();
			}
		}
		if (runUp==true){
			transform.rotation =  Quaternion.Slerp(transform.rotation, Quaternion.Euler(upRotation), Time.deltaTime * 10f) ;
			if(transform.rotation.x>0.81f){
				runUp=false;
			}
		}
	}

	public void down(int index){
		runDw=true;
		runUp=false;
	}

	public void up(int index){
		runDw=false;
		runUp=true;
	}

	public void setNote(string note){
		as_bang.clip= (AudioClip)Resources.Load(note);

	}

	public string nome() {
		return "BELL";
	}		
}
