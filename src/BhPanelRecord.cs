/*
 * Runs the record panel, which starts recording and playback, selects a memory slot, and saves to
 * or loads from that slot after a confirmation pop-up. Button colours and the turning record
 * button show the current state. Slots are the buttons tagged btn_memory, each identified by the
 * last character of its name, and the string from RecorderBellHammer.ListFile marks which slots
 * have files. The panel is shown and hidden by scaling it, and a finished load is passed on to the
 * listeners of endLoadPanelEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class BhPanelRecord : MonoBehaviour
{

    private GameObject[] btn_memory;
    private GameObject btn_save;
    private GameObject btn_load;
    private GameObject txt_loadMem;
    private GameObject btn_recPanel;
    private GameObject btn_loop;


    /// <summary>
    /// -1 means no slot is selected.
    /// </summary>
    private int selectedMemButton = -1;


    private RecorderBellHammer rec;

    private string listIndexFile = "";


    private GameObject pnl_conf;
    private string popUpTipo = "";

    /// <summary>
    /// Grey level for unselected slots, used with alpha 0.6.
    /// </summary>
    private const float btn_memory_backDisable = 0.3f;

    public delegate void EndLoadPanelDelegate(int tonalita, int ottava, int scala, float[,] parametri);
    public event EndLoadPanelDelegate endLoadPanelEvent;

    void Awake()
    {
        btn_memory = GameObject.FindGameObjectsWithTag("btn_memory");
        btn_save = GameObject.Find("btn_save");
        btn_load = GameObject.Find("btn_load");

        btn_loop = GameObject.Find("btn_loop");

        txt_loadMem = GameObject.Find("txt_loadMem");
        btn_save.SetActive(false);
        btn_load.SetActive(false);
        deSelectAllMemoryButton();
        txt_loadMem.SetActive(false);
        btn_recPanel = GameObject.Find("btn_recPanel");

        rec = new RecorderBellHammer();
        // Recording and playback are both stopped in Awake, so the panel starts idle.
        RecorderBellHammer.stopRec();
        RecorderBellHammer.stopPlay();


        
    }


    // Start is called before the first frame update
    void Start()
    {
        rec.endLoadEvent += endLoadEvent;
        updateMemButtonForPlay();
        set_btnRecord("mic");
        rec.endPlayEvent += endPlayEvent;
        rec.endRecordEvent += endRecordEvent;

        // Needs at least one object tagged pnl_conf; the first one found becomes the pop-up.
        pnl_conf = GameObject.FindGameObjectsWithTag("pnl_conf")[0];

        pnl_conf.SetActive(false);
        // Called once here so the loop button's colour matches rec.getLoop().
        setLoop();

    }
 

    // Update is called once per frame
    void Update()
    {
        // The record button turns as playback or recording progresses, at an angle of 360 - perc *
        // 360, so at perc 0.25 it sits at 270 degrees.
        if (RecorderBellHammer.isInPlay())
        {
            btn_recPanel.transform.eulerAngles=new Vector3 (0,0, 360 -(rec.getPlayPerc()*360));
        }
        if (RecorderBellHammer.isInRec())
        {
            btn_recPanel.transform.eulerAngles = new Vector3(0, 0, 360 - (rec.getPlayPerc() * 360));
        }
    }

    public void endPlayEvent()
    {
        set_btnRecord("mic");
    }
    public void endRecordEvent()
    {
        set_btnRecord("mic");
    }

    /// <summary>
    /// Showing the panel stops any recording or playback and resets the record button.
    /// </summary>
    public void showPanelRecord()
    {
        transform.localScale = new Vector3(1, 1, 1);
        if (RecorderBellHammer.isInRec())
        {
            RecorderBellHammer.stopRec();
        }
        if (RecorderBellHammer.isInPlay())
        {
            RecorderBellHammer.stopPlay();
        }
        set_btnRecord("mic");
    }
    public void hidePanelRecord()
    {
        transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// The panel hides while recording or playing; the end events later set the button back to the
    /// mic icon.
    /// </summary>
    public void startRecord()
    {
        RecorderBellHammer.startRec();
        hidePanelRecord(); 
        txt_loadMem.SetActive(false);
        set_btnRecord("rec");
    }
    public void startPlay()
    {  
        RecorderBellHammer.startPlay();
        hidePanelRecord();
        set_btnRecord("play");
    }

    /// <summary>
    /// Saves to the selected slot, shows its number, refreshes the saved-slot list, and clears the
    /// selection colours along with the save and load buttons.
    /// </summary>
    public void save()
    {
        RecorderBellHammer.save("bellhammer", selectedMemButton);
        txt_loadMem.GetComponent<Text>().text = selectedMemButton.ToString();
        txt_loadMem.SetActive(true);
        updateMemButtonForPlay();
        deSelectAllMemoryButton();
        btn_save.SetActive(false);
        btn_load.SetActive(false);
    }

    public void load()
    {
        // The loaded data arrives afterwards through endLoadEvent, which Start subscribed to.
        rec.load("bellhammer", selectedMemButton);
        txt_loadMem.GetComponent<Text>().text = selectedMemButton.ToString();
        txt_loadMem.SetActive(true);
    }





    /// <summary>
    /// The button whose last name character parses to num turns red and the rest turn grey. Save
    /// appears for a selected slot only when a recording exists, and load appears when the
    /// saved-slot list contains "|num|", for example "|3|" in "|1|3|".
    /// </summary>
    public void clickMemoryButton(int num)
    {
        selectedMemButton = -1;
        foreach (GameObject el in btn_memory)
        {
            if (System.Convert.ToInt16(el.name.Substring(el.name.Length - 1, 1)) == num)
            {
                selectedMemButton = num;
                StatoMemButton(el, 1);
            }
            else
            {
                StatoMemButton(el, 0);
            }
        }
        if (selectedMemButton != -1 && rec.therIsData())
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
        else
        {
            btn_load.SetActive(false);
        }
    }

    /// <summary>
    /// State 0 is grey and state 1 is red; Color32 alpha 153 equals 0.6, the same alpha as the
    /// grey.
    /// </summary>
    private void StatoMemButton(GameObject btn, int stato)
    {
        if (stato == 0)
        {
            btn.GetComponent<Image>().color = new Color(btn_memory_backDisable, btn_memory_backDisable, btn_memory_backDisable, 0.6f);
        }
        else if (stato == 1)
        {
            btn.GetComponent<Image>().color = new Color32(255, 100, 100, 153);
        }
    }

    private void deSelectAllMemoryButton()
    {
        
        foreach (GameObject el in btn_memory)
        {
            el.GetComponent<Image>().color = new Color(btn_memory_backDisable, btn_memory_backDisable, btn_memory_backDisable, 0.6f);
        }
    }

    /// <summary>
    /// Slots with a saved file get yellow labels and the others black, found by searching the list
    /// for "|digit|".
    /// </summary>
    private void updateMemButtonForPlay()
    {
        listIndexFile = RecorderBellHammer.ListFile("bellhammer");

        foreach(GameObject el in btn_memory)
        {
            if (listIndexFile.IndexOf("|" +el.name.Substring(el.name.Length - 1, 1)+"|") >= 0)
            {              
                el.GetComponentInChildren<Text>().color = Color.yellow;
            }
            else
            {
                el.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }

    public void setLoop()
    {
        rec.setLoop();
        if (rec.getLoop())
        {
            btn_loop.GetComponent<Image>().color = Color.yellow;
        }
        else
        {
            btn_loop.GetComponent<Image>().color = Color.gray;
        }
    }

    private void set_btnRecord(string stato)
    {
        btn_recPanel.transform.eulerAngles = new Vector3(0, 0, 0);
        if (stato == ("mic"))
        {
            btn_recPanel.GetComponent<Image>().sprite =Resources.Load<Sprite>("icons/38-01");
        }
        else if (stato == ("rec"))
        {
            btn_recPanel.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_recording") ;
        }
        else if (stato == "play")
        {
            btn_recPanel.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button/btn_plaing");
        }


    }

    public void endLoadEvent(int tonalita, int ottava, int scala, float[,] parametri)
    {
        endLoadPanelEvent.Invoke(tonalita, scala, ottava, parametri);
    }
    /// <summary>
    /// OK runs the action that popUpOpen stored, load or save; any other button only closes the
    /// pop-up.
    /// </summary>
    public void popUpManage(string btn)
    {
        
        if (btn=="OK")
        {
            if (popUpTipo == "load") load();
            if (popUpTipo == "save") save();

            popUpClose();
            
        }
        else
        {
            
            popUpClose();
            
        }
    }

    public void pnlload()
    {
        
        popUpOpen("load", "load ?");
    }

    public void pnlsave()
    {
       
        popUpOpen("save", "save ?");
    }
  
    private void popUpOpen(string tipo, string text)
    {
        pnl_conf.SetActive(true);
        popUpTipo = tipo;
        pnl_conf.GetComponentInChildren<Text>().text = text;
        
    }

    private void popUpClose()
    {
        pnl_conf.SetActive(false);
    }

}
