/*
 * Builds the settings panel for four bells and keeps the bells and the recorder in line with it.
 * Awake fills each tune dropdown with the 36 note labels and sets defaults, and Start links to the
 * rec_manager on the same object. Every confirmed change and every loaded memory goes through
 * setBellValue, which turns each dropdown choice into a sound path. Panels are switched by hiding
 * them all and then showing one.
 */
using UnityEngine;
using UnityEngine.UI;

public class guiManage : MonoBehaviour
{
    
    Dropdown dd_b1, dd_b2, dd_b3, dd_b4;
    /// <summary>
    /// Three octaves, with prefixes 0, 1 and 2, of twelve semitones each, starting from A. A
    /// dropdown's value is an index into this array.
    /// </summary>
    string[] note = { "0_A", "0_A#", "0_B", "0_C", "0_C#", "0_D", "0_D#","0_E","0_F","0_F#","0_G","0_G#",
                    "1_A","1_A#","1_B","1_C","1_C#","1_D","1_D#","1_E","1_F","1_F#","1_G","1_G#",
                    "2_A","2_A#","2_B","2_C","2_C#","2_D","2_D#","2_E","2_F","2_F#","2_G","2_G#"};
    

    GameObject pnl_rec, pnl_com,pnl_conf,pnl_settings;

    rec_manager rec_man;

    void Awake() {

       pnl_rec = transform.Find("pnl_rec").gameObject;
       pnl_com = transform.Find("pnl_command").gameObject;
       pnl_conf = transform.Find("pnl_rec").Find("pnl_conf").gameObject;
       pnl_settings = transform.Find("pnl_settings").gameObject;
       dd_b1 = transform.Find("pnl_settings").Find("dd_tune_1").GetComponent<Dropdown>();
       dd_b2 = transform.Find("pnl_settings").Find("dd_tune_2").GetComponent<Dropdown>();
       dd_b3 = transform.Find("pnl_settings").Find("dd_tune_3").GetComponent<Dropdown>();
       dd_b4 = transform.Find("pnl_settings").Find("dd_tune_4").GetComponent<Dropdown>();

        // Options are appended, so the indexes below match these labels only if the dropdowns
        // start with no options.
        foreach (string item in note)
        {
            dd_b1.options.Add(new Dropdown.OptionData() { text = item });
            dd_b2.options.Add(new Dropdown.OptionData() { text = item });
            dd_b3.options.Add(new Dropdown.OptionData() { text = item });
            dd_b4.options.Add(new Dropdown.OptionData() { text = item });
        }

        // The defaults are 0_G, 1_C, 1_A# and 1_E.
        dd_b1.value = 10;
        dd_b2.value = 15;
        dd_b3.value = 13;
        dd_b4.value = 19;

        // Leaves only the command panel visible at start.
        close();
    }

    void hideAllPanel() {

        pnl_com.SetActive(false);
        pnl_conf.SetActive(false);
        pnl_rec.SetActive(false);
        pnl_settings.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // rec_manager has to sit on this same GameObject, because GetComponent only looks here.
        rec_man = GetComponent<rec_manager>();
        // rec_manager raises this after a memory file loads, and the handler copies the stored
        // settings into these controls.
        rec_man.endLoadMemEvent += endLoadMemEvent;
        setBellValue();
    }

    /// <summary>
    /// The note parameter hides the field of the same name. Its entries 1 to 4 are dropdown indexes
    /// for the four bells.
    /// </summary>
    void endLoadMemEvent(float oil, float force, int forceDirection, int[] note) {

        pnl_settings.transform.Find("slider_oil").GetComponent<Slider>().value = oil;
        pnl_settings.transform.Find("slider_force").GetComponent<Slider>().value = force;
        Dropdown dd = pnl_settings.transform.Find("dd_forceDriection").GetComponent<Dropdown>();
        dd.value = forceDirection;
        for (int i = 1; i < 5; i++)
        {
            Dropdown ddr = pnl_settings.transform.Find("dd_tune_" + i.ToString()).GetComponent<Dropdown>();
            ddr.value = note[i];
        }
        // Sends the restored values back out so the bells play with them.
        setBellValue();
    }

    public void openSettings()
    {
        hideAllPanel();
        pnl_settings.SetActive(true);
    }
    public void openRec()
    {

        hideAllPanel();
        pnl_rec.SetActive(true);
        rec_man.OpenRecPanel();
    }

    // Update is called once per frame
    void Update()
    {
      
    }

    public void button_settings_ok() {

        setBellValue();
        close();
    }

    /// <summary>
    /// Each bell gets the same oil, force and direction values, plus the sound path and index from
    /// its own tune dropdown.
    /// </summary>
    void setBellValue() {

        Slider s1 = pnl_settings.transform.Find("slider_oil").GetComponent<Slider>();
        Slider s2 = pnl_settings.transform.Find("slider_force").GetComponent<Slider>();
        Dropdown dd = pnl_settings.transform.Find("dd_forceDriection").GetComponent<Dropdown>();
        for (int i = 1; i < 5; i++)
        {
            rec_man.setBellParameters(i, s1.value, s2.value, dd.value, getSound(i), pnl_settings.transform.Find("dd_tune_" + i.ToString()).GetComponent<Dropdown>().value);
        }
    }
    public void show()
    {
    }

    public void close()
    {
        hideAllPanel();
        pnl_com.SetActive(true);
    }

    


    string optionToNameFile(int index)
    {
        // Each label starts with three characters: octave, underscore and letter. So "0_A#"
        // becomes "0_A_d" and then "sounds/b_0_a_d", while "1_C" gives "sounds/b_1_c_n".
        string nameFile = note[index];

        if (nameFile.EndsWith("#"))
        {
            nameFile = nameFile.Substring(0, 3) + "_d";
        }
        else
        {
            nameFile = nameFile.Substring(0, 3) + "_n";
        }
        nameFile = "sounds/b_" + nameFile.ToLower();
        return nameFile;
    }

    public string getSound(int index)
    {

        // Bells are numbered 1 to 4. Any other number returns an empty path.
        switch (index)
        {
            case 1:
                return optionToNameFile(dd_b1.value);
            case 2:
                return optionToNameFile(dd_b2.value);
            case 3:
                return optionToNameFile(dd_b3.value);
            case 4:
                return optionToNameFile(dd_b4.value);
            default:
                return "";
        }


    }

}
