/*
 * Builds in code the object tree that each named scene needs, so that the scripts find their
 * objects, tags and inspector fields. Build maps a scene name to one builder and gives false for
 * any other name. Builders make objects through O, which walks a slash path, reuses objects that
 * already exist and adds components only to the last one. Touch adds a PointerRelay so that the
 * host's down and up commands reach the given actions. RecordPanel, TakePanel, MainCamera and
 * Tours build pieces that several scenes share, and the builders then fill arrays, references,
 * angles and positions by hand.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What each scene file would hold for the scripts in src/: only the objects, components, tags,
/// poses and inspector fields that they look up or need, and the touch buttons' pointer entries.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Program.Start installs this as Engine.sceneBuilder. A name not listed here builds nothing
    /// and gives false.
    /// </summary>
    public static bool Build(string scene)
    {
        switch (scene)
        {
            case "mainMenu": MainMenu(); return true;
            case "BellElettric": BellElettric(); return true;
            case "BellHammer": BellHammer(); return true;
            case "BellClock": BellClock(); return true;
            case "BellCarillon": BellCarillon(); return true;
            case "BellRope": BellRope(); return true;
            case "mainScene": MainScene(); return true;
        }
        return false;
    }

    /// <summary>Makes the object at path (and any missing parent) with these components.</summary>
    static GameObject O(string path, params Type[] components)
    {
        // For "Canvas/Panel_record/btn_mem1" the loop visits Canvas, then Panel_record under it,
        // then btn_mem1 under that.
        string[] parts = path.Split('/');
        Transform parent = null;
        GameObject g = null;
        for (int i = 0; i < parts.Length; i++)
        {
            // Only the first part is looked up with Engine.FindPath. After it, parent is set, so
            // every later part is searched among the parent's children with Transform.Find.
            Transform t = parent == null ? Engine.FindPath(parts[0])?.transform : parent.Find(parts[i]);
            bool last = i == parts.Length - 1;
            if (t == null)
            {
                // Parents made on the way get no components; only the last object gets the list.
                g = new GameObject(parts[i], last ? components : new Type[0]);
                if (parent != null) g.transform.parent = parent;
            }
            else
            {
                g = t.gameObject;
                // An existing last object gets the components added again, so calling O twice on
                // one path with a type adds a second copy. With no types an existing object comes
                // back unchanged, as where Panel_tuner is placed.
                if (last) foreach (Type c in components) g.AddComponent(c);
            }
            parent = g.transform;
        }
        return g;
    }

    /// <summary>
    /// The path must already exist, because a null from FindPath would make GetComponent throw.
    /// </summary>
    static T C<T>(string path) { return Engine.FindPath(path).GetComponent<T>(); }

    /// <summary>A touch button: pointer down and up call these.</summary>
    static GameObject Touch(string path, Action down, Action up)
    {
        // Callers add Button or their own script to the returned object afterwards.
        GameObject g = O(path, typeof(Image), typeof(PointerRelay));
        PointerRelay r = g.GetComponent<PointerRelay>();
        // PointerRelay calls these from OnPointerDown and OnPointerUp, which the host's down and
        // up commands reach through ExecuteEvents.
        r.down = down;
        r.up = up;
        return g;
    }

    static void MainMenu()
    {
        // Seven steps: 360 / 51.4 gives 7, so numStep is 6.
        O("Rotore_Select", typeof(Rotore)).GetComponent<Rotore>().rotateGradi = 51.4f;
        O("img_rotore", typeof(Image));
        O("img_rotor_back", typeof(Image));
        O("Canvas", typeof(LoadScene));
    }

    /// <summary>A popup tagged pnl_conf and the memory buttons tagged btn_memory (slot digit last), each with a Text.</summary>
    static void RecordPanel(string panel, string memoryPrefix, int slots)
    {
        // Slots count from 1. With prefix btn_mem and 6 slots the buttons are btn_mem1 to
        // btn_mem6, each with a Text child.
        for (int i = 1; i <= slots; i++)
        {
            O(panel + "/" + memoryPrefix + i, typeof(Image), typeof(Button)).tag = "btn_memory";
            O(panel + "/" + memoryPrefix + i + "/Text", typeof(Text));
        }
        O(panel + "/pnl_conf", typeof(Image)).tag = "pnl_conf";
        O(panel + "/pnl_conf/Text", typeof(Text));
    }

    /// <summary>Canvas/Panel_record with its script, its buttons, txt_loadMem, memory slots and popup.</summary>
    static void TakePanel(Type script, params string[] buttons)
    {
        O("Canvas/Panel_record", typeof(Image), script);
        // btn_loop, btn_save and btn_load come first, then any extra names, all made as Image plus
        // Button.
        foreach (string b in new[] { "btn_loop", "btn_save", "btn_load" }.Concat(buttons))
            O("Canvas/Panel_record/" + b, typeof(Image), typeof(Button));
        O("Canvas/Panel_record/txt_loadMem", typeof(Text));
        RecordPanel("Canvas/Panel_record", "btn_mem", 6);
    }

    static void MainCamera(params Type[] scripts)
    {
        GameObject cam = O("Main Camera", typeof(Camera), typeof(Animator));
        // This tag, together with an enabled Camera, is what the stub's Camera.main looks for.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 5, -20);
        foreach (Type t in scripts) cam.AddComponent(t);
    }

    static void Tours(string panel)
    {
        for (int i = 1; i <= 3; i++) O(panel + "/btn_tour_0" + i, typeof(Image), typeof(Button));
    }

    static void BellElettric()
    {
        MainCamera(typeof(BECamera));
        // ToString("00") pads the number, so i = 1 gives bell01 at x = 2 and i = 9 gives bell09 at
        // x = 18.
        for (int i = 1; i <= 9; i++)
        {
            GameObject bell = O("bell" + i.ToString("00"), typeof(BElettric));
            bell.transform.position = new Vector3(i * 2, 0, 0);
            O("bell" + i.ToString("00") + "/Batoc", typeof(Rigidbody));
        }
        GameObject canvas = O("Canvas", typeof(PanelControl), typeof(LoadScene));
        PanelControl panel = canvas.GetComponent<PanelControl>();
        // Slot 0 holds btn_bell01 and slot 8 holds btn_bell09, so the array index is the bell
        // number minus one.
        panel.btnSelect = new Button[9];
        for (int i = 0; i < 9; i++)
            panel.btnSelect[i] = O("Canvas/Panel_command/Panel_bells/btn_bell" + (i + 1).ToString("00"), typeof(Image), typeof(Button)).GetComponent<Button>();
        string[] displays = { "DisplayGradi", "DisplayVelocity", "DisplayPause" };
        foreach (string d in displays)
        {
            DisplayNumber n = O("Canvas/Panel_command/Panel_gradi/" + d, typeof(DisplayNumber)).GetComponent<DisplayNumber>();
            // numeroInteri is 3 for DisplayGradi and 2 for DisplayVelocity and DisplayPause.
            n.numeroInteri = d == "DisplayGradi" ? 3 : 2;
            foreach (string c in new[] { "unita", "decine", "centinaia", "segno", "decimale", "punto" })
                O("Canvas/Panel_command/Panel_gradi/" + d + "/" + c, typeof(Image));
        }
        O("Canvas/Panel_command/Panel_gradi/btn_auto", typeof(Image), typeof(Button));
        panel.rotoreNote = O("Canvas/Panel_command/Panel_tuner/Rotore_Note", typeof(Rotore));
        // At 30 degrees a step a full turn has twelve steps, against seven in MainMenu.
        panel.rotoreNote.GetComponent<Rotore>().rotateGradi = 30;
        O("Canvas/Panel_command/Panel_tuner/img_rotore", typeof(Image));
        O("Canvas/Panel_command/Panel_tuner/img_rotor_back", typeof(Image));
        O("Canvas/Panel_command/Panel_tuner/btn_ottava", typeof(Image), typeof(Button));
        O("Canvas/Panel_command/Panel_tuner/btn_scala", typeof(Image), typeof(Button));
        O("Canvas/Panel_command/Panel_tuner").transform.localPosition = new Vector3(850, 0, 0);
        foreach (string b in new[] { "btn_onOff", "btn_playStop", "img_isRun" })
            O("Canvas/Panel_command/Panel_Play/" + b, typeof(Image), typeof(Button));
        foreach (string b in new[] { "btn_setPlay", "btn_Tuner", "btn_Settings", "btn_record" })
            O("Canvas/Panel_command/" + b, typeof(Image), typeof(Button));
        O("Canvas/btn_hide", typeof(Image), typeof(Button));
        Tours("Canvas/Panel_camera");
        // Panel_Record with a capital R is this scene's own record panel. Its buttons and text go
        // straight into PanelRecordScr's fields instead of through TakePanel.
        PanelRecordScr rec = O("Canvas/Panel_Record", typeof(Image), typeof(PanelRecordScr)).GetComponent<PanelRecordScr>();
        rec.btn_exit = O("Canvas/Panel_Record/btn_exit", typeof(Image), typeof(Button)).GetComponent<Button>();
        rec.btn_save = O("Canvas/Panel_Record/btn_save", typeof(Image), typeof(Button)).GetComponent<Button>();
        rec.btn_load = O("Canvas/Panel_Record/btn_load", typeof(Image), typeof(Button)).GetComponent<Button>();
        rec.txt_memAttiva = O("Canvas/Panel_Record/txt_memAttiva", typeof(Text)).GetComponent<Text>();
        RecordPanel("Canvas/Panel_Record", "btn_mem", 6);
    }

    static void BellHammer()
    {
        MainCamera(typeof(BH_Camera));
        // Filled in the loop before any Touch lambda below reads it at press time.
        Hammer[] hammers = new Hammer[12];
        for (int i = 0; i < 12; i++)
        {
            O("bell" + (i + 1).ToString("00")).transform.position = new Vector3(i * 2, 0, 0);
            GameObject hammer = O("bell" + (i + 1).ToString("00") + "/hammer", typeof(Hammer));
            // The scene's pose: the up and down targets are then pitch 240 and 300 at yaw 90.
            hammer.transform.localEulerAngles = new Vector3(300, 90, 0);
            hammers[i] = hammer.GetComponent<Hammer>();
        }
        BhPanelControl panel = O("Canvas", typeof(BhPanelControl), typeof(LoadScene)).GetComponent<BhPanelControl>();
        O("Canvas/Panel_Back").transform.localPosition = new Vector3(685, 0, 0);
        panel.btnNote = new Button[12];
        for (int i = 0; i < 12; i++)
        {
            // A copy is made on each pass because the lambdas would otherwise share i, which is 12
            // once the loop ends and lies past the array.
            int note = i;
            panel.btnNote[i] = Touch("Canvas/Panel_Back/Panel_button/btn_note" + (i + 1).ToString("00"),
                () => hammers[note].down(note), () => hammers[note].up(note)).AddComponent<Button>();
        }
        panel.rotoreNote = O("Canvas/Panel_Back/Panel_Tuner/Rotore_Note", typeof(Rotore));
        panel.rotoreNote.GetComponent<Rotore>().rotateGradi = 30;
        O("Canvas/Panel_Back/Panel_Tuner/img_rotore", typeof(Image));
        O("Canvas/Panel_Back/Panel_Tuner/img_rotor_back", typeof(Image));
        O("Canvas/Panel_Back/Panel_Tuner").transform.localPosition = new Vector3(1000, 0, 0);
        foreach (string b in new[] { "btn_scala", "btn_Tuner", "btn_hidePannel", "btn_recPanel" })
            O("Canvas/Panel_Back/" + b, typeof(Image), typeof(Button));
        Tours("Canvas/Panel_camera");
        TakePanel(typeof(BhPanelRecord));
    }

    static void BellClock()
    {
        MainCamera(typeof(BckCamera));
        BckHammer[] hammers = new BckHammer[3];
        string[] bells = { "BellH", "BellQ", "Bell5m" };
        for (int i = 0; i < 3; i++)
        {
            GameObject hammer = O("Tower002/Bells/" + bells[i] + "/bell01/hammer", typeof(BckHammer));
            // The scene's pose: the up and down targets are then pitch 240 and 300 at yaw 0.
            hammer.transform.localEulerAngles = new Vector3(300, 0, 0);
            hammers[i] = hammer.GetComponent<BckHammer>();
        }
        foreach (string hand in new[] { "centro", "sp_min", "sp_ore", "sp_sec" })
            O("BckClock/" + hand).transform.localPosition = hand == "centro" ? Vector3.zero : new Vector3(0, 1, 0);
        O("BckClock", typeof(BckClock));
        BckPanelControl panel = O("Canvas", typeof(BckPanelControl), typeof(LoadScene)).GetComponent<BckPanelControl>();
        panel.CameraClock = O("CameraClock", typeof(Camera)).GetComponent<Camera>();
        panel.CameraBell = O("CameraBell", typeof(Camera)).GetComponent<Camera>();
        // Only BellH and BellQ, hammers 0 and 1, get touch buttons. Bell5m has none, and btnEvery
        // is a plain Button.
        Touch("Canvas/Panel_button/btnh", () => hammers[0].down(0), () => hammers[0].up(0)).AddComponent<Button>();
        Touch("Canvas/Panel_button/btnq", () => hammers[1].down(1), () => hammers[1].up(1)).AddComponent<Button>();
        O("Canvas/Panel_button/btnEvery", typeof(Image), typeof(Button));
        O("Canvas/btn_hide", typeof(Image), typeof(Button));
        Tours("Canvas/Panel_camera");
        // Tours has just made Panel_camera, so this lookup finds it.
        panel.pnl_Camera = Engine.FindPath("Canvas/Panel_camera");
    }

    static void BellCarillon()
    {
        MainCamera(typeof(BcCamera));
        O("Canvas", typeof(BcPanel), typeof(LoadScene));
        for (int i = 1; i <= 24; i++)
        {
            // Characters 5-6 and the last two are both the bell's number.
            string bellName = "Bell_" + (i - 1).ToString("00");
            BellCarillion bell = O(bellName, typeof(BellCarillion)).GetComponent<BellCarillion>();
            bell.transform.position = new Vector3(i, 0, 0);
            O(bellName + "/bell/Batoc", typeof(Rigidbody));
            // Keys 1 to 12 go on Keyboard_dw and 13 to 24 on Keyboard_up, numbered from 01 while
            // bells count from 00. For example, i = 13 gives Bell_12 and Keyboard_up/btn_13.
            string key = "Canvas/Keyboard/Keyboard_" + (i <= 12 ? "dw" : "up") + "/btn_" + i.ToString("00");
            // Declared first so the lambdas can capture it. They run only on a press, by which
            // time it holds the BcButton added to that key.
            BcButton button = null;
            button = Touch(key, () => { bell.btn_down(); button.Down(); }, () => { bell.btn_up(); button.Up(); }).AddComponent<BcButton>();
            O(key + "/Image", typeof(Image));
        }
        foreach (string b in new[] { "btn_record", "btn_hide" }) O("Canvas/Panel_0/" + b, typeof(Image), typeof(Button));
        Tours("Canvas/Panel_0/Panel_camera");
        // Adds btn_track1, btn_track2 and btn_record to the shared three buttons; their Text
        // children follow.
        TakePanel(typeof(BcPanelRec), "btn_track1", "btn_track2", "btn_record");
        O("Canvas/Panel_record/btn_track1/Text", typeof(Text));
        O("Canvas/Panel_record/btn_track2/Text", typeof(Text));
    }

    static void BellRope()
    {
        MainCamera(typeof(RopeCamera));
        // Seven slots so that the index is the bell number, 1 to 6; slot 0 stays null.
        RopeMove[] moves = new RopeMove[7];
        for (int i = 1; i <= 6; i++)
        {
            string bell = "Bell0" + i;
            moves[i] = O(bell, typeof(RopeMove)).GetComponent<RopeMove>();
            moves[i].transform.position = new Vector3(i * 3, 0, 0);
            O(bell + "/RigidRope", typeof(Rigidbody)).transform.localPosition = new Vector3(0, -5, 0);
            O(bell + "/Ruota", typeof(Rigidbody));
            O(bell + "/Hand", typeof(Renderer));
            O(bell + "/BellGroup", typeof(RopeBell));
            O(bell + "/BellGroup/Batoc", typeof(Rigidbody));
            string segment = bell + "/Rope/FirstRope";
            // The iterator bumps s before building the next name, so the segments nest as
            // FirstRope, FirstRope/Rope02 and FirstRope/Rope02/Rope03, each one unit below its
            // parent. The Rope object above them gets no components.
            for (int s = 0; s < 3; s++, segment += "/Rope0" + (s + 1))
                O(segment, typeof(Rope), typeof(Rigidbody), typeof(CharacterJoint)).transform.localPosition = new Vector3(0, -1, 0);
        }
        O("Canvas", typeof(RopeCommand), typeof(RopePanel), typeof(LoadScene));
        O("Canvas/pnl_wait", typeof(Image));
        for (int i = 1; i <= 6; i++)
        {
            // Copied on each pass so that each lambda keeps its own bell.
            RopeMove move = moves[i];
            Touch("Canvas/Panel_button/btn0" + i, () => move.ForceToBellDw(), () => move.ForceToBellUp()).AddComponent<RopeButton>();
            O("Canvas/Panel_button/btn0" + i + "/RawImage", typeof(RectTransform), typeof(RawImage));
            O("Canvas/Panel_set/Panel_Note/ddb_nota" + i, typeof(Dropdown));
        }
        foreach (string slider in new[] { "sld_oil", "sld_force", "sld_friction" }) O("Canvas/Panel_set/" + slider, typeof(Slider));
        foreach (string b in new[] { "btn_record", "btn_set" }) O("Canvas/Panel_0/" + b, typeof(Image), typeof(Button));
        O("Canvas/btn_hide", typeof(Image), typeof(Button));
        O("Canvas/btn_camera", typeof(Image), typeof(Button));
        Tours("Canvas/Panel_camera");
        TakePanel(typeof(RopePanelRec));
    }

    static void MainScene()
    {
        MainCamera(typeof(camera));
        // Overrides the default pose of (0, 5, -20) that MainCamera set.
        Engine.FindPath("Main Camera").transform.position = new Vector3(0, 10, 100);
        // center is a new empty object at the root.
        Engine.FindPath("Main Camera").GetComponent<camera>().center = O("center");
        // Five slots so that bell01 to bell04 use indices 1 to 4.
        bellScript[] bells = new bellScript[5];
        for (int i = 1; i <= 4; i++)
        {
            string bell = "bell0" + i;
            bells[i] = O(bell, typeof(Rigidbody), typeof(bellScript)).GetComponent<bellScript>();
            bells[i].transform.position = new Vector3(i * 5, 0, 0);
            // The hands are the fourth and fifth children.
            foreach (string child in new[] { "Batoc", "Body", "Yoke" }) O(bell + "/" + child, child == "Batoc" ? new[] { typeof(Rigidbody) } : new Type[0]);
            O(bell + "/HandSx", typeof(Animator), typeof(Renderer));
            O(bell + "/HandDx", typeof(Animator), typeof(Renderer));
        }
        rec_manager rec = O("UI", typeof(rec_manager), typeof(guiManage), typeof(LoadScene)).GetComponent<rec_manager>();
        // The icons are built directly rather than loaded through Resources, each named after the
        // field it fills.
        rec.icon_open = new Sprite { name = "icon_open" };
        rec.icon_stopRec = new Sprite { name = "icon_stopRec" };
        rec.icon_stopPlay = new Sprite { name = "icon_stopPlay" };
        rec.icon_Progress = new Sprite { name = "icon_Progress" };
        // This path makes pnl_rec and pnl_conf along the way, with no Image and no pnl_conf tag,
        // unlike RecordPanel.
        O("UI/pnl_rec/pnl_conf/Text", typeof(Text));
        foreach (string b in new[] { "btn_save", "btn_load" }) O("UI/pnl_rec/" + b, typeof(Image), typeof(Button));
        O("UI/pnl_rec/txt_loadMem", typeof(Text));
        for (int i = 1; i <= 6; i++)
        {
            // The same six tagged memory slots that RecordPanel builds, but placed under pnl_rec.
            O("UI/pnl_rec/btn_mem" + i, typeof(Image), typeof(Button)).tag = "btn_memory";
            O("UI/pnl_rec/btn_mem" + i + "/Text", typeof(Text));
        }
        O("UI/pnl_command/btn_rec", typeof(Image), typeof(Button));
        O("UI/pnl_command/btn_rec/Image", typeof(Image));
        for (int i = 1; i <= 4; i++)
        {
            // A copy per pass, as in BellHammer. Down calls applyForceOn on bell n and rec.btnDw,
            // and up calls applyForceOff and rec.btnUp.
            int n = i;
            Touch("UI/pnl_command/btn_0" + i, () => { bells[n].applyForceOn(); rec.btnDw(n); }, () => { bells[n].applyForceOff(); rec.btnUp(n); }).AddComponent<Button>();
        }
        for (int i = 1; i <= 4; i++) O("UI/pnl_settings/dd_tune_" + i, typeof(Dropdown));
        // Starting values are 50 for slider_oil and 0.8 for slider_force.
        O("UI/pnl_settings/slider_oil", typeof(Slider)).GetComponent<Slider>().value = 50;
        O("UI/pnl_settings/slider_force", typeof(Slider)).GetComponent<Slider>().value = 0.8f;
        O("UI/pnl_settings/dd_forceDriection", typeof(Dropdown));
        gui_command icon = O("UI/pnl_command/icon_bell01", typeof(gui_command)).GetComponent<gui_command>();
        // Only bell01 gets a gui_command icon, pointing at that bell's object.
        icon.bell = bells[1].gameObject;
        O("UI/pnl_command/icon_bell01/img_btn", typeof(Image));
    }
}
