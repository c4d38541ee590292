/*
 * Drives the BellCarillon scene through Game's text commands and checks what they print and the
 * state that Show and Vector read back. The commands are clicks on a script method (with arguments
 * after a space), pointer down and up on keyboard keys, and runs of frames. Rec plus a method name
 * clicks a method of the recording panel's script, and Key builds a key's path. Press holds a key
 * for a given number of frames, lets it go and waits ten more. Each test opens its own Game in a
 * using block, and output is checked by substring or counted with Game.Count.
 */
using System.IO;
using System.Linq;
using Xunit;

public class BellCarillonTests
{
    const string Rec = "click Canvas/Panel_record BcPanelRec.";
    const string Dial = "Canvas/Panel_0/btn_record";

    /// <summary>
    /// Keys 1 to 12 sit under Keyboard_dw and the rest under Keyboard_up, numbered with two digits:
    /// Key(7) gives Canvas/Keyboard/Keyboard_dw/btn_07 and Key(15) gives
    /// Canvas/Keyboard/Keyboard_up/btn_15.
    /// </summary>
    static string Key(int n) { return "Canvas/Keyboard/Keyboard_" + (n <= 12 ? "dw" : "up") + "/btn_" + n.ToString("00"); }

    static void Press(Game g, int key, int hold = 10)
    {
        g.Run("down " + Key(key), "frames " + hold, "up " + Key(key), "frames 10");
    }

    [Fact]
    public void AKeyRingsItsBellAndPushesTheClapperWhileHeld()
    {
        using (var g = new Game("BellCarillon"))
        {
            // In these asserts key n rings Bell_(n-1): key 7 sounds Bell_06 on the down event
            // itself, before any frame has run.
            Assert.Contains("sound Bell_06 sounds/b_0_d_d", g.Run("down " + Key(7)));
            g.Run("frames 5");
            Assert.Equal(270, g.Vector("Bell_06/bell/Batoc", "Rigidbody angularVelocity").z, 0);
            Assert.NotEqual("(0.00, 0.00, 0.00)", g.Show(Key(7) + "/Image", "eulerAngles"));
            g.Run("up " + Key(7), "frames 5");
            // The clapper's angular velocity stays at 270 about z after release too, so only the
            // key image's rotation tells a held key from a released one.
            Assert.Equal(270, g.Vector("Bell_06/bell/Batoc", "Rigidbody angularVelocity").z, 0);
            Assert.Equal("(0.00, 0.00, 0.00)", g.Show(Key(7) + "/Image", "eulerAngles"));
        }
    }

    [Fact]
    public void TwoTracksRecordAlongAndPlayBackThroughTheKeys()
    {
        using (var g = new Game("BellCarillon"))
        {
            g.Run(Rec + "Open", Rec + "StartRecord", "frames 10");
            Press(g, 3);
            // Right after a take on track 1, switching to track 2 leaves the record button hidden;
            // switching to 1 and back to 2 shows it.
            g.Run(Rec + "Open", Rec + "Set_track 2");
            Assert.Equal("False", g.Show("Canvas/Panel_record/btn_record", "active"));
            g.Run(Rec + "Set_track 1", Rec + "Set_track 2");
            Assert.Equal("True", g.Show("Canvas/Panel_record/btn_record", "active"));
            // Track 2 records while track 1 plays along on its bells.
            string along = g.Run(Rec + "StartRecord", "frames 15");
            Assert.Contains("sound Bell_02", along);
            Press(g, 15);
            g.Run(Rec + "Open", Rec + "Set_track 1");
            // While track 1 plays, the dial shows the btn_plaing sprite and turns; 60 frames later
            // each recorded note has sounded once and the dial is back on icons/38-01.
            string play = g.Run(Rec + "StartPlay", "frames 20");
            Assert.Equal("Button/btn_plaing", g.Show(Dial, "Image sprite"));
            Assert.NotEqual(0, g.Vector(Dial, "eulerAngles").z);
            play += g.Run("frames 40");
            Assert.Equal(1, Game.Count(play, "sound Bell_02"));
            Assert.Equal(1, Game.Count(play, "sound Bell_14"));
            Assert.Equal("icons/38-01", g.Show(Dial, "Image sprite"));
            g.Run(Rec + "Open", Rec + "SetLoop");
            // With SetLoop clicked, play repeats, so key 15's note sounds more than twice in 200
            // frames.
            Assert.True(Game.Count(g.Run(Rec + "StartPlay", "frames 200"), "sound Bell_14") > 2);
            g.Run(Rec + "Open", Rec + "SetLoop", Rec + "Set_track 2", Rec + "StartRecord", "down " + Key(5));
            // Key 5 is held down with no up while track 2 records; after 15010 frames no error is
            // printed, the dial is idle and the key's image is back at zero rotation although no
            // up was sent.
            string capped = g.Run("frames 15010");
            Assert.DoesNotContain("error", capped);
            Assert.Equal("icons/38-01", g.Show(Dial, "Image sprite"));
            Assert.Equal("(0.00, 0.00, 0.00)", g.Show(Key(5) + "/Image", "eulerAngles"));
            // Notes recorded within one frame at the end of the longest take are all played.
            g.Run(Rec + "Open", Rec + "StartRecord", "frames 60", "down " + Key(9), "down " + Key(11), Rec + "Open", "up " + Key(9), "up " + Key(11));
            Assert.Contains("sound Bell_10", g.Run(Rec + "StartPlay", "frames 100"));
        }
    }

