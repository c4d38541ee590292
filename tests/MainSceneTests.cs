/*
 * Drives the bell scene through Game's commands, covering rope pulls, settings, recording and
 * playback, save slots and the camera. Pull physics are checked against fixed frames: after n
 * frames the angular velocity is torque x 0.02 x n, and torque is 30 per unit of force, so force
 * 0.8 gives 24. The creak volume is the angular speed divided by 100 minus the oil slider value,
 * so oil 50 divides by 50 and oil 20 divides by 80. Settings, takes and slots share state within
 * one Game, so each test depends on the order of its own commands.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

public class MainSceneTests
{
    /// <summary>
    /// Method names are appended to these prefixes, so Rec + "startRec" becomes "click UI
    /// rec_manager.startRec".
    /// </summary>
    const string Rec = "click UI rec_manager.";
    const string Gui = "click UI guiManage.";

    /// <summary>
    /// Parses with the invariant culture so that printed values such as "0.048" read the same on
    /// any machine locale.
    /// </summary>
    static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    [Fact]
    public void ARopePullSwingsTheBellOutsideItsMiddleRange()
    {
        using (var g = new Game("mainScene"))
        {
            Assert.Contains("anim bell01/HandSx HandAnimation", g.Run("down UI/pnl_command/btn_01"));
            Assert.Equal("True", g.Show("bell01/HandSx", "Renderer enabled"));
            // Five frames at 0.02 each with torque 24 give 24 x 0.02 x 5 = 2.4.
            g.Run("frames 5");
            // Force 0.8 gives a torque of 24, in the force direction.
            Assert.Equal(24 * 0.02f * 5, g.Vector("bell01", "Rigidbody angularVelocity").z, 3);
            // Creak volume is the speed over the oil value, 50.
            Assert.Equal(2.4f / 50, Float(g.Show("bell01", "AudioSource volume")), 3);
            // With the bell turned to 150 degrees, five more frames leave the velocity at 2.4, so
            // the pull adds no torque there.
            g.Run("set bell01 Transform.localEulerAngles 0,0,150", "frames 5");
            Assert.Equal(2.4f, g.Vector("bell01", "Rigidbody angularVelocity").z, 3);
            Assert.Contains("anim bell01/HandSx HandAnimation_back", g.Run("down UI/pnl_command/btn_01", "up UI/pnl_command/btn_01"));
            g.Run("frames 1");
            Assert.Equal("True", g.Show("bell01/HandSx", "Renderer enabled"));
            // One frame after release the hand is still shown; it hides only after more than a
            // second of real time, so the test sleeps instead of running frames.
            Thread.Sleep(1100);
            g.Run("frames 1");
            Assert.Equal("False", g.Show("bell01/HandSx", "Renderer enabled"));
            Assert.Contains("sound bell01 sounds/b_0_g_n", g.Run("hit bell01 Batoc"));
        }
    }

    [Fact]
    public void SettingsGoToAllFourBells()
    {
        using (var g = new Game("mainScene"))
        {
            g.Run(Gui + "openSettings");
            Assert.Equal("True", g.Show("UI/pnl_settings", "active"));
            // The tune dropdown has 36 options, one per note index.
            Assert.Equal("36", g.Show("UI/pnl_settings/dd_tune_1", "Dropdown options"));
            g.Run("set UI/pnl_settings/slider_oil Slider.value 20", "set UI/pnl_settings/slider_force Slider.value 2",
                  "set UI/pnl_settings/dd_forceDriection Dropdown.value 1", "set UI/pnl_settings/dd_tune_3 Dropdown.value 15", Gui + "button_settings_ok");
            Assert.Equal("False", g.Show("UI/pnl_settings", "active"));
            // Tune 15 on bell03 is the note b_1_c_n, the same name Tuner.getNoteFormIndex(15)
            // returns.
            Assert.Contains("sound bell03 sounds/b_1_c_n", g.Run("hit bell03 Batoc"));
            Assert.Contains("anim bell04/HandDx HandAnimationDx", g.Run("down UI/pnl_command/btn_04", "frames 5"));
            // Direction 1 uses the right hand and flips the sign: force 2 gives torque -60, and
            // -60 x 0.02 x 5 = -6; the volume is 6 / (100 - 20).
            Assert.Equal(-60 * 0.02f * 5, g.Vector("bell04", "Rigidbody angularVelocity").z, 3);
            Assert.Equal(6f / 80, Float(g.Show("bell04", "AudioSource volume")), 3);
        }
    }

    [Fact]
    public void ATakePlaysBackThroughTheSameButtons()
    {
        using (var g = new Game("mainScene"))
        {
            g.Run(Rec + "startRec", "frames 5", "down UI/pnl_command/btn_02", "frames 5", "up UI/pnl_command/btn_02", "frames 5", Rec + "stopRec");
            Assert.Equal("icon_open", g.Show("UI/pnl_command/btn_rec", "Image sprite"));
            // The down was recorded after five frames, so eight playback frames reach it; while
            // playing, the rec button shows icon_Progress and is turned.
            string play = g.Run(Rec + "startPlay", "frames 8");
            Assert.Contains("anim bell02/HandSx HandAnimation", play);
            Assert.Equal("icon_Progress", g.Show("UI/pnl_command/btn_rec", "Image sprite"));
            Assert.NotEqual(0, g.Vector("UI/pnl_command/btn_rec", "eulerAngles").z);
            // Twenty more frames pass the recorded up, and the button returns to icon_open with
            // zero rotation.
            Assert.Contains("anim bell02/HandSx HandAnimation_back", g.Run("frames 20"));
            Assert.Equal("icon_open", g.Show("UI/pnl_command/btn_rec", "Image sprite"));
            Assert.Equal(0, g.Vector("UI/pnl_command/btn_rec", "eulerAngles").z);
            // Events recorded within one frame at the end are all played.
            g.Run(Rec + "startRec", "frames 5", "down UI/pnl_command/btn_03", "down UI/pnl_command/btn_04", Rec + "stopRec",
                  "up UI/pnl_command/btn_03", "up UI/pnl_command/btn_04");
            Assert.Contains("anim bell04/HandSx HandAnimation", g.Run(Rec + "startPlay", "frames 10"));
            // Past 1000 events a take keeps what it holds and the pulls go on.
            string[] pull = { "down UI/pnl_command/btn_01", "up UI/pnl_command/btn_01" };
            // 501 down/up pairs make 1002 events, more than a take holds, yet every pull still
            // prints its back animation and no error.
            string pulls = g.Run(new[] { Rec + "startRec" }.Concat(Enumerable.Repeat(pull, 501).SelectMany(c => c)).ToArray());
            Assert.DoesNotContain("error", pulls);
            Assert.Equal(501, Game.Count(pulls, "HandAnimation_back"));
        }
    }

    [Fact]
    public void ASlotSavesTheTakeAndSettingsAndLoadsThemBack()
    {
        using (var g = new Game("mainScene"))
        {
            // An empty take, started and stopped at once, leaves the save button hidden.
            g.Run(Rec + "startRec", Rec + "stopRec", Gui + "openRec", Rec + "clickMemoryButton 2");
            Assert.Equal("False", g.Show("UI/pnl_rec/btn_save", "active"));
            const string Force = "set UI/pnl_settings/slider_force Slider.value ", Direction = "set UI/pnl_settings/dd_forceDriection Dropdown.value ";
            g.Run(Gui + "openSettings", "set UI/pnl_settings/slider_oil Slider.value 30", "set UI/pnl_settings/dd_tune_2 Dropdown.value 20", Force + "0.5", Direction + "2", Gui + "button_settings_ok");
            g.Run(Rec + "startRec", "frames 5", "down UI/pnl_command/btn_01", "frames 5", "up UI/pnl_command/btn_01", Gui + "openRec", Rec + "clickMemoryButton 2");
            Assert.Equal("True", g.Show("UI/pnl_rec/btn_save", "active"));
            // Slot 2 has no file yet, so load stays hidden while save is shown.
            Assert.Equal("False", g.Show("UI/pnl_rec/btn_load", "active"));
            g.Run(Rec + "save", Rec + "popUpManage OK");
            // The saved file holds force (ff), direction (fd), 100 minus oil, 100 - 30 = 70 (cg),
            // and the four bells' tunes (nt), bell02 being the 20 set above.
            Assert.StartsWith("ff;0.5;0|fd;2;0|cg;70;0|nt;10;20;13;19;", File.ReadAllText(Path.Combine(g.Data, "hb_2.blr")));
            g.Run(Gui + "openSettings", "set UI/pnl_settings/slider_oil Slider.value 90", "set UI/pnl_settings/dd_tune_2 Dropdown.value 0", Force + "0.2", Direction + "1", Gui + "button_settings_ok");
            // Answering "no" to the pop-up cancels the load, so the oil slider keeps 90.
            g.Run(Gui + "openRec", Rec + "clickMemoryButton 2", Rec + "load", Rec + "popUpManage no");
            Assert.Equal("90", g.Show("UI/pnl_settings/slider_oil", "Slider value"));
            g.Run(Rec + "clickMemoryButton 2", Rec + "load", Rec + "popUpManage OK");
            Assert.Equal("30", g.Show("UI/pnl_settings/slider_oil", "Slider value"));
            Assert.Equal("20", g.Show("UI/pnl_settings/dd_tune_2", "Dropdown value"));
            Assert.Equal("0.5", g.Show("UI/pnl_settings/slider_force", "Slider value"));
            Assert.Equal("2", g.Show("UI/pnl_settings/dd_forceDriection", "Dropdown value"));
            // The loaded tune 20 on bell02 plays b_1_f_n.
            Assert.Contains("sound bell02 sounds/b_1_f_n", g.Run("hit bell02 Batoc"));
            Assert.Contains("anim bell01/HandSx HandAnimation", g.Run(Rec + "startPlay", "frames 10"));
            g.Run(Rec + "clickMemoryButton 3");
            // Slot 3 was never saved, so load is hidden.
            Assert.Equal("False", g.Show("UI/pnl_rec/btn_load", "active"));
        }
    }

    [Fact]
    public void TheCameraStepsInAndOrbitsAndTheIconFollowsItsBell()
    {
        using (var g = new Game("mainScene"))
        {
            const string Cam = "click Main Camera camera.";
            // Each serDistance call moves to the next camera place: z 60, z 20, the origin, then
            // (0, 10, 100).
            g.Run(Cam + "serDistance");
            Assert.Equal(60, g.Vector("Main Camera", "position").z, 2);
            g.Run(Cam + "serDistance");
            Assert.Equal(20, g.Vector("Main Camera", "position").z, 2);
            g.Run(Cam + "serDistance");
            Assert.Equal("(0.00, 0.00, 0.00)", g.Show("Main Camera", "position"));
            g.Run(Cam + "serDistance");
            Assert.Equal("(0.00, 10.00, 100.00)", g.Show("Main Camera", "position"));
            g.Run(Cam + "runFly", "frames 50");
            Assert.NotEqual(0, g.Vector("Main Camera", "position").x, 1);
            // A second runFly stops the orbit, so ten more frames leave the position unchanged.
            g.Run(Cam + "runFly");
            string stopped = g.Show("Main Camera", "position");
            g.Run("frames 10");
            Assert.Equal(stopped, g.Show("Main Camera", "position"));
            Assert.Equal("quit", g.Run(Cam + "close").Trim());
            g.Run("set bell01 Transform.localEulerAngles 0,0,30", "frames 1");
            // The bell's icon takes the bell's local z angle, 30 degrees.
            Assert.Equal(30, g.Vector("UI/pnl_command/icon_bell01/img_btn", "eulerAngles").z, 2);
            Assert.Contains("scene mainMenu", g.Run("click UI LoadScene.LoadMainMenu"));
        }
    }
}
