/*
 * Tests the BellRope scene, where holding a rope button spins a bell's wheel, drag and volume
 * follow the settings sliders, presses are recorded as takes, and slots store a take with the
 * settings. Slider reads a settings slider as a number, and Spin reads the z angular velocity of a
 * bell's wheel Rigidbody. The settings panel applies changes only on Save, and slot 1 is loaded
 * when the scene starts.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class BellRopeTests
{
    const string Rec = "click Canvas/Panel_record RopePanelRec.";
    const string Set = "click Canvas RopePanel.";
    const string Dial = "Canvas/Panel_0/btn_record";

    static float Slider(Game g, string name)
    {
        // Parses with the invariant culture so the comparison does not depend on the machine's
        // decimal separator.
        return float.Parse(g.Show("Canvas/Panel_set/" + name, "Slider value"), System.Globalization.CultureInfo.InvariantCulture);
    }

    static float Spin(Game g, int bell) { return g.Vector("Bell0" + bell + "/Ruota", "Rigidbody angularVelocity").z; }

    [Fact]
    public void PullingTheRopeTurnsTheWheelAndTheBatocRingsTheBell()
    {
        using (var g = new Game("BellRope"))
        {
            Assert.Equal("True", g.Show("Canvas/pnl_wait", "active"));
            g.Run("frames 2", Set + "OpenPanelSettings", Set + "Close");
            // The wait panel is up at start and gone after two frames plus one open and close of
            // the settings.
            Assert.Equal("False", g.Show("Canvas/pnl_wait", "active"));
            float force = Slider(g, "sld_force"), oil = Slider(g, "sld_oil"), friction = Slider(g, "sld_friction");
            g.Run("down Canvas/Panel_button/btn01", "frames 5");
            // The spin grows linearly with the force slider and the frames held. At force 2, five
            // frames give -9000·2·0.02·0.02·5 = -36, as the next test checks.
            Assert.Equal(-9000 * force * 0.02f * 0.02f * 5, Spin(g, 1), 2);
            Assert.Equal("True", g.Show("Bell01/Hand", "Renderer enabled"));
            // While the button is held the hand is shown, turned 180 degrees about y; the release
            // hides it.
            Assert.Equal(180, g.Vector("Bell01/Hand", "eulerAngles").y, 1);
            g.Run("up Canvas/Panel_button/btn01", "frames 5");
            Assert.Equal("False", g.Show("Bell01/Hand", "Renderer enabled"));
            // Swung back and forth as gravity would: from the third reversal the drag follows friction.
            foreach (string v in new[] { "0,0,2", "0,0,-2" }) g.Run("set Bell01/Ruota Rigidbody.angularVelocity " + v, "frames 1");
            Assert.Equal("2", g.Show("Bell01/Ruota", "Rigidbody angularDrag"));
            g.Run("set Bell01/Ruota Rigidbody.angularVelocity 0,0,2", "frames 1");
            Assert.Equal(4 * friction, float.Parse(g.Show("Bell01/Ruota", "Rigidbody angularDrag"), System.Globalization.CultureInfo.InvariantCulture), 3);
            // The volume is twice what remains of the oil slider: oil 0.5 gives 1.
            Assert.Equal(2 * (1 - oil), float.Parse(g.Show("Bell01", "AudioSource volume"), System.Globalization.CultureInfo.InvariantCulture), 2);
            Assert.Contains("sound Bell01/BellGroup sounds/b_0_d_n", g.Run("hit Bell01/BellGroup Batoc"));
        }
    }

    [Fact]
    public void SettingsApplyOnSaveAndStayOnClose()
    {
        using (var g = new Game("BellRope"))
        {
            g.Run("frames 2", Set + "OpenPanelSettings");
            Assert.Equal("True", g.Show("Canvas/Panel_set", "active"));
            Assert.Equal("5", g.Show("Canvas/Panel_set/Panel_Note/ddb_nota1", "Dropdown value"));
            // Bell 1's note dropdown starts at 5, out of 36 options.
            Assert.Equal("36", g.Show("Canvas/Panel_set/Panel_Note/ddb_nota1", "Dropdown options"));
            float force = Slider(g, "sld_force"), friction = Slider(g, "sld_friction");
            g.Run("set Canvas/Panel_set/Panel_Note/ddb_nota1 Dropdown.value 15", "set Canvas/Panel_set/sld_force Slider.value 2",
                  "set Canvas/Panel_set/sld_friction Slider.value 0.25", Set + "Save");
            // Save applies the changes and closes the panel; dropdown 15 gives clip b_1_c_n.
            Assert.Equal("False", g.Show("Canvas/Panel_set", "active"));
            Assert.Equal("sounds/b_1_c_n", g.Show("Bell01/BellGroup", "AudioSource clip"));
            g.Run("down Canvas/Panel_button/btn01", "frames 5", "up Canvas/Panel_button/btn01");
            Assert.Equal(-36, Spin(g, 1), 2);
            foreach (string v in new[] { "0,0,2", "0,0,-2", "0,0,2" }) g.Run("set Bell01/Ruota Rigidbody.angularVelocity " + v, "frames 1");
            Assert.Equal("1", g.Show("Bell01/Ruota", "Rigidbody angularDrag"));
            g.Run(Set + "OpenPanelSettings", "set Canvas/Panel_set/Panel_Note/ddb_nota2 Dropdown.value 20", Set + "Close", Set + "OpenPanelSettings");
            // Close discards the changes: bell 2's dropdown reopens at 7, and its clip stays
            // b_0_e_n.
            Assert.Equal("7", g.Show("Canvas/Panel_set/Panel_Note/ddb_nota2", "Dropdown value"));
            Assert.Equal("sounds/b_0_e_n", g.Show("Bell02/BellGroup", "AudioSource clip"));
            // Saves the force and friction read earlier, so those sliders end as the test found
            // them.
            g.Run("set Canvas/Panel_set/sld_force Slider.value " + force, "set Canvas/Panel_set/sld_friction Slider.value " + friction, Set + "Save");
        }
    }

    [Fact]
    public void ATakePlaysBackAsPressesOnTheSameButtons()
    {
        using (var g = new Game("BellRope"))
        {
            g.Run("frames 2", Rec + "Open", Rec + "StartRecord", "frames 5",
                  "down Canvas/Panel_button/btn02", "frames 10", "up Canvas/Panel_button/btn02", "frames 10", Rec + "Open");
            float pulled = Spin(g, 2);
            // Playback presses the same button: after 8 frames the hand shows and the dial shows
            // btn_plaing and turns.
            g.Run(Rec + "StartPlay", "frames 8");
            Assert.Equal("True", g.Show("Bell02/Hand", "Renderer enabled"));
            Assert.Equal("Button/btn_plaing", g.Show(Dial, "Image sprite"));
            Assert.NotEqual(0, g.Vector(Dial, "eulerAngles").z);
            g.Run("frames 30");
            // The replayed pull adds the same spin again, so the wheel reaches twice what the
            // recording left.
            Assert.Equal(2 * pulled, Spin(g, 2), 1);
            Assert.Equal("False", g.Show("Bell02/Hand", "Renderer enabled"));
            Assert.Equal("icons/38-01", g.Show(Dial, "Image sprite"));
            g.Run(Rec + "Open", Rec + "SetLoop", Rec + "StartPlay", "frames 200", Rec + "Open");
            Assert.True(Spin(g, 2) < 4 * pulled);
            g.Run(Rec + "SetLoop", Rec + "StartRecord", "down Canvas/Panel_button/btn03");
            // A recording with btn03 held for 15010 frames ends by itself without an error, which
            // clears the dial and hides the hand.
            Assert.DoesNotContain("error", g.Run("frames 15010"));
            Assert.Equal("icons/38-01", g.Show(Dial, "Image sprite"));
            Assert.Equal("False", g.Show("Bell03/Hand", "Renderer enabled"));
            // Presses recorded within one frame at the end are all played.
            g.Run(Rec + "Open", Rec + "StartRecord", "frames 5", "down Canvas/Panel_button/btn04", "down Canvas/Panel_button/btn05", Rec + "Open",
                  "up Canvas/Panel_button/btn04", "up Canvas/Panel_button/btn05", Rec + "StartPlay", "frames 40");
            Assert.Equal("2", g.Show("Bell05/Ruota", "Rigidbody angularDrag"));
        }
    }

    [Fact]
    public void ASlotSavesTheTakeAndSettingsAndSlotOneLoadsAtStart()
    {
        using (var g = new Game("BellRope"))
        {
            // On the first start no slot-1 file exists, so RopePanel.Start reports a
            // FileNotFoundException.
            Assert.Contains("error RopePanel.Start: FileNotFoundException", g.Started);
            g.Run("frames 2", Rec + "Open", Rec + "clickMemoryButton 1");
            // With no take yet, slot 1 offers no save.
            Assert.Equal("False", g.Show("Canvas/Panel_record/btn_save", "active"));
            g.Run(Rec + "StartRecord", "frames 5", "down Canvas/Panel_button/btn03", "frames 10", "up Canvas/Panel_button/btn03", Rec + "Open");
            g.Run(Set + "OpenPanelSettings", "set Canvas/Panel_set/sld_oil Slider.value 0.5", Set + "Save", Rec + "clickMemoryButton 1");
            Assert.Equal("True", g.Show("Canvas/Panel_record/btn_save", "active"));
            Assert.Equal("False", g.Show("Canvas/Panel_record/btn_load", "active"));
            g.Run(Rec + "pnlsave", Rec + "PopUpManage OK");
            string file = File.ReadAllText(Path.Combine(g.Data, "bellrope_1.blr"));
            // The saved text starts with the oil value set just before saving, and it holds note
            // and recorded-press entries separated by bars.
            Assert.StartsWith("ol;0.5;0;0|", file);
            Assert.Contains("nt;3;8;0|", file);
            Assert.Contains("|bl;3;1;", file);
            g.Run(Set + "OpenPanelSettings", "set Canvas/Panel_set/sld_oil Slider.value 0.3", "set Canvas/Panel_set/Panel_Note/ddb_nota3 Dropdown.value 0", Set + "Save");
            // Loading slot 1 undoes the later changes: oil goes back to 0.5 and bell 3 to its
            // saved clip b_0_f_n.
            g.Run(Rec + "clickMemoryButton 1", Rec + "pnlload", Rec + "PopUpManage OK", Set + "OpenPanelSettings");
            Assert.Equal(0.5f, Slider(g, "sld_oil"), 3);
            Assert.Equal("sounds/b_0_f_n", g.Show("Bell03/BellGroup", "AudioSource clip"));
            g.Run(Set + "Close", Rec + "clickMemoryButton 2");
            Assert.Equal("False", g.Show("Canvas/Panel_record/btn_load", "active"));
            // Back through the menu: the scene loads slot 1 as it starts, ready to play.
            g.Run("click Canvas LoadScene.LoadMainMenu");
            // Three moveSx clicks on the menu wheel pick the BellRope scene. Slot 1 now exists, so
            // the start logs no error and its take plays bell 3.
            string start = g.Run("click Rotore_Select Rotore.moveSx", "click Rotore_Select Rotore.moveSx", "click Rotore_Select Rotore.moveSx",
                                 "click Canvas LoadScene.LoadMainScene");
            Assert.Contains("scene BellRope", start);
            Assert.DoesNotContain("error", start);
            g.Run("frames 2", Rec + "Open", Rec + "StartPlay", "frames 8");
            Assert.Equal("True", g.Show("Bell03/Hand", "Renderer enabled"));
        }
    }

    [Fact]
    public void TheRopeItsGaugeAndTheCamera()
    {
        using (var g = new Game("BellRope"))
        {
            g.Run("set Bell01/RigidRope Rigidbody.position 3,-30,0", "frames 2");
            // Pulling the rope body down to y -30 moves the button's gauge image to y 50.
            Assert.Equal(50, g.Vector("Canvas/Panel_button/btn01/RawImage", "position").y, 1);
            // The rope is a chain of CharacterJoints: Rope02 hangs from FirstRope, which has no
            // connected body.
            Assert.Equal("Bell01/Rope/FirstRope", g.Show("Bell01/Rope/FirstRope/Rope02", "CharacterJoint connectedBody"));
            Assert.Equal("null", g.Show("Bell01/Rope/FirstRope", "CharacterJoint connectedBody"));
            g.Run("set Bell01/Rope/FirstRope/Rope02 Rigidbody.position 3,-2,5", "frames 1");
            // A rope link pushed to z 5 is back at z 0 after one frame.
            Assert.Equal(0, g.Vector("Bell01/Rope/FirstRope/Rope02", "position").z, 3);
            const string Cam = "click Main Camera RopeCamera.";
            g.Run(Cam + "PnlCamera_ShowHide");
            Assert.Contains("anim Main Camera RopeAnim01", g.Run(Cam + "startTourInt"));
            Assert.Equal("True", g.Show("Main Camera", "Animator enabled"));
            Assert.Equal(Game.Green, g.Show("Canvas/Panel_camera/btn_tour_01", "Image color"));
            // Starting a tour while another is running plays the new animation but leaves the
            // Animator off, and that tour's button turns yellow.
            Assert.Contains("anim Main Camera RopeAnim03", g.Run(Cam + "startTour03"));
            Assert.Equal("False", g.Show("Main Camera", "Animator enabled"));
            Assert.Equal(Game.Yellow, g.Show("Canvas/Panel_camera/btn_tour_03", "Image color"));
            g.CameraGoesHome(Cam + "goToHome");
            g.Run(Cam + "PnlCamera_ShowHide");
            Assert.Equal("False", g.Show("Canvas/Panel_camera", "active"));
            // ShowHide toggles the button panel's scale between zero and one.
            g.Run(Set + "ShowHide");
            Assert.Equal("(0.00, 0.00, 0.00)", g.Show("Canvas/Panel_button", "localScale"));
            g.Run(Set + "ShowHide");
            Assert.Equal("(1.00, 1.00, 1.00)", g.Show("Canvas/Panel_button", "localScale"));
            Assert.Contains("scene mainMenu", g.Run("click Canvas LoadScene.LoadMainMenu"));
        }
    }
}
