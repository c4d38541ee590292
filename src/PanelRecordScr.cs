/*
 * Runs the save/load memory panel. It owns a RecorderBeletric, relays that recorder's load result
 * to PanelControl through endLoadPanelEvent, and tracks which slot is selected. Slot buttons carry
 * the btn_memory tag and are matched by the last character of their name against the |n| markers
 * in the saved-file list. Save and load are confirmed through the pnl_conf popup before they run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelRecordScr : MonoBehaviour {

    public delegate void EndLoadPanelDelegate (int tonalita, int ottava, int scala, float[,] parametri);
    public event EndLoadPanelDelegate endLoadPanelEvent;



    private int selectedMemButton=-1;

    public Button btn_exit;
    public Button btn_save;
    public Button btn_load;

    private GameObject[] btn_memory;

    private GameObject pnl_conf;

    public Text txt_memAttiva;
    private string listIndexFile = "";

    private RecorderBeletric rec;


    private void Awake()
    {
        rec = new RecorderBeletric();
        rec.endLoadEvent += endLoadEvent;
        btn_memory = GameObject.FindGameObjectsWithTag("btn_memory");
    }
    // Use this for initialization
    void Start()
    {
        deSelectAllMemoryButton();
        btn_save.gameObject.SetActive(false);
        btn_load.gameObject.SetActive(false);
        // The popup is found by tag before it is deactivated, because tag searches return only
        // active objects.
        pnl_conf = GameObject.FindGameObjectsWithTag("pnl_conf")[0];
        pnl_conf.SetActive(false);
        
        txt_memAttiva.text = "";
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ShowHidePanel()
    {
        gameObject.SetActive(!this.gameObject.activeInHierarchy);
        if (gameObject.activeInHierarchy)
        {
            updateMemButtonForPlay();
        }
    }

    private void deSelectAllMemoryButton()
    {
        foreach (GameObject obj in btn_memory)
        {
            obj.GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 0.6f);
        }
    }

    /// <summary>
    /// Selects the slot whose name ends in num, for example a button named mem3 for 3, and dims the
    /// rest. Save is shown once a slot matches, and Load only if the file list contains |3|. With
    /// no match the slot stays -1 and Save is hidden.
    /// </summary>
    public void clickMemoryButton(int num)
    {
        selectedMemButton = -1;
        foreach (GameObject obj in btn_memory)
        {
            if (Convert.ToInt16(obj.name.Substring(obj.name.Length-1, 1)) == num)
            {
                selectedMemButton = num;
                StatoMemButton(obj, 1);
            }
            else
            {
                StatoMemButton(obj, 0);
            }
        }

        if (selectedMemButton != -1) { btn_save.gameObject.SetActive(true); }
        if (selectedMemButton == -1) btn_save.gameObject.SetActive(false);

        if (listIndexFile.IndexOf("|"+selectedMemButton.ToString()+"|") > -1)
        {
            btn_load.gameObject.SetActive(true);
        } else
        {
            btn_load.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// State 0 is dim grey and state 1 bright white; any other value leaves the color unchanged.
    /// </summary>
    private void StatoMemButton(GameObject btn, int stato)
    {
        if (stato == 0)
        {
            btn.GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 0.8f);
        }
        else if (stato==1)
        {
            btn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
        }
    }
      
    public void save()
    {
        RecorderBeletric.save("eb", selectedMemButton);
        // Refreshes the slot labels after saving so the new slot shows as saved.
        updateMemButtonForPlay();
        txt_memAttiva.text = selectedMemButton.ToString();
    }

    public void load()
    {
        rec.load("eb", selectedMemButton);
        txt_memAttiva.text = selectedMemButton.ToString();
    }

    public void loadDefault()
    {
        rec.loadDefault("eb_default");
    }

    /// <summary>
    /// Relays the recorder's arguments unchanged; PanelControl subscribes to endLoadPanelEvent in
    /// its Awake.
    /// </summary>
    public void endLoadEvent(int p_Tonalita, int p_Scala, int p_Ottava, Single[,] p_bells)
    {
        endLoadPanelEvent(p_Tonalita, p_Scala, p_Ottava, p_bells);
    }

    /// <summary>
    /// Re-reads the file list and the tagged buttons, then colors each label yellow when its slot
    /// is listed and black otherwise.
    /// </summary>
    private void updateMemButtonForPlay()
    {
        listIndexFile = RecorderBeletric.ListFile("eb");
        btn_memory = GameObject.FindGameObjectsWithTag("btn_memory");
        foreach (GameObject obj in btn_memory)
        {
            if (listIndexFile.IndexOf("|" + obj.name.Substring(obj.name.Length-1, 1)+"|") >= 0) {
                obj.GetComponentInChildren<Text>().color = Color.yellow;
            }
            else
            {
                obj.GetComponentInChildren<Text>().color = Color.black;
            }
        }

    }

    #region popup

    private string popUpTipo = "";

    private void popUpClose()
    {
        pnl_conf.SetActive(false);
    }

    /// <summary>
    /// Any answer other than OK only closes the popup; OK first runs the pending action that
    /// popUpOpen recorded.
    /// </summary>
    public void popUpManage(string btn)
    {
        if (btn == "OK")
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
    #endregion
    
}
