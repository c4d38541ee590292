/*
 * Steps a UI dial image around in fixed angle slots. A press moves the slot index one way or the
 * other, wrapping at the ends, and the image eases toward the slot's press angle. A release then
 * sends it on to the release angle. Awake builds the table of slot angles from the image's
 * starting rotation, and Update advances the eased turn each frame. Other scripts read or set the
 * slot through the index accessors, in plain or inverted order.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rotore : MonoBehaviour {

    private GameObject rotore;
    private GameObject backRotor;

    public bool moveBack = false;   //se è stato impostato il back Rotor (muove l'altro rotore)
    private GameObject objMove;     //ogg che deve essere mosso con questo script
    public float rotateGradi;
    public bool SensoOrario = true;

    private float velocity = 1f;    //velocita di rotazione
    private bool isDown;
    private int index;
    private int numStep;            //quanti passi ci sono
    private bool isRunDw = false;
    private bool isRunUp = false;
    private Quaternion target;
    private float stopGradi;        //punto di arrivo del rotore
    /// <summary>
    /// Row i holds slot i's press angle in column 0 and its release angle in column 1. Rows past
    /// numStep stay unused.
    /// </summary>
    float[,] posizioni;        //matrice delle posizioni

    void Awake() {
        rotore = GameObject.Find("img_rotore");
        backRotor = GameObject.Find("img_rotor_back");

        if (!moveBack)
        {
            objMove = rotore;
        }
        else
        {
            objMove = backRotor;
        }



        // Thirty rows allow at most 30 slots, so numStep must be 29 or less, which needs an
        // absolute rotateGradi of at least 12.
        posizioni = new float[30, 2];   //approssimazione dei campane
        // With rotateGradi 45, 360/45 gives 8 slots and numStep 7, so the index runs from 0 to 7.
        numStep = ((int)(360 / Mathf.Abs(rotateGradi))) - 1; //numero degli step è intero
        float halfStep = rotateGradi / 2;
        float previus = objMove.transform.rotation.eulerAngles.z; //punto di appoggio da cui elaborare le posizioni

        // Slot 0 is fixed at the top: it presses at 360 minus half a step and releases just below
        // 360.
        posizioni[0, 0] = 360 - halfStep;
        posizioni[0, 1] = 359.9f;
        previus += halfStep;
        // From a starting rotation of 0 with 45-degree steps, slot 1 gets 22.5 and 45, slot 2 gets
        // 67.5 and 90, and so on. Each release angle lands on a multiple of the step.
        for (int i = 1; i <= numStep; i++)
        {
            posizioni[i, 0] = previus;                          //pos down
            posizioni[i, 1] = posizioni[i, 0] + halfStep ;   //pos up
            previus = posizioni[i, 1] + halfStep ;
        }

    }

    // Use this for initialization
    void Start () {
       
	}
	
	// Update is called once per frame
	void Update () {

        if (isRunDw) {
            // Each flag stays set until moveRotor reports that the target has been reached.
            isRunDw = moveRotor();
        }

        if(isRunUp){            
            isRunUp = moveRotor();
        }
    }

    private bool moveRotor() {
        // Angles are compared after rounding to whole degrees, so the turn stops within about half
        // a degree of the target. Lerp covers a fraction of the remaining gap each frame, which
        // gives an easing motion.
        if (System.Convert.ToInt16(objMove.transform.rotation.eulerAngles.z) != System.Convert.ToInt16(stopGradi))
        {
            objMove.transform.rotation = Quaternion.Lerp(objMove.transform.rotation, target, Time.deltaTime * velocity);
            return true;

        }
        else return false;
    }

    public void moveDx()
    {
        index--;
        startMovimento();
    }

    public void moveSx()
    {
        index++;
        startMovimento();
    }

    public void rotateButtonDw() {
        if (!isDown)
        {
            // The isDown guard ignores a second press before the release, so one press moves one
            // slot. SensoOrario sets the direction.
            if (SensoOrario) { index--; } else { index++; }
            startMovimento();
        }
    }

    void startMovimento()
    {

        // Wraps around: going below 0 jumps to numStep, and going above numStep returns to 0.
        if (index < 0 ) { index = numStep; }
        if (index > numStep) { index = 0;  }
        stopGradi = posizioni[index, 0];
        target = Quaternion.Euler(0, 0, stopGradi);

        isDown = true;
        isRunDw = true;
    }


    public void rotateButtonUp() {

        if (isDown)
        {        
            // The release sends the dial from the press angle on to the slot's release angle.
            stopGradi = posizioni[index, 1];
            target = Quaternion.Euler(0, 0, stopGradi);
            isDown = false;
            isRunUp = true;
        }
    }

    public int getIndex() {

        return index;
    }

    public int getIndexInv() {
        
        // Reverses the order but keeps slot 0 fixed. With numStep 7, index 1 gives 7 and index 7
        // gives 1.
        if (index == 0) { return 0;}
        else {return numStep + 1 - index;}
    }

    public void setIndex(int index)
    {
        this.index = index;
        startMovimento();
        // Pressing and releasing at once makes the release angle the target, so the dial turns
        // straight to the chosen slot.
        rotateButtonUp();
    }

    public void setIndexInv(int index) {
        this.index = index;
        // The inversion is applied to the value passed in, so callers give the slot in inverted
        // order.
        this.index = getIndexInv();
        startMovimento();
        rotateButtonUp();
    }
}
