/*
 * Drives one bell: a Rigidbody turned by torque while force is on, a looping sound whose volume
 * follows the angular speed, a clip played when the child "Batoc" hits it, and two hand animations
 * shown while force is on. applyForceOn and applyForceOff set flagAppForceIsOn and the hands;
 * FixedUpdate applies torque inside the angle range and calls applyForceOff outside it.
 * setParameters supplies the volume divisor, torque scale, direction mode and clip, and reset
 * restores the pose saved in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class bellScript : MonoBehaviour
{
    AudioSource as_bang;
    AudioSource cigolio1;
    private Rigidbody rb;

    Animator handAnimationSx;
    Animator handAnimationDx;

    float VolumeSliderOil = 1f;
    float ForceSliderForce;
    int ForceDirection;

    float volCig;

    bool handFlagIsOnSx;
    bool handFlagIsOnDx;

    /// <summary>
    /// Milliseconds (DateTime ticks / 10000) when each hand was released; FixedUpdate hides that
    /// hand 1000 ms later.
    /// </summary>
    long handMillisecondsDx;
    long handMillisecondsSx;

    /// <summary>
    /// Torque sign (+1, -1 or 0) captured when a hand starts, so it holds until the next
    /// applyForceOn.
    /// </summary>
    int memDirection;

    // Reset
    Vector3 Bell_originalPosition;
    Vector3 Bell_originalRotation;
    Vector3 Batoc_originalPosition;
    Vector3 Batoc_originalRotation;

    bool flagAppForceIsOn;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        Bell_originalPosition = transform.position;
        Bell_originalRotation = transform.localEulerAngles;
        Batoc_originalPosition = transform.Find("Batoc").position;
        Batoc_originalRotation = transform.Find("Batoc").localEulerAngles;

        // Children 3 and 4 must carry the Sx and Dx Animator and Renderer; both start hidden.
        handAnimationSx = this.gameObject.transform.GetChild(3).GetComponent<Animator>();
        handAnimationDx = this.gameObject.transform.GetChild(4).GetComponent<Animator>();
        this.gameObject.transform.GetChild(3).GetComponent<Renderer>().enabled = false;
        this.gameObject.transform.GetChild(4).GetComponent<Renderer>().enabled = false;

        // 50 divides the angular speed for the looping sound until setParameters replaces it.
        VolumeSliderOil = 50;
        ForceSliderForce = 0.8f;
        ForceDirection = 0;

        //cigolio
        cigolio1 = this.gameObject.AddComponent<AudioSource>();
        // The looping clip plays from Awake at volume 0; FixedUpdate only changes its volume.
        cigolio1.clip = (AudioClip)Resources.Load("sounds/cigolio");
        cigolio1.loop = true;
        cigolio1.volume = 0;
        cigolio1.Play();

        handFlagIsOnSx = false;
        handFlagIsOnDx = false;

        as_bang = this.gameObject.AddComponent<AudioSource>();
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate() {
        // localEulerAngles.z lies in 0–360, so the test holds below 100 or above 260 degrees: z=90
        // gives 90 and torque applies, z=120 gives 60 and force is switched off.
        if (System.Math.Abs(GetComponent<Rigidbody>().transform.localEulerAngles.z - 180) > 80)
        {   
            if (flagAppForceIsOn) {
                applyForce();
            }
        }
        else {
            applyForceOff();
        }
        // attivo il cigolio
        if (name == "bell01")
        {
            // Only bell01 to bell04 set the volume; any other name keeps it at 0.
            cigolio1.volume=getCigolioVol();
        }
        if (name == "bell02")
        {
            cigolio1.volume = getCigolioVol();
        }
        if (name == "bell03")
        {
            cigolio1.volume = getCigolioVol();
        }
        if (name == "bell04")
        {
            cigolio1.volume = getCigolioVol();
        }
        // A released hand stays visible for a second while its _back animation plays, then its
        // renderer is turned off.
        if (!handFlagIsOnSx)
        {
            if ((System.DateTime.Now.Ticks / 10000) - handMillisecondsSx > 1000)
            {
                this.gameObject.transform.GetChild(3).GetComponent<Renderer>().enabled = false;
            }
        }
        if (!handFlagIsOnDx)
        {
            if ((System.DateTime.Now.Ticks / 10000) - handMillisecondsDx > 1000)
            {
                this.gameObject.transform.GetChild(4).GetComponent<Renderer>().enabled = false;
            }
        }
    }

    public void reset(){
        transform.position = Bell_originalPosition;
        transform.localEulerAngles = Bell_originalRotation;
        transform.Find("Batoc").position = Batoc_originalPosition;
        transform.Find("Batoc").localEulerAngles = Batoc_originalRotation;
        if (rb != null)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            transform.Find("Batoc").GetComponent<Rigidbody>().velocity = Vector3.zero;
            transform.Find("Batoc").GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Mode 0 gives +1, mode 1 gives -1, mode 2 follows the swing (negative angular z gives -1,
    /// zero or positive +1); any other mode gives 0 and so no torque.
    /// </summary>
    int getDirection(int ForceDirection){
        int dir =0;
        if (ForceDirection == 0)
        {
            dir = 1;
        }
        if (ForceDirection == 1)
        {
            dir = -1;
        }
        if (ForceDirection == 2) { 
            if (rb.angularVelocity.z < 0) {
                dir = -1;
            }
            else {
                dir = 1;
            }
        }
        return dir;
    } 

    float getCigolioVol() {
        // Example: angular speed 5 rad/s with divisor 50 gives volume 0.1.
        volCig = System.Math.Abs(GetComponent<Rigidbody>().angularVelocity.z);
        volCig /= VolumeSliderOil;
        return volCig;
    }


    void OnCollisionEnter (Collision collisionInfo)
    {
        if (collisionInfo.collider.name == "Batoc")
        {
            as_bang.Play();
        }
    }
    void OnCollisionStay(Collision collisionInfo)
    {
    }
    void OnCollisionExit(Collision collisionInfo)
    {
    }

    
    public void applyForceOn() {
        flagAppForceIsOn = true;
        // Positive direction uses the Sx hand, negative the Dx hand; a hand starts only when the
        // other is off, and flagAppForceIsOn is set even if neither starts.
        if ((ForceDirection == 0) || ((ForceDirection == 2) && (getDirection(ForceDirection) > 0)))
        {
            if (!handFlagIsOnDx)
            {
                handAnimationSx.Play("HandAnimation");
                this.gameObject.transform.GetChild(3).GetComponent<Renderer>().enabled = true;
                handFlagIsOnSx = true;
                memDirection = getDirection(ForceDirection);
            }
        }
        if ((ForceDirection == 1) || ((ForceDirection == 2) && (getDirection(ForceDirection) <= 0)))
        {
            if (!handFlagIsOnSx)
            {
                handAnimationDx.Play("HandAnimationDx");
                this.gameObject.transform.GetChild(4).GetComponent<Renderer>().enabled = true;
                handFlagIsOnDx = true;
                memDirection = getDirection(ForceDirection);
            }
        }
    }
    public void applyForceOff() {
        flagAppForceIsOn = false;
        if (handFlagIsOnSx)
        {
            handFlagIsOnSx = false;
            handAnimationSx.Play("HandAnimation_back");
            handMillisecondsSx = System.DateTime.Now.Ticks / 10000;
        }
        if (handFlagIsOnDx)
        {
            handFlagIsOnDx = false;
            handAnimationDx.Play("HandAnimationDx_back");
            handMillisecondsDx = System.DateTime.Now.Ticks / 10000;
        }
    }

    void applyForce() { 
        // Example: force 0.8 gives torque 24 around z on each physics step.
        rb.AddTorque(new Vector3(0, 0, (30 * ForceSliderForce) * memDirection), ForceMode.Force);
    }

    public void setParameters(float oil, float force, int forceDirection, string note){
        VolumeSliderOil = oil;
        ForceSliderForce = force;
        ForceDirection = forceDirection;
        as_bang.clip = (AudioClip)Resources.Load(note);
    }
}
