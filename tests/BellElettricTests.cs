/*
 * Tests the BellElettric scene, where bells are set up from a settings panel, tuned by key, scale
 * and octave, swung under power and stored as presets in numbered slots. Display rebuilds a number
 * from the digit sprites of a panel display so it can be compared as text. Sprite reads an image's
 * sprite name. Recorder events are fed in through static RecorderBeletric calls placed between
 * scene commands, so they land in known frames.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BellElettricTests
{
    const string Panel = "click Canvas PanelControl.";
    const string Cmd = "Canvas/Panel_command/";

    /// <summary>The number a display shows, read from its digit sprites.</summary>
    static string Display(Game g, string display)
    {
        // Walks the four digit objects in the listed order and puts a decimal point before the
        // last one. A digit whose sprite ends in "off" or is "null" adds nothing; otherwise the
        // sprite name's last character is the digit. Sprites ending 1, 1, 9, 5 give "119.5"; with
        // the first two off, 5 and 4 give "5.4".
        string s = "";
        foreach (string d in new[] { "centinaia", "decine", "unita", "decimale" })
        {
            string sprite = g.Show(Cmd + "Panel_gradi/" + display + "/" + d, "Image sprite");
            s += (d == "decimale" ? "." : "") + (sprite.EndsWith("off") || sprite == "null" ? "" : sprite.Substring(sprite.Length - 1));
        }
        return s;
    }

    static string Sprite(Game g, string path) { return g.Show(path, "Image sprite"); }

    [Fact]
    public void SettingABellUpSelectsTurnsStepsAndClamps()
    {
        using (var g = new Game("BellElettric"))
        {
            // select 2 picks the third bell. Its button becomes non-interactive while the other
            // buttons stay enabled.
            g.Run(Panel + "panelSettings", "frames 120", Panel + "select 2");
            Assert.Equal("False", g.Show(Cmd + "Panel_bells/btn_bell03", "Button interactable"));
            Assert.Equal("True", g.Show(Cmd + "Panel_bells/btn_bell01", "Button interactable"));
            // The default preset gives bell 3 the angle 240.5 (119.5 from the centre) and speed 0.54.
            Assert.Equal("119.5", Display(g, "DisplayGradi"));
            // The velocity display shows the speed times ten, so 0.54 reads 5.4.
            Assert.Equal("5.4", Display(g, "DisplayVelocity"));
            // Held right for two seconds: the bell turns and the angle it stops at is kept.
            g.Run(Panel + "posizionaDx", "frames 100", Panel + "posizionaStop");
            float z = g.Vector("bell03", "eulerAngles").z;
            Assert.InRange(z, 255, 265);
            g.Run(Panel + "select 0", Panel + "select 2");
            // Reselecting the bell reloads its stored angle, which shows as 360 minus the stopped
            // z, rounded to one decimal. A stop at z 258.3 reads "101.7".
            Assert.Equal(((float)System.Math.Round(360 - z, 1)).ToString(System.Globalization.CultureInfo.InvariantCulture), Display(g, "DisplayGradi").TrimStart('.'));
            // Speed: one step of 0.01, then 0.2 a second once held past a second, and never above 1.
            g.Run(Panel + "btn_vel_inc_down", "frames 100", Panel + "btn_vel_Up");
            // Here 100 frames are two seconds. One step takes 0.54 to 0.55, and the second held
            // second adds 0.2, giving 0.75, shown as 7.5.
            Assert.Equal("7.5", Display(g, "DisplayVelocity"));
            g.Run(Panel + "btn_vel_inc_down", "frames 200", Panel + "btn_vel_Up");
            // Another 200 frames would pass 1, so the speed stops at 1 and reads 10.0.
            Assert.Equal("10.0", Display(g, "DisplayVelocity"));
            // Pause: steps of 0.1 and never below 0.
            g.Run(Panel + "btn_pause_inc_down", Panel + "btn_pause_up");
            Assert.Equal("0.1", Display(g, "DisplayPause"));
            g.Run(Panel + "btn_pause_dec_down", "frames 100", Panel + "btn_pause_up");
            // A held decrease would take the pause from 0.1 below zero, so it stops at 0.0.
            Assert.Equal("0.0", Display(g, "DisplayPause"));
            Assert.Equal("Button/btn_auto_on", Sprite(g, Cmd + "Panel_gradi/btn_auto"));
            g.Run(Panel + "setAuto");
            Assert.Equal("Button/btn_auto_of", Sprite(g, Cmd + "Panel_gradi/btn_auto"));
            // A display set up again after Start lays out its own digits.
            GameObject.Find(Cmd + "Panel_gradi/DisplayGradi").GetComponent<DisplayNumber>().init(2, 1, 0, 99, 0.1f, false);
            Assert.Equal("False", g.Show(Cmd + "Panel_gradi/DisplayGradi/centinaia", "active"));
            // A release stops the bell, even when the record panel sent every bell home meanwhile.
            g.Run(Panel + "posizionaDx", "frames 60", Panel + "showPanelRecord", "frames 200", Panel + "posizionaStop");
            z = g.Vector("bell03", "eulerAngles").z;
            g.Run("frames 50");
            // Compares the angle after 50 more frames to one decimal, so any further turning after
            // the release fails the test.
            Assert.Equal(z, g.Vector("bell03", "eulerAngles").z, 1);
        }
    }

    [Fact]
    public void TheWheelScaleAndOctaveTuneEveryBell()
    {
        using (var g = new Game("BellElettric"))
        {
            // The default preset is C (key 3), major, octave 1; one step down the wheel gives C#.
            g.Run("click Canvas/Panel_command/Panel_tuner/Rotore_Note Rotore.rotateButtonDw",
                  "click Canvas/Panel_command/Panel_tuner/Rotore_Note Rotore.rotateButtonUp", Panel + "setNote");
            // setNote applies the wheel's key to every bell. bell01, the first step of C# major,
            // shows C# and plays b_1_c_d in octave 1.
            Assert.Equal("Button/Note/btn_nota_cd_of", Sprite(g, Cmd + "Panel_bells/btn_bell01"));
            Assert.Equal("sounds/b_1_c_d", g.Show("bell01", "AudioSource clip"));
            g.Run(Panel + "setScala");
            // In C# minor the third step is E, so after the switch bell03 shows E natural and
            // plays b_1_e_n.
            Assert.Equal("Button/btn_min_of", Sprite(g, Cmd + "Panel_tuner/btn_scala"));
            Assert.Equal("Button/Note/btn_nota_en_of", Sprite(g, Cmd + "Panel_bells/btn_bell03"));
            Assert.Equal("sounds/b_1_e_n", g.Show("bell03", "AudioSource clip"));
            g.Run(Panel + "changeOttava");
            // changeOttava moves from octave 1 to 0, and the first number in the clip name follows
            // it.
            Assert.Equal("Button/Number/btn_0_of", Sprite(g, Cmd + "Panel_tuner/btn_ottava"));
            Assert.Equal("sounds/b_0_c_d", g.Show("bell01", "AudioSource clip"));
        }
    }

    [Fact]
    public void PowerAndPlaySwingTheBellsAndRefuseWhileMoving()
    {
        using (var g = new Game("BellElettric"))
        {
            const string busy = Cmd + "Panel_Play/img_isRun";
            g.Run(Panel + "OnOff");
            // OnOff powers the bells and shows the busy sprite while they move into place.
            Assert.Equal("Pannelli/dsp_wait_on", Sprite(g, busy));
            g.Run(Panel + "PlayStop", Panel + "OnOff");
            // A PlayStop pressed while the bells are still moving is refused, so the button keeps
            // its play sprite.
            Assert.Equal("Button/btn_play_of", Sprite(g, Cmd + "Panel_Play/btn_playStop"));
            g.Run("frames 120");
            Assert.Equal("Pannelli/dsp_wait_of", Sprite(g, busy));
            // Once settled, bell01 rests at 74 degrees.
            Assert.Equal(74, g.Vector("bell01", "eulerAngles").z, 0);
            float manual = g.Vector("bell08", "eulerAngles").z;
            // Play swings bell01 but leaves bell08 where it stood, until select 7 picks bell08 and
            // it moves too.
            g.Run(Panel + "PlayStop", "frames 30");
            Assert.Equal("Button/btn_pause_of", Sprite(g, Cmd + "Panel_Play/btn_playStop"));
            Assert.NotEqual(74, g.Vector("bell01", "eulerAngles").z, 0);
            Assert.Equal(manual, g.Vector("bell08", "eulerAngles").z, 1);
            g.Run(Panel + "select 7", "frames 30");
            Assert.NotEqual(manual, g.Vector("bell08", "eulerAngles").z, 1);
            // A hit from the object named Batoc sounds the bell's current clip.
            Assert.Contains("sound bell01 sounds/b_1_c_n", g.Run("hit bell01 Batoc"));
            g.Run(Panel + "PlayStop");
            Assert.Equal("Button/btn_play_of", Sprite(g, Cmd + "Panel_Play/btn_playStop"));
            g.Run(Panel + "OnOff", "frames 120");
            // Powering off and waiting 120 frames brings bell01 back to 0 degrees.
            Assert.Equal(0, g.Vector("bell01", "eulerAngles").z, 0);
        }
    }

    [Fact]
    public void PresetsSaveToASlotAndLoadBack()
    {
        using (var g = new Game("BellElettric"))
        {
            const string rec = "click Canvas/Panel_Record PanelRecordScr.";
            Assert.Equal("Button/Number/btn_1_of", Sprite(g, Cmd + "Panel_tuner/btn_ottava"));
            // Events on the recorder are saved with the preset; two within one frame at the end.
            RecorderBeletric.startRec();
            g.Run("frames 10");
            // The two events are recorded with no frame between them and directly before stopRec,
            // so the take ends on a same-frame pair.
            RecorderBeletric.recordButton(4, 1);
            RecorderBeletric.recordButton(5, 1);
            RecorderBeletric.stopRec();
            // Slot 3 is empty, so only the save button is offered.
            g.Run(Panel + "showPanelRecord", rec + "clickMemoryButton 3");
            Assert.Equal("True", g.Show("Canvas/Panel_Record/btn_save", "active"));
            Assert.Equal("False", g.Show("Canvas/Panel_Record/btn_load", "active"));
            g.Run(rec + "pnlsave", rec + "popUpManage OK");
            // The preset is written into the game's data folder as eb_3.blr, and the slot's label
            // turns yellow.
            Assert.True(File.Exists(Path.Combine(g.Data, "eb_3.blr")));
            Assert.Equal(Game.Yellow, g.Show("Canvas/Panel_Record/btn_mem3/Text", "Text color"));
            g.Run(Panel + "setScala", Panel + "changeOttava", "frames 120", Panel + "panelSettings", "frames 120", Panel + "select 2");
            // Changes the speed (one tap, 0.55, shown as 5.5), the pause and the auto switch, on
            // top of the scale and octave, so the load has something to undo.
            g.Run(Panel + "btn_vel_inc_down", Panel + "btn_vel_Up", Panel + "btn_pause_inc_down", Panel + "btn_pause_up", Panel + "setAuto");
            Assert.Equal("5.5", Display(g, "DisplayVelocity"));
            // Answering no to the load prompt leaves the minor scale in place.
            g.Run(rec + "clickMemoryButton 3", rec + "pnlload", rec + "popUpManage no");
            Assert.Equal("Button/btn_min_of", Sprite(g, Cmd + "Panel_tuner/btn_scala"));
            Assert.Equal("True", g.Show("Canvas/Panel_Record/btn_load", "active"));
            g.Run(rec + "pnlload", rec + "popUpManage OK");
            Assert.Equal("Button/btn_maj_of", Sprite(g, Cmd + "Panel_tuner/btn_scala"));
            Assert.Equal("Button/Number/btn_1_of", Sprite(g, Cmd + "Panel_tuner/btn_ottava"));
            Assert.Equal("sounds/b_1_c_n", g.Show("bell01", "AudioSource clip"));
            // Reselecting the bell refreshes the displays from the loaded preset.
            g.Run(Panel + "select 0", Panel + "select 2");
            Assert.Equal("5.4", Display(g, "DisplayVelocity"));
            Assert.Equal("0.0", Display(g, "DisplayPause"));
            Assert.Equal("Button/btn_auto_on", Sprite(g, Cmd + "Panel_gradi/btn_auto"));
            // The loaded events all play back.
            var played = new List<int>();
            RecorderBeletric take = new RecorderBeletric();
            // The new instance's playEvent fires once for each event while update runs once a
            // frame after startPlay. Both saved bells, 4 then 5, must arrive within 30 frames.
            take.playEvent += (bell, upDw) => played.Add(bell);
            take.endPlayEvent += () => { };
            RecorderBeletric.startPlay();
            for (int i = 0; i < 30; i++) { g.Run("frames 1"); take.update(); }
            Assert.Equal(new[] { 4, 5 }, played);
            g.Run(rec + "clickMemoryButton 4");
            // Slot 4 holds nothing, so its load button stays hidden.
            Assert.Equal("False", g.Show("Canvas/Panel_Record/btn_load", "active"));
        }
    }

    [Fact]
    public void CameraToursAndPanels()
    {
        using (var g = new Game("BellElettric"))
        {
            g.Run(Panel + "showHideCameraPanel");
            // cameraStartTour 1 starts the second tour and turns its button green; calling it
            // again stops the tour and turns the button yellow.
            Assert.Contains("anim Main Camera ElectricB_Internal01", g.Run(Panel + "cameraStartTour 1"));
            Assert.Equal(Game.Green, g.Show("Canvas/Panel_camera/btn_tour_02", "Image color"));
            Assert.Equal("True", g.Show("Main Camera", "Animator enabled"));
            g.Run(Panel + "cameraStartTour 1");
            Assert.Equal(Game.Yellow, g.Show("Canvas/Panel_camera/btn_tour_02", "Image color"));
            Assert.Equal("False", g.Show("Main Camera", "Animator enabled"));
            g.CameraGoesHome(Panel + "cameraGoToHome");
            Assert.Equal("False", g.Show("Canvas/Panel_camera", "active"));
            g.Run(Panel + "ShowHide");
            // ShowHide collapses the command panel to zero scale.
            Assert.Equal("(0.00, 0.00, 0.00)", g.Show("Canvas/Panel_command", "localScale"));
            Assert.Contains("scene mainMenu", g.Run("click Canvas LoadScene.LoadMainMenu"));
        }
    }
}
