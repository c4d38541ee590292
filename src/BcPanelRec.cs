/*
 * Runs a record and playback panel: it starts and stops BcRecorder recording, playback and
 * looping, picks which of two tracks are used, and saves or loads recordings in numbered memory
 * slots. Start finds the scene objects by path or tag and sets their first look. A slot is chosen
 * with clickMemoryButton, which sets selectedMemButton and shows the save or load buttons that fit
 * it. Saving and loading pass through a confirmation popup: pnlsave or pnlload stores the pending
 * action in popUpTipo, and PopUpManage runs it when it gets "OK".
 */
using UnityEngine;
using UnityEngine.UI;

public class BcPanelRec : MonoBehaviour
{
    private GameObject pnl_rec;

    private GameObject btn_record;
    private GameObject btn_loop;
    private GameObject btn_rec;

    /// <summary>
    /// Confirmation popup, reused for both save and load; popUpTipo tells which action it confirms.
    /// </summary>
    private GameObject pnl_conf;
    private GameObject[] btn_memory;
    private GameObject btn_save;
    private GameObject btn_load;

    private GameObject btn_track1;
    private GameObject btn_track2;

    // Load/Save :
    private int selectedMemButton = -1;
    /// <summary>
    /// Pending popup action, "load" or "save"; any other value makes an "OK" only close the popup.
    /// </summary>
    private string popUpTipo = "";
    private GameObject txt_loadMem;
    /// <summary>
    /// Slot list from RecorderBellHammer.ListFile; a slot counts as stored when "|digit|" occurs in
    /// it.
    /// </summary>
    private string listIndexFile = "";
 
    private const float btn_memory_backDisable = 0.3f;
    /// <summary>
    /// Both flags are toggled once in Start, so track1 becomes true and track2 becomes false.
    /// </summary>
    private bool track1 = false;
    private bool track2 = true;

    // Use this for initialization
    void Start()
    {
        btn_memory = GameObject.FindGameObjectsWithTag("btn_memory");
        btn_save = GameObject.Find("btn_save");
        btn_load = GameObject.Find("btn_load");
        txt_loadMem = GameObject.Find("txt_loadMem");
        btn_record = GameObject.Find("/Canvas/Panel_0/btn_record");
        btn_loop = GameObject.Find("/Canvas/Panel_record/btn_loop");
        btn_track1 = GameObject.Find("/Canvas/Panel_record/btn_track1");
        btn_track2 = GameObject.Find("/Canvas/Panel_record/btn_track2");
        btn_rec = GameObject.Find("/Canvas/Panel_record/btn_record");
        // The save and load buttons are found first and hidden afterwards, and pnl_conf is looked
        // up before it is hidden. Indexing [0] throws if no object carries the "pnl_conf" tag.
        btn_save.SetActive(false);
        btn_load.SetActive(false);
        pnl_conf = GameObject.FindGameObjectsWithTag("pnl_conf")[0];
        pnl_conf.SetActive(false);
        DeSelectAllMemoryButton();
        updateMemButtonForPlay();
        // Trace: track1 false to true leaves both true and hides btn_rec; then track2 true to
        // false, with track1 still true, shows btn_rec again.
        Set_track(1);
        Set_track(2);
    }

    public void Open()
    {
        gameObject.SetActive(true);

        // Opening the panel stops any recording or playback and puts the main record icon back to
        // the microphone.
        if (BcRecorder.isInRec())
        {
            BcRecorder.stopRec();
            set_btnRecord("mic");
        }

        if (BcRecorder.isInPlay())
        {
            BcRecorder.stopPlay();
            set_btnRecord("mic");
        }
    }
    public void Exit()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StartRecord()
    {
        // A second call while recording only stops it; the panel stays open and the icon is not
        // changed.
        if (BcRecorder.isInRec())
        {
            BcRecorder.stopRec();
            return;
        }

        set_btnRecord("rec");
        // The track flags are passed before startRec, so the recording uses the current selection.
        BcRecorder.SetTrackRec(track1, track2);
        BcRecorder.startRec();
        Exit();
    }

    public void StopRecord()
    {
        BcRecorder.stopRec();
    }

    public void StartPlay()
    {
        if (BcRecorder.isInPlay())
        {
            BcRecorder.stopPlay();
            return;
        }

        set_btnRecord("play");
        BcRecorder.SetTrackPlay(track1, track2);
        BcRecorder.startPlay();
        Exit();
   }

    public void StopPlay()
    {
        BcRecorder.stopPlay();
    }

    private void set_btnRecord(string stato)
    {
        // The rotation is reset for every state; a string that matches no case changes only the
        // rotation.
        btn_record.transform.eulerAngles = new Vector3(0, 0, 0);

        if (stato == "mic")
        {
            btn_record.GetComponent<Image>().sprite = Resources.Load<Sprite>("icons/38-01");
            return;
        }
        
        if (stato == "rec")
        {
            btn_record.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_recording");
            return;
        }

        if (stato == "play")
            btn_record.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_plaing");
    }

    public void SetLoop()
    {
        BcRecorder.SetLoop();
        // The loop color is read back from BcRecorder after the toggle, so it follows the
        // recorder's real state.
        if (BcRecorder.GetLoop())
            btn_loop.GetComponent<Image>().color = Color.yellow;
        else
            btn_loop.GetComponent<Image>().color = Color.gray;
    }

