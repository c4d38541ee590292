/*
 * Runs the record and playback panel for the bell buttons. Bell presses go to the static recorder.
 * Playback is replayed by sending pointer events back to the bell buttons, while a progress icon
 * turns. Memory slot buttons pick a numbered save file, and save and load wait for a confirmation
 * popup before the recorder writes or reads that file. A loaded file's settings go back to the
 * settings UI through endLoadMemEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class rec_manager : MonoBehaviour
{

    GameObject pnl_rec, pnl_com, pnl_conf, btn_rec, btn_save, btn_load, btn_01, btn_02, btn_03, btn_04;
    GameObject txt_loadMem;
    Image btn_icon;

    /// <summary>
    /// Sprites swapped onto the record button to show the idle, recording or playback state.
    /// </summary>
    public Sprite icon_open, icon_stopRec, icon_stopPlay, icon_Progress;


    /// <summary>
    /// Created in Start. Its constructor sets the storage folder that the static save and ListFile
    /// calls also read.
    /// </summary>
    recorder rec;


    public delegate void EndLoadMemDelegate(float oil, float force, int forceDirection, int[] note);
    public event EndLoadMemDelegate endLoadMemEvent;

    /// <summary>
    /// Memory slot buttons found by tag. Each button's name must end in its slot digit.
    /// </summary>
    GameObject[] btn_memory;
    /// <summary>
    /// -1 means no slot is chosen.
    /// </summary>
    int selectedMemButton = -1;
    /// <summary>
    /// Slot digits that have a saved file, in the form "|1|3|" as returned by recorder.ListFile.
    /// </summary>
    string listIndexFile = "";
    /// <summary>
    /// Which action the confirmation popup runs on OK: "load" or "save".
    /// </summary>
    string popUpTipo = "";

	
	void Awake()
    {
        pnl_rec = transform.Find("pnl_rec").gameObject;
        pnl_com = transform.Find("pnl_command").gameObject;
        pnl_conf = transform.Find("pnl_rec").Find("pnl_conf").gameObject;
        btn_rec = transform.Find("pnl_command").Find("btn_rec").gameObject;
        btn_icon = btn_rec.GetComponentInChildren<Image>();
        btn_save = transform.Find("pnl_rec").Find("btn_save").gameObject;
        btn_load = transform.Find("pnl_rec").Find("btn_load").gameObject;
        btn_memory = GameObject.FindGameObjectsWithTag("btn_memory");

        btn_save.SetActive(false);
        btn_load.SetActive(false);
        pnl_rec.SetActive(false);
        pnl_com.SetActive(true);
        pnl_conf.SetActive(false);

        txt_loadMem = transform.Find("pnl_rec").Find("txt_loadMem").gameObject;

        // recorder keeps its state in static fields, which outlive scene loads, so these calls end
        // any recording or playback left over from before.
        recorder.stopRec();
        recorder.stopPlay();

    }

    void Start()
    {
        //prende i riferimenti solo qui perche durante la creazion non esistono
        btn_01 = transform.Find("pnl_command").Find("btn_01").gameObject;
        btn_02 = transform.Find("pnl_command").Find("btn_02").gameObject;
        btn_03 = transform.Find("pnl_command").Find("btn_03").gameObject;
        btn_04 = transform.Find("pnl_command").Find("btn_04").gameObject;

        // Update calls rec.update every frame, and Unity runs Start before the first Update, so
        // rec exists by then.
        rec = new recorder();

        rec.playEvent += playEvent;
        rec.endPlayEvent += endPlayEvent;
        rec.endLoadEvent += endLoadEvent;

        txt_loadMem.SetActive(false);
        deSelectAllMemoryButton();

    }

    void deSelectAllMemoryButton() {

        foreach (GameObject btnmem in btn_memory)
        {
            btnmem.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
        }
    }

    public void clickMemoryButton(int num)
    {
        selectedMemButton = -1;
        int idButtonMem;
        foreach (GameObject btnmem in btn_memory)
        {
            // Reads the slot from the last character of the button name, so slots are single
            // digits. A name ending in 3 gives slot 3.
            idButtonMem = System.Convert.ToInt16(  btnmem.name.Substring(btnmem.name.Length-1, 1)); // prende l'ultimo carattere

            if (idButtonMem == num)
            {
                selectedMemButton = num;
                StatoMemButton(btnmem, 1);
            }
            else
            {
                StatoMemButton(btnmem, 0);
            }
        }
        // Save is offered only when a slot is chosen and a recording holds events. Load is offered
        // only when that slot has a file.
        if (selectedMemButton != -1 && rec.therIsData())
        {
            btn_save.SetActive(true);
        }
        if (selectedMemButton == -1)
        {
            btn_save.SetActive(false);
        }

        // With no slot chosen, "|-1|" never appears in the list, so load stays hidden.
        if (listIndexFile.IndexOf("|" + selectedMemButton.ToString() + "|") > -1)
        {
            btn_load.SetActive(true);

        }
        else
        {
            btn_load.SetActive(false);
        }

    }

    /// <summary>
    /// State 0 gives the dim unselected look and state 1 the reddish highlight. Any other value
    /// leaves the color unchanged.
    /// </summary>
    void StatoMemButton(GameObject btn, int stato)
    {
        if (stato == 0)
        {
            btn.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
        }
        if (stato == 1)
        {
            btn.GetComponent<Image>().color = new Color32(255, 100, 100, 153);
        }
    }

    /// <summary>
    /// Replays a recorded event by sending a pointer down (upDw 1) or pointer up (upDw 0) to the
    /// matching bell button. Playback then runs through the same handlers as a real touch. Bells
    /// other than 1 to 4 are ignored.
    /// </summary>
    void playEvent(int indexBell, int upDw)
    {

        if (indexBell == 1)
        {
            if (upDw == 1){
                UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerDownHandler>(btn_01, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            }
            if (upDw == 0){
                UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerUpHandler>(btn_01, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            }
        }

        if (indexBell == 2)
        {
            if (upDw == 1){
                UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerDownHandler>(btn_02, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            }
            if (upDw == 0){
                UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerUpHandler>(btn_02, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            }
        }

        if (indexBell == 3)
        {
            if (upDw == 1){
                UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerDownHandler>(btn_03, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            }
            if (upDw == 0){
                UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerUpHandler>(btn_03, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            }
        }

        if (indexBell == 4)
        {
            if (upDw == 1){
                UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerDownHandler>(btn_04, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            }
            if (upDw == 0){
                UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerUpHandler>(btn_04, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            }
        }

    }
    // Update is called once per frame
    void Update()
    {
        // Advances playback by at most one event each frame.
        rec.update();
        if (recorder.isInPlay()){
            // The icon turns back through one full circle over the length of the recording. At 25%
            // done it sits at 270 degrees.
            btn_icon.transform.eulerAngles = new Vector3(0, 0,  360- rec.getPlayPerc()*360);
        }
	
}

    public void startPlay()
    {
        btn_rec.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        btn_icon.sprite = icon_Progress; 
        // Playback reads the buffer left by the last recording or load.
        recorder.startPlay();

        CloseRecPanel();
    }

    /// <summary>
    /// Raised by recorder when playback finishes, and puts the icon back to idle.
    /// </summary>
    void endPlayEvent() {
        btn_icon.sprite = icon_open;
        btn_icon.transform.eulerAngles = new Vector3(0, 0, 0);
    }

    void endLoadEvent(float oil, float force, int forceDirection, int[] note) {

        deSelectAllMemoryButton();
        btn_save.SetActive(false);
        btn_load.SetActive(false);

        // setBellParameters stored oil inverted, so 100 - oil restores the slider value. A slider
        // at 30 is saved as 70 and comes back as 30.
        endLoadMemEvent(100 - oil, force, forceDirection, note);
        
    }

    public void startRec()
    {
        btn_rec.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
        btn_icon.sprite = icon_stopRec;
        recorder.startRec();
        // The shown slot number is hidden because the new take matches no saved file.
        txt_loadMem.SetActive(false);
        CloseRecPanel();
    }

    public void stopRec()
    {
        btn_rec.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        btn_icon.sprite = icon_open; 
        recorder.stopRec();
    }

    /// <summary>
    /// Opening the panel ends any recording or playback in progress, clears the slot selection and
    /// refreshes which slots have files.
    /// </summary>
    public void OpenRecPanel()
    {
        stopRec();
        recorder.stopPlay();
        clickMemoryButton(-1);
        updateMemButtonForPlay();
    }

    public void CloseRecPanel()
    {

        btn_rec.transform.eulerAngles = new Vector3(0, 0, 0);
        pnl_rec.SetActive(false);
        pnl_com.SetActive(true);
    }


    public void btnDw(int indexBell)
    {
        // recorder ignores these calls unless recording is on, so presses outside a recording are
        // not stored.
        recorder.recordButton(indexBell, 1);
    }
    public void btnUp(int indexBell)
    {
       
        recorder.recordButton(indexBell, 0);
    }

    void updateMemButtonForPlay()
    {
        listIndexFile = recorder.ListFile("hb");
        foreach (GameObject btnmem in btn_memory)
        {
            // Slots with a saved file get yellow labels and the rest get black ones.
            if (listIndexFile.IndexOf("|" + btnmem.name.Substring(btnmem.name.Length-1, 1) + "|") >= 0)
            {
                btnmem.GetComponentInChildren<Text>().color = Color.yellow;
            }
            else
            {
                btnmem.GetComponentInChildren<Text>().color = Color.black;                
            }
        }
    }

    public void load()
    {
        // The action runs only after the popup's OK reaches popUpManage.
        popUpOpen("load","load ?");
    }

    public void save() {
        popUpOpen("save","save ?");
    }

    void runSave()
    {

        // The file is written only with a chosen slot and recorded events. The label and button
        // resets below happen either way.
        if (selectedMemButton != -1 && rec.therIsData())
        {
            recorder.save("hb", selectedMemButton);
        }
            txt_loadMem.GetComponent<Text>().text = selectedMemButton.ToString();
            txt_loadMem.SetActive(true);

            updateMemButtonForPlay();
            // Only the highlight colors are cleared; selectedMemButton keeps its value.
            deSelectAllMemoryButton();        
            btn_save.SetActive(false);
            btn_load.SetActive(false);
        
    }

    void runLoad() {

        // recorder.load raises endLoadEvent before it returns, which resets the slot buttons and
        // refreshes the settings UI.
        rec.load("hb", selectedMemButton);
        txt_loadMem.GetComponent<Text>().text = selectedMemButton.ToString();
        txt_loadMem.SetActive(true);
    }

    void popUpOpen(string tipo, string text)
    {
        pnl_conf.SetActive(true);
        popUpTipo =  tipo;
        pnl_conf.GetComponentInChildren<Text>().text = text;
    }
    void popUpClose() {
        pnl_conf.SetActive(false);
    }

    public void popUpManage(string btn) {

        // Any button text other than "OK" just closes the popup.
        if (btn == "OK") {
            
            if (popUpTipo == "load") { runLoad(); }
            if (popUpTipo == "save") { runSave(); }
            popUpClose();
        }
        else {
            popUpClose();
        }
    }

    public void setBellParameters(int indexBell,float oil, float force, int forceDirection, string note, int indexNote) {

        // Oil is inverted once here, so a slider value of 30 reaches the bell and the recorder as
        // 70.
        oil = 100 - oil;
        // Bells are found by name, "bell01" to "bell04" for indexes 1 to 4.
        GameObject.Find("bell0"+ indexBell.ToString()).GetComponent<bellScript>().setParameters(
            oil, force, forceDirection, note);
        // Oil, force and direction are single recorder values, so each of the four calls
        // overwrites them with the same numbers. Only the note is stored per bell.
        recorder.setCigVol(oil);
        recorder.setForce(force);
        recorder.setForceDirection(forceDirection);
        recorder.setNote(indexBell, indexNote);
    }

}
