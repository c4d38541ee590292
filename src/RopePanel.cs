/*
 * Runs the settings panel and the per-frame UI loop for the rope scene. Start caches six note
 * dropdowns, three sliders and the record button, fills every dropdown with the tuner's note
 * names, hides the settings panel, turns off the camera animator, and loads slot 1 of the
 * "bellrope" takes. Update drives RopeRecorder each frame and turns the record button into a
 * progress dial. OpenPanelSettings copies the RopeBellParam values into the controls, Save writes
 * them back and reloads each bell's clip, and Close hides the panel without writing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class RopePanel : MonoBehaviour
{
    GameObject pnl_set;
    Animator anm;
    Dropdown dd_b1;
    Dropdown dd_b2;
    Dropdown dd_b3;
    Dropdown dd_b4;
    Dropdown dd_b5;
    Dropdown dd_b6;
    Slider sld_oil;
    Slider sld_force;
    Slider sld_friction;
    GameObject btn_record;

    bool pnlCommandIsVisible = true;
    // Start is called before the first frame update
    void Start()
    {

        
        // GameObject.Find only returns active objects, so Panel_set must be active when the scene
        // starts; it is hidden at the end of Start.
        pnl_set = GameObject.Find("Panel_set");
        dd_b1 = transform.Find("Panel_set/Panel_Note").Find("ddb_nota1").GetComponent<Dropdown>();
        dd_b2 = transform.Find("Panel_set/Panel_Note").Find("ddb_nota2").GetComponent<Dropdown>();
        dd_b3 = transform.Find("Panel_set/Panel_Note").Find("ddb_nota3").GetComponent<Dropdown>();
        dd_b4 = transform.Find("Panel_set/Panel_Note").Find("ddb_nota4").GetComponent<Dropdown>();
        dd_b5 = transform.Find("Panel_set/Panel_Note").Find("ddb_nota5").GetComponent<Dropdown>();
        dd_b6 = transform.Find("Panel_set/Panel_Note").Find("ddb_nota6").GetComponent<Dropdown>();
        sld_oil = transform.Find("Panel_set/sld_oil").GetComponent<Slider>();
        sld_force = transform.Find("Panel_set/sld_force").GetComponent<Slider>();
        sld_friction = transform.Find("Panel_set/sld_friction").GetComponent<Slider>();
        btn_record = GameObject.Find("/Canvas/Panel_0/btn_record");
        // Options are added in tuner order, so a dropdown's value equals a note number and is
        // passed straight to SetNote.
        foreach (string temp in RopeBellParam.tuner.noteText)
        {
            dd_b1.options.Add(new Dropdown.OptionData() { text = temp });
            dd_b2.options.Add(new Dropdown.OptionData() { text = temp });
            dd_b3.options.Add(new Dropdown.OptionData() { text = temp });
            dd_b4.options.Add(new Dropdown.OptionData() { text = temp });
            dd_b5.options.Add(new Dropdown.OptionData() { text = temp });
            dd_b6.options.Add(new Dropdown.OptionData() { text = temp });

        }
        pnl_set.SetActive(false);

        anm = Camera.main.GetComponent<Animator>();

        anm.enabled = false;
        RopeRecorder.Load("bellrope", 1);
    }
    // Update is called once per frame
    void Update()
    {
        // The recorder is advanced before its state is read, so the dial shows this frame's
        // progress.
        RopeRecorder.update();
        if (RopeRecorder.isInPlay())
        {
            // The angle runs from 360 at the start to 0 at the end; a progress of 0.25 gives 270
            // degrees.
            btn_record.transform.eulerAngles = new Vector3(0, 0, 360 - (RopeRecorder.GetPlayPerc() * 360));
        }
        if (RopeRecorder.isInRec())
        {
            btn_record.transform.eulerAngles = new Vector3(0, 0, 360 - (RopeRecorder.GetPlayPerc() * 360));
        }
    }



    public void SetNoteValue()
    {
        dd_b1.value = RopeBellParam.GetIndexNote(1);
        dd_b1.Select();
        // Refreshes the caption so it matches the value that was set in code.
        dd_b1.RefreshShownValue();

        dd_b2.value = RopeBellParam.GetIndexNote(2);
        dd_b2.Select();
        dd_b2.RefreshShownValue();

        dd_b3.value = RopeBellParam.GetIndexNote(3);
        dd_b3.Select();
        dd_b3.RefreshShownValue();

        dd_b4.value = RopeBellParam.GetIndexNote(4);
        dd_b4.Select();
        dd_b4.RefreshShownValue();

        dd_b5.value = RopeBellParam.GetIndexNote(5);
        dd_b5.Select();
        dd_b5.RefreshShownValue();

        dd_b6.value = RopeBellParam.GetIndexNote(6);
        dd_b6.Select();
        dd_b6.RefreshShownValue();
    }

    public void OpenPanelSettings()
    {
        SetNoteValue();
        sld_oil.value = RopeBellParam.GetOil();
        sld_force.value = RopeBellParam.GetForce();
        sld_friction.value = RopeBellParam.GetFriction();

        pnl_set.SetActive(true);
    }

    public void Save()
    {
        // Notes are saved with loadNote true, so each bell's AudioSource gets its new clip at
        // once.
        SetSound();

        RopeBellParam.SetOil(sld_oil.value);
        RopeBellParam.SetForce(sld_force.value);
        RopeBellParam.SetFriction(sld_friction.value);

        pnl_set.SetActive(false);

    }

    public void Close()
    {

        // Edits are dropped because the controls are refilled from RopeBellParam on the next open.
        pnl_set.SetActive(false);
    }


    void SetSound()
    {
        RopeBellParam.SetNote(1, dd_b1.value, true);
        RopeBellParam.SetNote(2, dd_b2.value, true);
        RopeBellParam.SetNote(3, dd_b3.value, true);
        RopeBellParam.SetNote(4, dd_b4.value, true);
        RopeBellParam.SetNote(5, dd_b5.value, true);
        RopeBellParam.SetNote(6, dd_b6.value, true);

    }

    public void ShowHide() {
        
        pnlCommandIsVisible = !pnlCommandIsVisible;
        
        if (pnlCommandIsVisible){
            // Hiding uses zero scale instead of deactivating, so the panel stays active and
            // GameObject.Find can still locate it on the next toggle.
            GameObject.Find("Panel_button").transform.localScale = new Vector3(1, 1, 1);
            GameObject.Find("btn_hide").transform.Rotate(new Vector3(0, 0, 180));
        }else {
            GameObject.Find("Panel_button").transform.localScale = new Vector3(0, 0, 0);
            // The hide button turns 180 degrees on every toggle, so its arrow flips to point the
            // other way.
            GameObject.Find("btn_hide").transform.Rotate(new Vector3(0, 0, 180));
        }
        
    }


}