    /// List of Memory buttons quadrat
    public void clickMemoryButton(int num)
    {
        selectedMemButton = -1;
        foreach (GameObject btn in btn_memory)
        {
            // Each tagged button must end its name in a digit, or Convert.ToInt16 throws; only one
            // character is read, so slots run 0 to 9.
            if (System.Convert.ToInt16(btn.name.Substring((btn.name.Length - 1), 1)) == num)
            {
                selectedMemButton = num;
                StatoMemButton(btn, 1);
            }
            else
            {
                StatoMemButton(btn, 0);
            }
        }

        // Save appears only for a selected slot while the recorder has data.
        if (selectedMemButton != -1 && BcRecorder.therIsData())
        {
            btn_save.SetActive(true);
        }

        if (selectedMemButton == -1)
        {
            btn_save.SetActive(false);
        }

        // With no slot selected this searches for "|-1|".
        if (listIndexFile.IndexOf("|" + selectedMemButton.ToString()+ "|") > -1)
        {
            btn_load.SetActive(true);
        }
        else
        {
            btn_load.SetActive(false);
        }
    }

    // Stato 1 = clickato, 0 = desclickato
    private void StatoMemButton(GameObject btn, int stato)
    {
        if (stato == 0)
        {
            btn.GetComponent<Image>().color = new Color(btn_memory_backDisable, btn_memory_backDisable, btn_memory_backDisable, 0.6f);
        }
        else if (stato == 1)
        {
            // An alpha of 153 is 0.6 of 255, the same transparency as the unselected grey.
            btn.GetComponent<Image>().color = new Color32(255, 100, 100, 153);
        }
    }

    private void updateMemButtonForPlay() 
    {
        listIndexFile = RecorderBellHammer.ListFile("bellcarillon");

        foreach (GameObject btn in btn_memory)
        {
            // Stored slots get yellow labels and empty slots black labels.
            if (listIndexFile.IndexOf("|" + btn.name.Substring((btn.name.Length - 1), 1) + "|") >= 0)
            {
				btn.GetComponentInChildren<Text>().color = Color.yellow;
            }
            else
            {
				btn.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }

    private void DeSelectAllMemoryButton()
    {
        foreach (GameObject btn in btn_memory)
        {
            btn.GetComponent<Image>().color = new Color(btn_memory_backDisable, btn_memory_backDisable, btn_memory_backDisable, 0.6f);
        }
    }

    public void Save()
    {
        // After saving, the list is read again so the new slot turns yellow, and all selection
        // colors and action buttons are cleared.
        BcRecorder.Save("bellcarillon", selectedMemButton);
        txt_loadMem.GetComponent<Text>().text = selectedMemButton.ToString();
        txt_loadMem.SetActive(true);
        updateMemButtonForPlay();
        DeSelectAllMemoryButton();
        btn_save.SetActive(false);
        btn_load.SetActive(false);
   }

    public void Load()
    {
        // Loop is turned off and its button greyed before loading, so the loaded recording starts
        // without looping.
        BcRecorder.SetLoopOff();
        btn_loop.GetComponent<Image>().color = Color.gray;
        BcRecorder.Load("bellcarillon", selectedMemButton);
        txt_loadMem.GetComponent<Text>().text = selectedMemButton.ToString();
        txt_loadMem.SetActive(true);
    }

    public void PopUpManage(string btn)
    {
        // Only "OK" runs the pending action; every other input just closes the popup.
        if (btn == "OK")
        {
            if (popUpTipo == "load")
                Load();

            if (popUpTipo == "save")
                Save();

            PopUpClose();

            return;
        }
		
        PopUpClose();
    }

    public void pnlload()
    {
        popUpOpen("load", "load ?");        
    }
    
    public void pnlsave()
    {
        popUpOpen("save", "save ?"); 
    }

    private void popUpOpen(string tipo ,string text)
    {
      pnl_conf.SetActive(true);
      popUpTipo = tipo;
      pnl_conf.GetComponentInChildren<Text>().text = text;  
    }

    private void PopUpClose()
    {
		pnl_conf.SetActive(false);
    }

    public void Set_track(int numTrack)
    {
        if (numTrack == 1)
        {
			track1 = !track1;
            // The tracks can't both be off: the toggle is undone, and the early return skips every
            // color and btn_rec change.
            if(!track2 && !track1)
            {
                track1 = !track1;
                return;
            }
            
            if (!track1)
            {
				btn_track1.GetComponent<Image>().color = new Color(btn_memory_backDisable, btn_memory_backDisable, btn_memory_backDisable, 0.6f);
				btn_track1.GetComponentInChildren<Text>().color = Color.gray;
			}
            else
            {
				btn_track1.GetComponent<Image>().color = new Color32(255, 100, 100, 153);
				btn_track1.GetComponentInChildren<Text>().color = Color.yellow;
            }
        }
        
        if (numTrack == 2)
        {
            track2 = !track2;
            if (!track2 && !track1)
            {
                track2 = !track2;
                return;
            }
            
            if (!track2)
            {
				btn_track2.GetComponent<Image>().color = new Color(btn_memory_backDisable, btn_memory_backDisable, btn_memory_backDisable, 0.6f);
				btn_track2.GetComponentInChildren<Text>().color = Color.gray;
            }
            else
            {
				btn_track2.GetComponent<Image>().color = new Color32(255, 100, 100, 153);
				btn_track2.GetComponentInChildren<Text>().color = Color.yellow;
			}
        }

        // The panel's own record button is hidden only while both tracks are on; with one track on
        // it is shown.
        if (track1 && track2)
        {
            btn_rec.SetActive(false);
        }
        else
        {
            btn_rec.SetActive(true);
        }
    }
}
