/*
 * Moves the camera along one of three Animator clips and can bring it back to where it started.
 * Start stores the starting position and rotation and disables the Animator, so no clip plays
 * until a tour method turns it on again.
 */
using UnityEngine;

public class BH_Camera : MonoBehaviour
{

    private Animator anm;
    private Vector3 origPosiz;
    private Vector3 origRotat;
    // Start is called before the first frame update
    void Start()
    {
        anm = gameObject.GetComponent<Animator>();
        origPosiz = gameObject.transform.position;
        origRotat = gameObject.transform.eulerAngles;
        stopTour();
    }
 
    // Update is called once per frame
    void Update()
    {
        
    }

    public void startTourExt()
    {
        anm.enabled = true;
        anm.Play("HammerB_External_Camera");
    }

    public void startTourExt2()
    {
        anm.enabled = true;
        anm.Play("HammerB_External2_Camera");
    }

    public void startTourInt()
    {
        anm.enabled = true;
        anm.Play("HammerB_Internal_Camera");
    }
    
    public void stopTour()
    {
        anm.enabled = false;
    }

    public void goToHome()
    {
        // The Animator is disabled before the pose is written back, so it cannot overwrite the
        // restored transform; Rebind then resets it for the next tour.
        stopTour();
        gameObject.transform.position = origPosiz;
        gameObject.transform.eulerAngles = origRotat;
        anm.Rebind();
    }

}
