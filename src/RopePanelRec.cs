/*
 * Runs the record/playback panel and its numbered memory slots on top of the static RopeRecorder.
 * Start looks up controls by name, path or tag, hides save, load and the confirmation panel, then
 * closes itself through Exit. Record and play toggle the recorder and close the panel, while Open
 * stops whatever runs. A slot click sets selectedMemButton and shows save or load; pnlsave and
 * pnlload set popUpTipo and open the confirmation panel, whose OK runs Save or Load.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RopePanelRec : MonoBehaviour {
    private GameObject pnl_rec;
    private GameObject btn_record;
    private GameObject btn_settings;
    private GameObject btn_loop;
    private GameObject pnl_conf;
    private GameObject[] btn_memory;
    private GameObject btn_save;
    private GameObject btn_load;
    private GameObject txt_loadMem;

    /// <summary>
    /// -1 means no slot; slot numbers come from the last character of each memory button's name, so
    /// they are single digits.
    /// </summary>
    int selectedMemButton = -1;
    string popUpTipo = "";

    private const float btn_memory_backDisable = 0.3f;
    /// <summary>
    /// Membership is tested by searching for "|n|", so slots are expected as digits between '|'
    /// marks, as in "|1|3|".
    /// </summary>
    string listIndexFile = "";

    // Start is called before the first frame update
    void Start()
    {
        btn_memory = GameObject.FindGameObjectsWithTag("btn_memory");
        btn_save = GameObject.Find("btn_save");
        btn_load = GameObject.Find("btn_load");
        txt_loadMem = GameObject.Find("txt_loadMem");
        btn_record = GameObject.Find("/Canvas/Panel_0/btn_record");
        btn_settings = GameObject.Find("/Canvas/Panel_0/btn_set");
        btn_loop = GameObject.Find("/Canvas/Panel_record/btn_loop");
        btn_save.SetActive(false);
        btn_load.SetActive(false);
        // Only the first object tagged pnl_conf is used; it stays hidden until a save or load asks
        // for confirmation.
        pnl_conf = GameObject.FindGameObjectsWithTag("pnl_conf")[0];
        pnl_conf.SetActive(false);

        DeSelectAllMemoryButton();

        updateMemButtonForPlay();

        Exit();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Open()
    {
        // Opening the panel ends any running take or playback and restores the "mic" icon.
        if (RopeRecorder.isInRec())
        {
            RopeRecorder.stopRec();
            set_btnRecord("mic");
        }
        if (RopeRecorder.isInPlay())
        {
            RopeRecorder.stopPlay();
            set_btnRecord("mic");
        }
        btn_settings.SetActive(true);

        gameObject.SetActive(true);
    }
    public void Exit()
    {
        RopeRecorder.SetStartMode();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Pressing record while recording only stops the take and leaves the panel open; otherwise the
    /// settings button is hidden, the icon switches and the panel closes.
    /// </summary>
    public void StartRecord() {
        if (RopeRecorder.isInRec()) {
            RopeRecorder.stopRec();

            return;
        }
        btn_settings.SetActive(false);
        set_btnRecord("rec");
        RopeRecorder.startRec();

        Exit();
    }
    public void StopRecord()
    {
        RopeRecorder.stopRec();
    }
    /// <summary>
    /// Same toggle for playback; RopeRecorder.startPlay falls back to stopPlay when nothing is
    /// recorded.
    /// </summary>
    public void StartPlay()
    {
        if (RopeRecorder.isInPlay()) {
            RopeRecorder.stopPlay();

            return;
        }
        set_btnRecord("play");
        RopeRecorder.startPlay();

        Exit();
    }
    public void StopPlay() {
        RopeRecorder.stopPlay();
    }

    void set_btnRecord(string stato) {
        // Rotation is reset before the sprite swap; an unknown state changes only the rotation.
        btn_record.transform.eulerAngles = new Vector3(0,0,0);
        switch (stato){
            case "mic":
                btn_record.GetComponent<Image>().sprite = Resources.Load<Sprite>("icons/38-01");
                break;
            case "rec":
                btn_record.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_recording");
                break;
            case "play":
                btn_record.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_plaing");
                break;
        }
    }

    public void SetLoop() {
        RopeRecorder.SetLoop();
        if (RopeRecorder.GetLoop())
        {
            btn_loop.GetComponent<Image>().color = Color.yellow;
        }
        else {
            btn_loop.GetComponent<Image>().color = Color.gray;
        }
    }

    /// <summary>
    /// The button whose name ends in num is highlighted and all others dimmed; if none matches,
    /// selectedMemButton stays -1 and save is hidden.
    /// </summary>
    public void clickMemoryButton(int num) {
        selectedMemButton = -1;
        foreach (GameObject btn in btn_memory)
        {
            if (Convert.ToInt16(btn.name.Substring(btn.name.Length - 1, 1)) == num)
            {
                selectedMemButton = num;
                StatoMemButton(btn, 1);
            }
            else {
                StatoMemButton(btn, 0);
            }
        }
        // Save is offered only for a chosen slot with at least one recorded event; load only when
        // that slot's digit is in listIndexFile.
        if (selectedMemButton != -1 && RopeRecorder.therIsData())
        {
            btn_save.SetActive(true);
        }
        if (selectedMemButton == -1)
        {
            btn_save.SetActive(false);
        }
        if (listIndexFile.IndexOf("|" + selectedMemButton.ToString() + "|") > -1)
        {
            btn_load.SetActive(true);
        }
        else {
            btn_load.SetActive(false);
        }
    }

    void StatoMemButton(GameObject btn, int stato) {
        if (stato == 0)
        {
            btn.GetComponent<Image>().color = new Color(btn_memory_backDisable, btn_memory_backDisable, btn_memory_backDisable, 0.6f);
        }
        if (stato == 1)
        {
            // 153 of 255 is 0.6, the same alpha as the dimmed colour, so only the tint marks the
            // selected slot.
            btn.GetComponent<Image>().color = new Color32(255, 100, 100, 153);
        }

    }

    void updateMemButtonForPlay() {
        listIndexFile = RecorderBellHammer.ListFile("bellrope");
        foreach (GameObject btn in btn_memory)
        {
            if (listIndexFile.IndexOf("|" + btn.name.Substring(btn.name.Length - 1, 1) + "|") >= 0)
            {
                btn.GetComponentInChildren<Text>().color = Color.yellow;
            }
            else {
                btn.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }

    void DeSelectAllMemoryButton() {
        foreach(GameObject btn in btn_memory) {
            btn.GetComponent<Image>().color = new Color(btn_memory_backDisable, btn_memory_backDisable, btn_memory_backDisable, 0.6f);
        }
    }

    /// <summary>
    /// After writing, the slot number is shown, slot labels are refreshed from the file list and
    /// save/load stay hidden until a slot is clicked again.
    /// </summary>
    public void Save() {
        RopeRecorder.Save("bellrope",selectedMemButton);
        txt_loadMem.GetComponent<Text>().text = selectedMemButton.ToString();
        txt_loadMem.SetActive(true);
        updateMemButtonForPlay();
        DeSelectAllMemoryButton();
        btn_save.SetActive(false);
        btn_load.SetActive(false);
    }
    public void Load()
    {
        // Looping is switched off in the recorder and on the button before the file replaces the
        // recording.
        RopeRecorder.SetLoopOff();
        btn_loop.GetComponent<Image>().color = Color.gray;

        RopeRecorder.Load("bellrope", selectedMemButton);
        txt_loadMem.GetComponent<Text>().text = selectedMemButton.ToString();
        txt_loadMem.SetActive(true);
    }
    public void PopUpManage(string btn)
    {
        // Any answer other than "OK" just closes the confirmation panel.
        if (btn == "OK")
        {
            if (popUpTipo == "load")
            {
                Load();
            }
            if (popUpTipo == "save")
            {
                Save();
            }
            PopUpClose();
        }
        else {
            PopUpClose();
        }
    }
    public void pnlload() {
        popUpOpen("load", "load ?");

    }
    public void pnlsave() {
        popUpOpen("save", "save ?");
    }
    void popUpOpen(string tipo, string text) {
        pnl_conf.SetActive(true);
        popUpTipo = tipo;
        pnl_conf.GetComponentInChildren<Text>().text = text;
    }
    void PopUpClose() {
        pnl_conf.SetActive(false);
    }
}