    [Fact]
    public void BothTracksSaveToASlotAndLoadBack()
    {
        using (var g = new Game("BellCarillon"))
        {
            // A memory slot clicked right after an empty take keeps its save button hidden.
            g.Run(Rec + "Open", Rec + "StartRecord", Rec + "Open", Rec + "clickMemoryButton 2");
            Assert.Equal("False", g.Show("Canvas/Panel_record/btn_save", "active"));
            g.Run(Rec + "StartRecord", "frames 5");
            Press(g, 3);
            g.Run(Rec + "Open", Rec + "Set_track 2", Rec + "Set_track 1", Rec + "StartRecord", "frames 5");
            // The second track is the longer, so the first one's notes all play.
            Press(g, 15, 40);
            g.Run(Rec + "Open", Rec + "clickMemoryButton 2");
            // Slot 2 has nothing saved yet, so its load button stays hidden.
            Assert.Equal("False", g.Show("Canvas/Panel_record/btn_load", "active"));
            g.Run(Rec + "pnlsave", Rec + "PopUpManage OK");
            // Saving to slot 2 writes bellcarillon_2.blr under the game's data folder and turns
            // the slot's label yellow.
            Assert.True(File.Exists(Path.Combine(g.Data, "bellcarillon_2.blr")));
            Assert.Equal(Game.Yellow, g.Show("Canvas/Panel_record/btn_mem2/Text", "Text color"));
            // Unsaved takes on both tracks, the first track's longer than the slot's; the load replaces both.
            g.Run(Rec + "Set_track 1", Rec + "Set_track 2", Rec + "StartRecord", "frames 5");
            Press(g, 5);
            Press(g, 5);
            g.Run(Rec + "Open", Rec + "Set_track 2", Rec + "Set_track 1", Rec + "StartRecord", "frames 5");
            Press(g, 7);
            g.Run(Rec + "Open", Rec + "Set_track 1", Rec + "clickMemoryButton 2", Rec + "pnlload", Rec + "PopUpManage cancel");
            // Cancel closes the confirm panel and leaves the unsaved takes in place; the OK that
            // follows is what loads.
            Assert.Equal("False", g.Show("Canvas/Panel_record/pnl_conf", "active"));
            g.Run(Rec + "pnlload", Rec + "PopUpManage OK");
            string play = g.Run(Rec + "StartPlay", "frames 80");
            Assert.Equal(1, Game.Count(play, "sound Bell_02"));
            Assert.Equal(1, Game.Count(play, "sound Bell_14"));
            // Only the saved notes of keys 3 and 15 play; the unsaved takes on keys 5 and 7 are
            // gone.
            Assert.Equal(0, Game.Count(play, "sound Bell_04") + Game.Count(play, "sound Bell_06"));
            g.Run(Rec + "Open", Rec + "clickMemoryButton 3");
            // Slot 3 was never saved, so it offers no load.
            Assert.Equal("False", g.Show("Canvas/Panel_record/btn_load", "active"));
        }
    }

    [Fact]
    public void CameraToursAndPanels()
    {
        using (var g = new Game("BellCarillon"))
        {
            const string Cam = "click Main Camera BcCamera.";
            g.Run("click Canvas BcPanel.HideShowCameraPanel");
            Assert.Equal("True", g.Show("Canvas/Panel_0/Panel_camera", "active"));
            // A first StartTour02 click starts CarillionAnim02 on the camera, enables its Animator
            // and colours the tour button green; a second click stops it and turns the button
            // yellow.
            Assert.Contains("anim Main Camera CarillionAnim02", g.Run(Cam + "StartTour02"));
            Assert.Equal("True", g.Show("Main Camera", "Animator enabled"));
            Assert.Equal(Game.Green, g.Show("Canvas/Panel_0/Panel_camera/btn_tour_02", "Image color"));
            g.Run(Cam + "StartTour02");
            Assert.Equal("False", g.Show("Main Camera", "Animator enabled"));
            Assert.Equal(Game.Yellow, g.Show("Canvas/Panel_0/Panel_camera/btn_tour_02", "Image color"));
            Assert.Contains("anim Main Camera CarillionAnim03", g.Run(Cam + "StartTour03"));
            g.CameraGoesHome(Cam + "goToHome");
            Assert.Equal("False", g.Show("Main Camera", "Animator enabled"));
            // After goToHome the tour 03 button's colour is all zero, not the yellow of a stopped
            // tour.
            Assert.Equal("RGBA(0.000, 0.000, 0.000, 0.000)", g.Show("Canvas/Panel_0/Panel_camera/btn_tour_03", "Image color"));
            g.Run("click Canvas BcPanel.HideShowKeyboard", "frames 200");
            // Each HideShowKeyboard click moves the keyboard over 200 frames, down to a y between
            // -750 and -749 and then back to between -1 and 0.
            Assert.InRange(g.Vector("Canvas/Keyboard", "position").y, -750, -749);
            g.Run("click Canvas BcPanel.HideShowKeyboard", "frames 200");
            Assert.InRange(g.Vector("Canvas/Keyboard", "position").y, -1, 0);
            Assert.Contains("scene mainMenu", g.Run("click Canvas LoadScene.LoadMainMenu"));
        }
    }
}
