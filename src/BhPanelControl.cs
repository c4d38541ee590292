/*
 * Links twelve bell hammers to their note buttons, to the camera tours and to several sliding
 * panels. Awake finds the camera script and creates a recorder. Start finds the scene objects by
 * name, hooks up the recorder's and the record panel's events, and calls setNote, which loads each
 * button's sprites and each hammer's sound from the tuner using the rotor's index and the current
 * scale. During replay the recorder's playEvent presses the note buttons through the event system,
 * while Update moves any panel that is sliding and advances the recorder every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BhPanelControl : MonoBehaviour
{
    /// <summary>
    /// Sets the size of bells and the bound of every per-bell loop, so btnNote needs at least this
    /// many entries.
    /// </summary>
    private int numBells = 12;
    
    private GameObject[] bells;
    public Button[] btnNote;

    private Hammer bscr;
    private BH_Camera cameraScript;
    private RecorderBellHammer rec;

    private bool tourIsRun;
    private bool panelIsHide;

    private Tuner tuner;

    private Vector3 panelOrigPosiz;
    private Vector3 panelButtonOrigPosiz;
    private GameObject pnl_back;
    private GameObject pnl_button;
    private GameObject pnl_toMove;
    private GameObject pnl_Camera;
    private GameObject pnl_tuner;
    private GameObject pnl_out;
    private GameObject pnl_in;
    private BhPanelRecord pnl_record;

    private bool panelIsRunMoving;
    private bool panelMovIn;
    private bool panelCameraVisible;

    private bool tunerVisibile;
    private bool panelButttonIsRunMoving;

    public GameObject rotoreNote;
    private Rotore rotoreScript;
 

    private int indiceNota;
    private int codScala;


    private void Awake()
    {
        // These lookups happen in Awake, before Start, which calls setNote and so needs
        // rotoreScript; the camera object must be named "Main Camera".
        cameraScript = GameObject.Find("Main Camera").GetComponent<BH_Camera>();
        
        rotoreScript = rotoreNote.GetComponent<Rotore>();

        rec = new RecorderBellHammer();
    }


    // Start is called before the first frame update
    void Start()
    {
        tuner = new Tuner();


        bells = new GameObject[numBells];
        pnl_back = GameObject.Find("Panel_Back");
        pnl_button = GameObject.Find("Panel_button");
        pnl_record = GameObject.Find("Panel_record").GetComponent<BhPanelRecord>();
        pnl_Camera = GameObject.Find("Panel_camera");
        pnl_tuner = GameObject.Find("Panel_Tuner");
        pnl_record.hidePanelRecord();

        panelOrigPosiz = pnl_back.transform.localPosition;
        panelButtonOrigPosiz = pnl_button.transform.localPosition;

        // The end of playback and of recording also goes to the record panel, so its button
        // returns to the mic icon; a finished load on that panel comes back through endLoadEvent.
        rec.playEvent += playEvent;
        rec.endPlayEvent += endPlayEvent;
        rec.endPlayEvent += pnl_record.endPlayEvent;
        rec.endRecordEvent += pnl_record.endRecordEvent;
        pnl_record.endLoadPanelEvent += endLoadEvent;

        for (int i = 0; i < numBells; i++)
        { 
            // Each hammer is the child named "hammer" of an object bell01 to bell12; for i = 0,
            // (i+1) formatted "00" gives "bell01".
            bells[i] = GameObject.Find("bell" + (i+1).ToString("00")).transform.Find("hammer").gameObject;
            bscr = bells[i].GetComponent<Hammer>();
        }



        setNote();


        
        pnl_Camera.SetActive(panelCameraVisible);


    }
    

    /// <summary>
    /// Replays a recorded event as a real pointer press on that bell's note button, so playback
    /// runs through the same handlers as a touch; upDw 1 is down, 0 is up, and any other value does
    /// nothing.
    /// </summary>
    public void playEvent(int indexBell, int upDw)
    {
        if (upDw==1)
        {
            ExecuteEvents.Execute(btnNote[indexBell].gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
        }
        if (upDw == 0)
        {
            ExecuteEvents.Execute(btnNote[indexBell].gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
        }
    }

    public void endPlayEvent()
    {
    }

    /// <summary>
    /// Applies a loaded tuning: the rotor takes the key index and codScala takes the scale, then
    /// setNote reads the index back from the rotor.
    /// </summary>
    public void endLoadEvent(int tonalita, int ottava, int scala, float[,] parametri)
    {
        
        rotoreScript = rotoreNote.GetComponent<Rotore>();
        rotoreScript.setIndexInv(tonalita);
        codScala = scala;
        setNote();
    }

    // Update is called once per frame
    void Update()
    {
        // Each move method returns false once its panel is in place, which clears its flag and
        // stops further calls.
        if (panelIsRunMoving)
        {
            panelIsRunMoving = movePanel();
        }
        if (panelButttonIsRunMoving)
        {
            panelButttonIsRunMoving = movePanelButton();
        }
        rec.update();
    }

    /// <summary>
    /// Rebuilds every note button and hammer sound for the rotor's index and codScala. For each
    /// bell the tuner supplies a normal sprite name and a pressed sprite name under Button/Note,
    /// plus a sound name under sounds. The scale button shows the major image for 0 and the minor
    /// one for 1, and the key and scale then go to the recorder with octave 0.
    /// </summary>
    public void setNote()
    {
        indiceNota = rotoreScript.getIndexInv();

        for (int i = 0; i < numBells; i++)
        {

            btnNote[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/Note/" + tuner.getButton(indiceNota, codScala, i, true));


            SpriteState spstm = new SpriteState();
            spstm.pressedSprite = Resources.Load<Sprite>("Button/Note/" + tuner.getButton(indiceNota, codScala, i, false));
            btnNote[i].spriteState = spstm;


            bscr = bells[i].GetComponent<Hammer>();
            bscr.setNote("sounds/" + tuner.getNote(indiceNota, codScala, 0, i));
        

            if (codScala == 0) GameObject.Find("btn_scala").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_maj_of");
            if (codScala == 1) GameObject.Find("btn_scala").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_min_of");
        }
        RecorderBellHammer.setBellsGeneralParam(indiceNota, 0, codScala  );




    }
    /// <summary>
    /// panelMovIn sets the slide direction and Update performs the slide; the hide button turns 180
    /// degrees in both cases.
    /// </summary>
    public void hideShowPanel()
    {
        pnl_toMove = pnl_back;
        panelIsRunMoving = true;
        if (panelIsHide)
        {
            panelMovIn = true;




            GameObject.Find("btn_hidePannel").transform.Rotate(new Vector3(0,0,180));

        }
        else
        {
           panelMovIn = false;

            GameObject.Find("btn_hidePannel").transform.Rotate(new Vector3(0, 0, 180));
        }
        panelIsHide = !panelIsHide;
    }


    /// <summary>
    /// Each call moves the panel one step with Lerp at rate Time.deltaTime * 4, which covers that
    /// fraction of the remaining gap, about 6.7 percent per frame at 60 frames per second. It
    /// returns true while the panel still has to move.
    /// </summary>
    private bool movePanel()
    {
        if (panelMovIn)
        {
            // Moving in, the target lies 100 left of the original x, beyond the stop point, so the
            // Lerp crosses panelOrigPosiz.x in a finite number of frames rather than only
            // approaching it.
            if (pnl_toMove.transform.localPosition.x > panelOrigPosiz.x)
            {
                Vector3 endPos = new Vector3(panelOrigPosiz.x - 100, panelOrigPosiz.y, panelOrigPosiz.z);

                pnl_toMove.transform.localPosition = Vector3.Lerp(pnl_toMove.transform.localPosition, endPos, Time.deltaTime * 4);

                return true;
            }
        }
        else
        {
            // Moving out, the panel heads for x = 850, and the method keeps returning true while x
            // is below 950.
            if (pnl_toMove.transform.localPosition.x < 685 + 265)
            {
                Vector3 endPos = new Vector3(685 + 165, panelOrigPosiz.y, panelOrigPosiz.z);
                pnl_toMove.transform.localPosition = Vector3.Lerp(pnl_toMove.transform.localPosition, endPos, Time.deltaTime * 4);
                return true;
            }    
            
        }

        return false;
    }

    /// <summary>
    /// One click toggles a tour. If a tour is running, it stops the camera and marks the clicked
    /// button yellow; otherwise it marks that button green and starts the clip for tour 0, 1 or 2.
    /// tourIsRun flips whichever button was clicked.
    /// </summary>
    public void cameraStartTour(int tour)
    {
        setButtonTour(-1,0);
        if (tourIsRun)
        {
            cameraScript.stopTour();
            setButtonTour(tour,2);
        }
        else
        {
            setButtonTour(tour, 1);
            if (tour == 0) { cameraScript.startTourExt(); }
            if (tour == 1) { cameraScript.startTourInt(); }
            if (tour == 2) { cameraScript.startTourExt2(); }
        }
        tourIsRun = !tourIsRun;
    }
    
    
    /// <summary>
    /// Also hides the camera panel and clears tourIsRun, so the next cameraStartTour starts a tour.
    /// </summary>
    public void cameraGoToHome()
    {
        setButtonTour(0,0);
        cameraScript.goToHome();
        tourIsRun = false;
        panelCameraVisible = false;
        pnl_Camera.SetActive(panelCameraVisible);

    }

    /// <summary>
    /// Clears all three tour buttons, then colours the one for tour: state 1 gives green, state 2
    /// gives yellow, and any other state leaves it clear. tour is zero-based, so tour 2 becomes
    /// btn_tour_03, and -1 with state 0 only clears the buttons.
    /// </summary>
    private void setButtonTour(int tour, int stato)
    {
       
           
        tour++;

        string btnName = "btn_tour_0" + tour.ToString();
        
        GameObject.Find("btn_tour_01").GetComponent<Image>().color = Color.clear;
        GameObject.Find("btn_tour_02").GetComponent<Image>().color = Color.clear;
        GameObject.Find("btn_tour_03").GetComponent<Image>().color = Color.clear;

        if (stato == 1) { GameObject.Find(btnName).GetComponent<Image>().color = Color.green; }
        if (stato == 2) { GameObject.Find(btnName).GetComponent<Image>().color = Color.yellow; }
        
    }




    public void showPanelRecord()
    {
        pnl_record.showPanelRecord();
    }

    public void showHideCameraPanel()
    {
        panelCameraVisible = !panelCameraVisible;
        pnl_Camera.SetActive(panelCameraVisible);
    }

    public void setScala()
    {
        codScala++;
        if (codScala > 1) codScala = 0;
        setNote();
        
    }


    /// <summary>
    /// Swaps the note-button panel and the tuner panel: the visible panel slides out and the other
    /// slides in. When leaving the tuner, setNote runs first, so the buttons return matching the
    /// current rotor index.
    /// </summary>
    public void tuneShowHide()
    {
        if (tunerVisibile)
        {
            setNote();
            pnl_in = pnl_button;
            pnl_out = pnl_tuner;
            GameObject.Find("btn_Tuner").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_cviolino_of");

        }
        else
        {
            pnl_out = pnl_button;
            pnl_in = pnl_tuner;
            GameObject.Find("btn_Tuner").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_cviolino_on");


        }
        
        tunerVisibile = !tunerVisibile;

        panelButttonIsRunMoving = true;
    }

    /// <summary>
    /// Works in two phases, one step per frame. The outgoing panel moves toward x = 1000 until it
    /// reaches 850, then the incoming panel moves toward 400 left of the original x until it passes
    /// it, and finally it snaps exactly to panelButtonOrigPosiz and the method returns false.
    /// </summary>
    private bool movePanelButton()
    {
        if(pnl_out.transform.localPosition.x<685 + 165)
        {
            Vector3 endPos = new Vector3(1000, panelButtonOrigPosiz.y, panelButtonOrigPosiz.z);

            pnl_out.transform.localPosition = Vector3.Lerp(pnl_out.transform.localPosition, endPos, Time.deltaTime * 4);

            return true;
        }
        if (pnl_in.transform.localPosition.x > panelButtonOrigPosiz.x)
        {
            Vector3 endPos = new Vector3(panelButtonOrigPosiz.x - 400, panelButtonOrigPosiz.y, panelButtonOrigPosiz.z);

            pnl_in.transform.localPosition = Vector3.Lerp(pnl_in.transform.localPosition, endPos, Time.deltaTime * 4);

            return true;
        }
        
        pnl_in.transform.localPosition = panelButtonOrigPosiz;
        return false ;
        
    }
}
