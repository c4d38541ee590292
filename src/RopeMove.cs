/*
 * Drives one rope-and-wheel bell rig in Unity physics. Awake finds the child parts and starts a
 * looping creak sound, FixedUpdate runs the wheel logic, and Update sets the creak volume from the
 * wheel's spin. The wheel starts in a high-drag start mode until its x angle comes near zero, then
 * raises EndStartModeEvent. After that, ForceToBellDw and ForceToBellUp switch a pulling state
 * that applies torque on each physics step. While the rope is not pulled, reversals of the wheel's
 * spin are counted, and after three of them the drag switches to a friction-based value.
 */
using UnityEngine;

public class RopeMove : MonoBehaviour
{
    #region vars
    Transform RigidRope;
    Rigidbody RigidRope_rb;
    Transform Ruota;
    Rigidbody Ruota_rb;

    Transform Hand;
    Renderer HandRender;
    Rigidbody Batoc_rb;

    bool isDown;
    Rigidbody rbRuota;
    Rigidbody rbBell;

    /// <summary>
    /// Counts sign reversals of the wheel's z angular velocity since the last press or release,
    /// because ForceToBellDw and ForceToBellUp reset it to zero.
    /// </summary>
    int numeroCicliSenzaInterazione;
    Vector3 angVel;
    /// <summary>
    /// Holds the sign of the last seen z angular velocity as +1 or -1; Awake sets it to -1 so that
    /// the first positive spin counts as a reversal.
    /// </summary>
    float angVelPrec;

    int index;
    bool isStart = true;

    AudioSource Cigolio;
    float VolCig;

    public delegate void EndStartModeDelegate();
    public static event EndStartModeDelegate EndStartModeEvent;
    #endregion


    private void Start()
    {
    }

    private void Awake()
    {
        index = RopeBellParam.GetIndexFromName(name);

        RigidRope = transform.Find("RigidRope");
        RigidRope_rb = RigidRope.GetComponent<Rigidbody>();
        Ruota = transform.Find("Ruota");
        Ruota_rb = Ruota.GetComponent<Rigidbody>();

        Hand = transform.Find("Hand");
        HandRender = Hand.GetComponent<Renderer>();

        Batoc_rb = transform.Find("BellGroup").transform.Find("Batoc").GetComponent<Rigidbody>();

        HandRender.enabled = false;
        angVelPrec = -1;

        Cigolio = gameObject.AddComponent<AudioSource>();
        Cigolio.clip = (AudioClip)Resources.Load("sounds/cigolio");
        Cigolio.loop = true;
        Cigolio.volume = 0f;
        Cigolio.Play();

        RopeRecorder.GoToInStartModeEvent += GotoInStartMode;
    }

    private void Update()
    {
        Cigolio.volume = GetCigolioVol();

    }

    void FixedUpdate()
    {
        UpdateWheel();
    }

    private void UpdateWheel()
    {
        Hand.transform.position = RigidRope.position;
        RopeBellParam.SetRopeY(index, Hand.transform.localPosition.y);

        if (isStart)
        {
            Ruota_rb.angularDrag = 200f;
            HandRender.enabled = false;
            // Euler x is read in the range 0 to 360, so this window is about ten degrees either
            // side of zero; for example, both 355 and 5 end start mode.
            if (Ruota.transform.localEulerAngles.x > 350 || Ruota.transform.localEulerAngles.x < 10) {
                Ruota_rb.angularDrag = 100f;
                Batoc_rb.angularDrag = 15f;
                isStart = false;
                EndStartModeEvent();
            }
            return;
        }
        if (isDown)
        { 
            // Torque scales with fixedDeltaTime times timeScale; at a 0.02 step and normal speed
            // this gives -180 times the force on each step.
            Ruota_rb.AddTorque(new Vector3(0, 0, -9000 * RopeBellParam.GetForce() * (Time.fixedDeltaTime * Time.timeScale) ));
            Hand.transform.rotation = Quaternion.LookRotation(-Camera.main.transform.forward,Camera.main.transform.up);
            return;
        }
        angVel = Ruota_rb.angularVelocity;
        if ((angVel.z > 0) && (angVelPrec < 0))
        {
            angVelPrec = 1;
            numeroCicliSenzaInterazione++;
        }
        if ((angVel.z < 0) && (angVelPrec > 0))
        {
            angVelPrec = -1;
            numeroCicliSenzaInterazione++;
        }
        if (numeroCicliSenzaInterazione > 2)
        {
            Ruota_rb.angularDrag = 4f * RopeBellParam.GetFriction();
        }
    }

    public void ForceToBellDw()
    {
        RopeRecorder.recordButton(index, RopeRecorder.Azione.Down);
        numeroCicliSenzaInterazione = 0;
        Ruota_rb.angularDrag = 2f;
        isDown = true;
        HandRender.enabled = true;
    }

    public void ForceToBellUp()
    {
        RopeRecorder.recordButton(index, RopeRecorder.Azione.Up);
        numeroCicliSenzaInterazione = 0;
        isDown = false;
        HandRender.enabled = false;
    }

    private float GetCigolioVol()
    {
        VolCig = System.Math.Abs(Ruota_rb.GetComponent<Rigidbody>().angularVelocity.z);
        // An oil value of 1 silences the creak, while at oil 0 the volume equals the absolute z
        // spin.
        VolCig *= (1-RopeBellParam.GetOil());
        return VolCig;
    }

    public void GotoInStartMode()
    {
        isStart = true;
    }
}
