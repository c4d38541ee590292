/*
 * Drives the bell-tower control UI. At Start it finds the panels, displays and nine bell objects
 * by name, then routes button clicks to the selected bell's BElettric script and slides between
 * the play, tuner and settings panels from Update. Each bell reports its running state through
 * RunStop, and once every bell has reported, isInRun gates most buttons. Held buttons set a flag
 * and reset the shared BtnDeltaTime, which Update turns into repeated steps. Key, scale and octave
 * choices flow through Tuner into each bell's sound and button sprites, and loaded settings arrive
 * through PanelRecordScr's endLoadPanelEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class PanelControl : MonoBehaviour
{
    /// <summary>
    /// Sizes the bells and bellInPosiz arrays and bounds every loop over btnSelect, so btnSelect
    /// must hold at least this many entries and the scene must contain bell01 through bell09.
    /// </summary>
    private int numBells = 9;

    private bool pnlCommandIsVisible = true;

    private Tuner tuner;

    private GameObject[] bells;
    private GameObject pnl_Camera;

    public Button[] btnSelect;
    public GameObject rotoreNote;
    private Rotore rotoreScript;
    /// <summary>
    /// The bell that the settings controls (angle, velocity, pause, auto) act on. select sets it in
    /// settings mode, but the loops in Start and setNote also reassign it and leave it on the last
    /// bell.
    /// </summary>
    private BElettric bscr;

    private int selected;

    /// <summary>
    /// Hold timer shared by the angle, velocity and pause buttons; each press resets it, and Update
    /// counts it up to one second before switching to fast repeat.
    /// </summary>
    private float BtnDeltaTime;
    private bool isMovingGradiSx;
    private bool isMovingGradiDx;
    private bool isOn;
    private bool isInPlay;
    /// <summary>
    /// OR of the running flags reported so far in the current round of RunStop calls.
    /// </summary>
    private bool isRun;
    /// <summary>
    /// Counts RunStop calls in the current round; the round closes when it reaches numBells.
    /// </summary>
    private int isRunConta;
    /// <summary>
    /// Result of the last complete round; bellIsRun returns it, and it blocks positioning, play,
    /// on/off and the settings panel.
    /// </summary>
    private bool isInRun;

    private PanelRecordScr rec;
    
    #region panelParameter
    private GameObject pnl_gradi;
    private GameObject pnl_tuner;
    private GameObject pnl_in;
    private GameObject pnl_out;
    private GameObject pnl_play;
    private GameObject pnl_Record;
    private GameObject dsp_gradi;
    private GameObject dsp_vel;
    private GameObject dsp_pause;
    private GameObject btn_onOff;
    private GameObject btn_PlayStop;

    private bool[] bellInPosiz;
    #endregion

    private enum PanelName {tuner, settings, play };
    private GameObject btn_setPaly;
    #region ButtonDSP - btnVelocityValues
    /// <summary>
    /// Velocity change per second while a velocity button is held; the down handler sets its sign
    /// to pick the direction.
    /// </summary>
    private float btn_vel_inc = 0.2f;
    /// <summary>
    /// Pause step per frame while a pause button is held; the down handlers overwrite it with 0.1
    /// or -0.1.
    /// </summary>
    private float btn_pause_inc = 0.2f;
    private DisplayNumber dsp_gradi_script;
    private DisplayNumber dsp_vel_script;
    private DisplayNumber dsp_pause_script;
    private bool btn_vel_isdown;
    private bool btn_pause_isdown;
    #endregion

    #region PanelMove
    /// <summary>
    /// Local position the play panel had at Start; movePanel parks every incoming panel here.
    /// </summary>
    private Vector3 panelOrigPosiz;
    
    private bool panelIsRunMoving;
    #endregion

    #region Tuner

    private int indiceNota = 0;
    private int indiceOttava = 0;
    private GameObject btn_Ottava;
    /// <summary>
    /// Labels of the form octave_note for three octaves of twelve semitones, each octave starting
    /// at A.
    /// </summary>
    private string[] note = new string[] {
                    "0_A", "0_A#", "0_B", "0_C", "0_C#", "0_D", "0_D#", "0_E", "0_F", "0_F#", "0_G", "0_G#",
                    "1_A", "1_A#", "1_B", "1_C", "1_C#", "1_D", "1_D#", "1_E", "1_F", "1_F#", "1_G", "1_G#",
                    "2_A", "2_A#", "2_B", "2_C", "2_C#", "2_D", "2_D#", "2_E", "2_F", "2_F#", "2_G", "2_G#" };
    #endregion
    #region
    private bool panelCameraVisible = false;
    private BECamera cameraScript;
    private bool tourIsRun = false;
    private PanelName pname;
    /// <summary>
    /// 0 shows the major scale sprite and 1 the minor one; setScala cycles between these two
    /// values.
    /// </summary>
    private int codScala = 0;

    private bool firstTime = true;
    #endregion

    /// <summary>
    /// Collects one report per bell. With nine bells, if bell 3 reports true and the other eight
    /// report false, the ninth call finds the OR true, shows the wait-on sprite and sets isInRun.
    /// The count is not tied to indexBell, so a bell reporting twice in one round counts twice.
    /// </summary>
    public void RunStop(int indexBell, bool isRun)
    {
        isRunConta++;
        this.isRun = this.isRun | isRun;

        if (isRunConta == numBells)
        {
            if (this.isRun)
            {
                GameObject.Find("img_isRun").GetComponent<Image>().sprite = Resources.Load<Sprite>("Pannelli/dsp_wait_on");
                isInRun = true;
            }
            else
            {
                GameObject.Find("img_isRun").GetComponent<Image>().sprite = Resources.Load<Sprite>("Pannelli/dsp_wait_of");
                isInRun = false;
            }

            // Reset so the next round starts from false and zero.
            this.isRun = false;
            isRunConta = 0;
        }
    }
    #region first

    /// <summary>
    /// Subscribing here in Awake means the handler is already attached when Start calls
    /// loadDefault.
    /// </summary>
    public void Awake()
    {

        cameraScript = GameObject.Find("Main Camera").GetComponent<BECamera>();
        rotoreScript = rotoreNote.GetComponent<Rotore>();
        rec = GameObject.Find("Panel_Record").GetComponent<PanelRecordScr>();
        rec.endLoadPanelEvent += endLoadEvent;
        
    }

    void Start()
    {
       
        
        bellInPosiz = new bool[numBells];
        bells = new GameObject[numBells];
        pnl_gradi = GameObject.Find("Panel_gradi");
        pnl_tuner = GameObject.Find("Panel_tuner");
        pnl_play = GameObject.Find("Panel_Play");
        pnl_Record = GameObject.Find("Panel_Record");
        // The record panel is found before it is deactivated, because GameObject.Find does not
        // return inactive objects; later calls reach its script through this reference.
        pnl_Record.SetActive(false);
        pnl_Camera = GameObject.Find("Panel_camera");
        btn_Ottava = GameObject.Find("btn_ottava");
        
        dsp_gradi = GameObject.Find("DisplayGradi");
        dsp_vel = GameObject.Find("DisplayVelocity");
        dsp_pause= GameObject.Find("DisplayPause");
        btn_setPaly = GameObject.Find("btn_setPlay");
        btn_setPaly.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_play_of");
        btn_onOff = GameObject.Find("btn_onOff");
        btn_PlayStop = GameObject.Find("btn_playStop");

        dsp_gradi_script = dsp_gradi.GetComponent<DisplayNumber>();
        dsp_vel_script = dsp_vel.GetComponent<DisplayNumber>();
        dsp_pause_script = dsp_pause.GetComponent<DisplayNumber>();

        for (int i = 0; i < numBells; i++)
        {
            // Bell names use two digits, so index 0 looks up bell01 and index 8 looks up bell09.
            // Each bell's IsRunPosiz event is wired to RunStop.
            bells[i] = GameObject.Find("bell" + (i + 1).ToString("00"));
            bells[i].GetComponent<BElettric>().IsRunPosiz += new BElettric.IsRunPosizEventDelegate(RunStop);
            bscr = bells[i].GetComponent<BElettric>();
        }
        tuner = new Tuner();
        panelOrigPosiz = pnl_play.transform.localPosition;
        // Making settings the current panel lets panelPlay below, which returns early only when
        // already in play, swap panels: pnl_out becomes Panel_gradi, pnl_in becomes Panel_Play,
        // and the slide starts.
        pnl_in = pnl_gradi;
        pname = PanelName.settings;
        setNote();
        panelPlay();
        // With pname now play and isInPlay false, this call does nothing.
        select(0);
        isRunConta = 0;
        // firstTime starts true and is cleared here, so loadDefault runs only on the first Start.
        if (firstTime)
        {
            pnl_Record.GetComponent<PanelRecordScr>().loadDefault();
            firstTime = false;
        }
        pnl_Camera.SetActive(panelCameraVisible);
    }
        
        #endregion

    void Update()
    {
        // movePanel returns false once the incoming panel is in place, which ends the slide.
        if (panelIsRunMoving)
        {
            panelIsRunMoving = movePanel();
        }
            // Hold-to-move: for the first second each frame sends a single step, after that each
            // frame sends the continuous MoveSx or MoveDx, and the angle display follows the bell.
            if(isMovingGradiSx || isMovingGradiDx)
        {
            if(BtnDeltaTime > 1f)
            {
                if (isMovingGradiSx)
                    bscr.MoveSx();
                else
                    bscr.MoveDx();
            }
            else
            {
                BtnDeltaTime += Time.deltaTime;

                if (isMovingGradiSx)
                    bscr.MoveSxStep();
                else
                    bscr.MoveDxStep();

            }
            dsp_gradi_script.setVaule(bscr.getAngleRelative());
        }
        if(btn_vel_isdown)
        {
            if (BtnDeltaTime > 1f)
            {
                // Scaled by frame time, so with btn_vel_inc at 0.2 the velocity changes by 0.2 per
                // second, shown as 2 display units per second.
                setVelocity(btn_vel_inc * Time.deltaTime);
                
            }
            else
            {
                BtnDeltaTime += Time.deltaTime;
            }
        }

        if(btn_pause_isdown)
        {
            if (BtnDeltaTime > 1f)
            {
                // Not scaled by frame time: at 60 frames per second a 0.1 step adds 6 to the pause
                // each second until the 0 to 30 clamp stops it.
                setPause(btn_pause_inc);

            }
            else
            {
                BtnDeltaTime += Time.deltaTime;
            }
        }
    }
    #region BellManagement

    /// <summary>
    /// In play mode a click rings the bell, but only while playing. In settings mode it makes the
    /// bell current, disables its button so the disabled sprite from setNote marks it, and
    /// refreshes the displays. In tuner mode nothing happens.
    /// </summary>
    public void select(int sel)
    {

        if(pname == PanelName.play)
        {
            if (isInPlay)
            {
                bells[sel].GetComponent<BElettric>().Go();
            }
        }

        if (pname == PanelName.settings)
        {

            selected = sel;

            for (int i = 0; i < numBells; i++)
            {
                // Every button is re-enabled here, undoing deselect, before the chosen one is made
                // non-interactable.
                btnSelect[i].GetComponent<Button>().enabled = true;
                btnSelect[i].GetComponent<Button>().interactable = true;

                if (i == sel)
                {
                    btnSelect[i].GetComponent<Button>().interactable = false;
                }
            }
            
            bscr = bells[selected].GetComponent<BElettric>();
            dsp_gradi_script.setVaule(bscr.getAngleMaxAssoluto());
            // Zero increments reapply the clamps and refresh the velocity and pause displays with
            // the new bell's values.
            setVelocity(0);
            setAutoButton(bscr.getIsAuto());
            setPause(0);
        }
    }

    /// <summary>
    /// Turning off the Button component stops the bell buttons from responding to clicks until
    /// select or PlayStop enables them again.
    /// </summary>
    private void deselect()
    {
        for (int i = 0; i < numBells; i++)
        {
            btnSelect[i].GetComponent<Button>().interactable = true;
            btnSelect[i].GetComponent<Button>().enabled = false;
        }
    }

    #region VelocityButton
    /// <summary>
    /// Applies one immediate step of -0.01, then makes btn_vel_inc negative so the held repeat in
    /// Update keeps going down.
    /// </summary>
    public void btn_vel_dec_down()
    {
        setVelocity(-0.01f);
        btn_vel_inc = Math.Abs(btn_vel_inc) * -1;
        BtnDeltaTime = 0;
        btn_vel_isdown = true;
    }

    public void btn_vel_inc_down()
    {
        setVelocity(0.01f);
        btn_vel_inc = Math.Abs(btn_vel_inc);
        BtnDeltaTime = 0;
        btn_vel_isdown = true;
    }

    public void btn_vel_Up()
    {
        btn_vel_isdown = false;
    }

    /// <summary>
    /// Clamps to 0 to 1 and displays ten times the value: 0.95 plus 0.01 gives 0.96, shown as 9.6,
    /// while 0.995 plus 0.01 gives 1.005, stored as 1.
    /// </summary>
    public void setVelocity(float incVal)
    {
        
        float vel = bscr.getVelocity();
        vel = vel + incVal;

        if (vel <= 0) vel = 0;
        if (vel > 1) vel = 1;
        
        bscr.setVelocity(vel);

        
        dsp_vel_script.setVaule(vel*10);
    }

    #endregion

    #region PauseButton
    public void btn_pause_inc_down()
    {

        btn_pause_isdown = true;
        btn_pause_inc = 0.1f;
        BtnDeltaTime = 0;
        setPause(0.1f);
    }

    public void btn_pause_dec_down()
    {
        btn_pause_isdown = true;
        btn_pause_inc = -0.1f;
        BtnDeltaTime = 0;
        setPause(-0.1f);
    }

    public void btn_pause_up()
    {
        btn_pause_isdown = false;
    }

    public void setPause(float inc)
    {

        // The unclamped sum is written first and corrected afterwards, so the bell briefly holds a
        // value outside 0 to 30; the display shows the pause unscaled.
        bscr.setPause(bscr.getPause() + inc);
        if (bscr.getPause() < 0)  bscr.setPause(0);
        if (bscr.getPause() > 30) bscr.setPause(30);

        dsp_pause_script.setVaule(bscr.getPause());
    }
    #endregion

    #endregion

    #region BellPosition
    /// <summary>
    /// Ignored while bells run; otherwise it starts the hold timer and the left move, which Update
    /// drives until posizionaStop.
    /// </summary>
    public void posizionaSx()
    {
        if (bellIsRun()) return;

        BtnDeltaTime = 0;
        isMovingGradiSx = true;
    }

    public void posizionaDx()
    {
        if (bellIsRun()) return;

        BtnDeltaTime = 0;
        isMovingGradiDx = true;
    }

    public void posizionaStop()
    {
        // A move already under way is always stopped, so the bell does not keep turning.
        if (bellIsRun() && !isMovingGradiSx && !isMovingGradiDx) return;

        bscr.MoveStop();
        isMovingGradiDx = isMovingGradiSx = false;
    }
    #endregion

    #region onOff
    /// <summary>
    /// Toggles between play and pause only when the bells are idle, the power is on and no panel is
    /// sliding.
    /// </summary>
    public void PlayStop()
    {
        if (bellIsRun()) return;

        if (!isOn) return;
        if (panelIsRunMoving) return;

        isInPlay = !isInPlay;

        if (isInPlay)
        {
            // Auto bells start runPlay and manual bells start runPlayManual. Both get their
            // buttons enabled, and btnSelectSetOff receives true for auto bells and false for
            // manual ones, which picks the sprite each shows at rest.
            for (int i = 0; i < numBells; i++)
            {
                if (bells[i].GetComponent<BElettric>().getIsAuto())
                {
                    btnSelect[i].GetComponent<Button>().enabled = true;
                    btnSelectSetOff(i, true);
                    bells[i].GetComponent<BElettric>().runPlay();
                }
                else
                {
                    btnSelect[i].GetComponent<Button>().enabled = true;
                    btnSelectSetOff(i, false);
                    bells[i].GetComponent<BElettric>().runPlayManual();
                }
            }
            btn_PlayStop.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_pause_of");
        }
        else
        {

            for (int i = 0; i < numBells; i++)
            {
                bells[i].GetComponent<BElettric>().runPause();


                btn_PlayStop.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_play_of");
            }
        }
    }
    
    /// <summary>
    /// Any on/off toggle also leaves play mode. Switching on hides the record, play, tuner and
    /// settings buttons by scaling them to zero and sends the bells to start; switching off
    /// restores those buttons and sends the bells to off.
    /// </summary>
    public void OnOff()
    {
        if (bellIsRun()) return;

        isInPlay = false;
        isOn = !isOn;

        if (isOn)
        {
            /*********Bottone Record*****/
            GameObject.Find("btn_record").transform.localScale = new Vector3(0, 0, 0);
            /*********Bottone ON/OF*****/
            btn_onOff.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_onoff_on");
            /*********Bottone PLAY/STOP*****/
            btn_PlayStop.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_play_of");
            /*********Bottone goToPlay*****/
            GameObject.Find("btn_setPlay").transform.localScale = new Vector3(0, 0, 0);
            /*********Bottone tuner*****/
            GameObject.Find("btn_Tuner").transform.localScale = new Vector3(0, 0, 0);
            /*********Bottone settings*****/
            GameObject.Find("btn_Settings").transform.localScale = new Vector3(0, 0, 0);


            posizionaToStart();
        }
        else
        {
            /*********Bottone Record*****/
            GameObject.Find("btn_record").transform.localScale = new Vector3(1, 1, 1);


            posizionaToOff();
            /*********Bottone ON/OF*****/
            btn_onOff.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_onoff_of");
            /*********Bottone PLAY/STOP*****/
            btn_PlayStop.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_empty_off");
            /*********Bottone goToPlay*****/
            GameObject.Find("btn_setPlay").transform.localScale = new Vector3(1, 1, 1);
            /*********Bottone tuner*****/
            GameObject.Find("btn_Tuner").transform.localScale = new Vector3(1, 1, 1);
            /*********Bottone settings*****/
            GameObject.Find("btn_Settings").transform.localScale = new Vector3(1, 1, 1);
        }
    }
    #endregion


    #region notascala
    /******************************************/
    /*Program Status Management               */
    /******************************************/
    private bool bellIsRun()
    {
        return isInRun;

    }

    /// <summary>
    /// This and posizionaToStart both clear the RunStop round and the running latch before
    /// commanding the bells, so the next round of reports starts fresh.
    /// </summary>
    private void posizionaToOff()
    {
        isInRun = false;
        isRunConta = 0;
        for (int i = 0; i < numBells; i++)
            bells[i].GetComponent<BElettric>().posizionaToOff();
    }

    private void posizionaToStart()
    {
        isRunConta = 0;
        isInRun = false;
        for (int i = 0; i < numBells; i++)
            bells[i].GetComponent<BElettric>().posizionaToStart();
    }

    /// <summary>
    /// Reads the key index from the rotor, then asks Tuner for each bell's button sprite names and
    /// its sound, which also depends on the octave. It has to run again whenever key, scale or
    /// octave changes, as setScala, changeOttava, panelSettings and endLoadEvent do.
    /// </summary>
    public void setNote()
    {
        
        indiceNota = rotoreScript.getIndexInv();
        
        for (int i = 0; i < numBells; i++)
        {

            // The normal sprite is the "_of" name and the disabled sprite the "_on" name, which is
            // what the selected button shows.
            btnSelect[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/Note/" + tuner.getButton(indiceNota, codScala, i, true));
            SpriteState st = new SpriteState();
            st.disabledSprite = Resources.Load<Sprite>("Button/Note/" + tuner.getButton(indiceNota, codScala, i, false));
            btnSelect[i].GetComponent<Button>().spriteState = st;
            
            
            
            bscr = bells[i].GetComponent<BElettric>();
            bscr.setNote("sounds/" + tuner.getNote( indiceNota, codScala, indiceOttava, i));

            // Only 0 and 1 have a sprite. codScala does not change inside the loop, so setting the
            // sprite for every bell gives the same result as setting it once.
            if (codScala == 0) GameObject.Find("btn_scala").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_maj_of");
            if (codScala == 1) GameObject.Find("btn_scala").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_min_of");
        }

    }

    public void setScala()
    {
        // Cycles 0, 1, 0 and then reloads notes and sprites.
        codScala++;
        if (codScala > 1) codScala = 0;

        setNote();
    }

    /// <summary>
    /// The resting sprite follows off and the pressed sprite uses the opposite value, so a click
    /// briefly shows the other state. A new SpriteState replaces the whole state, so the disabled
    /// sprite set by setNote is cleared until setNote runs again.
    /// </summary>
    private void btnSelectSetOff(int i, bool off)
    {
        btnSelect[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/Note/" + tuner.getButton(indiceNota, codScala, i, off));
        SpriteState st = new SpriteState();
        st.pressedSprite = Resources.Load<Sprite>("Button/Note/" + tuner.getButton(indiceNota, codScala, i, !off));
        btnSelect[i].GetComponent<Button>().spriteState = st;
    }

    public void changeOttava()
    {
        // Cycles 0, 1, 0; the octave button sprite is named from the digit, for example
        // Button/Number/btn_1_of.
        indiceOttava++;
        if (indiceOttava > 1) indiceOttava = 0;
        changeButtonOttava();
        setNote();
    }

    private void changeButtonOttava()
    {
        btn_Ottava.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/Number/btn_" + indiceOttava.ToString() + "_of");
    }

    #endregion

    #region PANELS
    /// <summary>
    /// Each panel switch records the current panel as outgoing and the new one as incoming, then
    /// starts the slide; this one also disables the bell buttons through deselect.
    /// </summary>
    public void panelPlay()
    {
        if (pname == PanelName.play) return;

        GameObject.Find("btn_setPlay").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_play_on");
        GameObject.Find("btn_Tuner").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_cviolino_of");
        GameObject.Find("btn_Settings").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_set_of");

        deselect();

        pnl_out = pnl_in;
        pnl_in = pnl_play;
        pname = PanelName.play;
        panelIsRunMoving = true;
    }

    public void panelTuner()
    {
        if (pname == PanelName.tuner) return;

        /*******status to off********/
        /*********Bottone setPlay*****/
        GameObject.Find("btn_setPlay").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_play_of");
        /*********Bottone tuner*****/
        GameObject.Find("btn_Tuner").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_cviolino_on");
        /*********Bottone settings*****/
        GameObject.Find("btn_Settings").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_set_of");
        
        deselect();
        pnl_out = pnl_in;
        pnl_in = pnl_tuner;
        pname = PanelName.tuner;
        panelIsRunMoving = true;
    }

    public void panelSettings()
    {
        if (pname == PanelName.settings) return;
        // Refused while bells run. The bells are sent to start, and select(selected) runs after
        // pname changes, which restores the last chosen bell and its displays.
        if (bellIsRun()) return;

        setNote();
        /*******status to off********/
        /*********Bottone setPlay*****/
        GameObject.Find("btn_setPlay").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_play_of");
        /*********Bottone tuner*****/
        GameObject.Find("btn_Tuner").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_cviolino_of");
        /*********Bottone settings*****/
        GameObject.Find("btn_Settings").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_set_on");
        posizionaToStart();

        pnl_out = pnl_in;
        pnl_in = pnl_gradi;
        pname = PanelName.settings;
        panelIsRunMoving = true;
        
        select(selected);

    }

    /// <summary>
    /// Works in two phases, one step per frame. While the outgoing panel is left of x 650 it eases
    /// toward 850; then, while the incoming panel is right of its home x, it eases toward 300
    /// beyond home; finally it snaps home. Each step covers deltaTime times 4 of the remaining gap,
    /// about 6.7% at 60 fps, and aiming past each threshold lets each test pass within a finite
    /// number of frames.
    /// </summary>
    private bool movePanel()
    {
        if (pnl_out.transform.localPosition.x < 650)
        {
            
            Vector3 ploc = new Vector3(850, panelOrigPosiz.y, panelOrigPosiz.z);
            pnl_out.transform.localPosition =  Vector3.Lerp(pnl_out.transform.localPosition, ploc, Time.deltaTime * 4f);
            return true;
        }
        if (pnl_in.transform.localPosition.x > panelOrigPosiz.x)
        {
            Vector3 ploc = new Vector3(panelOrigPosiz.x-300, panelOrigPosiz.y, panelOrigPosiz.z);
            pnl_in.transform.localPosition = Vector3.Lerp(pnl_in.transform.localPosition, ploc, Time.deltaTime * 4f);
            return true;
        }
        pnl_in.transform.localPosition = panelOrigPosiz;
        return false;
    }
    #endregion

    #region btnAuto
    public void setAutoButton(bool isAuto)
    {
        if (isAuto) GameObject.Find("btn_auto").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_auto_on");
        else GameObject.Find("btn_auto").GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_auto_of");
    }

    /// <summary>
    /// Toggles auto on the current bell and refreshes the button from the bell's resulting state.
    /// </summary>
    public void setAuto()
    {
        bscr.setAuto();
        setAutoButton(bscr.getIsAuto());
    }

    #endregion

    /// <summary>
    /// The hide button rotates 180 degrees in both branches, so its arrow flips on every toggle.
    /// </summary>
    public void ShowHide()
    {

        pnlCommandIsVisible = !pnlCommandIsVisible;
        if (pnlCommandIsVisible)
        {
            GameObject.Find("Panel_command").transform.localScale = new Vector3(1, 1, 1);
            GameObject.Find("btn_hide").transform.Rotate(new Vector3(0, 0, 180));
        }
        else
        {
            GameObject.Find("Panel_command").transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("btn_hide").transform.Rotate(new Vector3(0, 0, 180));

        }
    }

    /// <summary>
    /// Toggles the record panel, sends the bells to off and switches to the play panel. It then
    /// passes key, octave and scale, and each bell's angle, velocity, pause and auto flag, to
    /// RecorderBeletric's static setters.
    /// </summary>
    public void showPanelRecord()
    {
        pnl_Record.GetComponent<PanelRecordScr>().ShowHidePanel();

        posizionaToOff();
        panelPlay();

        RecorderBeletric.setBellsGeneralParam(indiceNota, indiceOttava, codScala);

        for (int i = 0; i < numBells; i++)
        {
            RecorderBeletric.setBellsParameters(i,
                                                bells[i].GetComponent<BElettric>().getAngleMax(),
                                                bells[i].GetComponent<BElettric>().getVelocity(),
                                                bells[i].GetComponent<BElettric>().getPause(),
                                                bells[i].GetComponent<BElettric>().getIsAuto());
        }

    }

    /*
    *********************************************************
    * EndLoadEvent: prende i parametri tonalita,ottava,scala
    *********************************************************
    */
    public void endLoadEvent(int p_Tonalita, int p_Scala, int p_Ottava, Single[,] p_bells)
    {
        rotoreScript = rotoreNote.GetComponent<Rotore>();
        indiceOttava = p_Ottava;
        codScala = p_Scala;
        // The rotor index must be set before setNote, because setNote reads the key back from the
        // rotor.
        rotoreScript.setIndexInv(p_Tonalita);
        changeButtonOttava();
        setNote();
        // The columns of p_bells are angle max, velocity, pause and auto, and any nonzero auto
        // value means on.
        for (int i = 0; i < numBells; i++)
        {
            bells[i].GetComponent<BElettric>().setAngleMax(p_bells[i, 0]);
            bells[i].GetComponent<BElettric>().setVelocity(p_bells[i, 1]);
            bells[i].GetComponent<BElettric>().setPause(p_bells[i, 2]);
            bells[i].GetComponent<BElettric>().setAuto(p_bells[i, 3] != 0);
        }
    }

    /// <summary>
    /// A single flag covers all tours, so pressing any tour button while a tour runs stops it and
    /// marks that button yellow. Otherwise that button turns green and tour 0, 1 or 2 starts.
    /// setButtonTour(-1, 0) only clears the highlights.
    /// </summary>
    public void cameraStartTour(int tour)
    {
        setButtonTour(-1, 0);
        if (tourIsRun)
        {
            
            cameraScript.stopTour();
            setButtonTour(tour, 2);
        }
        else
        {
            setButtonTour(tour, 1);
            if (tour == 0) cameraScript.startTourExt();
            if (tour == 1) cameraScript.startTourInt();
            if (tour == 2) cameraScript.startTourExt2();
        }

        tourIsRun = !tourIsRun;
    }

    /// <summary>
    /// Clears the highlights, returns the camera home and hides the camera panel.
    /// </summary>
    public void cameraGoToHome()
    {
        setButtonTour(0, 0);
        cameraScript.goToHome();
        tourIsRun = false;
        panelCameraVisible = false;
        pnl_Camera.SetActive(panelCameraVisible);
    }

    /// <summary>
    /// Turns tour 0 to 2 into btn_tour_01 to btn_tour_03. State 1 paints that button green, state 2
    /// yellow, and any other state leaves all three clear. With tour -1 the name btn_tour_00 is
    /// built but never looked up, because the state is 0.
    /// </summary>
    private void setButtonTour(int tour, int stato)
    {
        tour++;

        string btnName = "btn_tour_0" + tour.ToString();

        GameObject.Find("btn_tour_01").GetComponent<Image>().color = Color.clear;
        GameObject.Find("btn_tour_02").GetComponent<Image>().color = Color.clear;
        GameObject.Find("btn_tour_03").GetComponent<Image>().color = Color.clear;

        if (stato == 1) GameObject.Find(btnName).GetComponent<Image>().color = Color.green;
        if (stato == 2) GameObject.Find(btnName).GetComponent<Image>().color = Color.yellow;
    }

    public void showHideCameraPanel()
    {
        panelCameraVisible = !panelCameraVisible;
        pnl_Camera.SetActive(panelCameraVisible);
    }
}
