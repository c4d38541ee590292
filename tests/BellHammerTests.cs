/*
 * Tests the BellHammer scene, where note buttons drive hammers against bells, a tuner sets key and
 * scale, and takes are recorded, played back, looped and saved to slots. Press holds one note
 * button for a given number of frames and returns what the scene printed. Loop reads the loop
 * button's colour to bring the toggle to the wanted state. Record-panel and control-panel commands
 * are often sent in one Run so they fall in chosen frames.
 */
using System.Globalization;
using System.IO;
using Xunit;

public class BellHammerTests
{
    const string Notes = "Canvas/Panel_Back/Panel_button/btn_note";
    const string Rec = "click Canvas/Panel_record BhPanelRecord.";
    const string Panel = "click Canvas BhPanelControl.";

    static string Press(Game g, int note, int frames)
    {
        // Returns everything printed from the press until ten frames after the release; a number
        // such as 3 becomes btn_note03.
        return g.Run("down " + Notes + note.ToString("00"), "frames " + frames, "up " + Notes + note.ToString("00"), "frames 10");
    }

    /// <summary>Loop is kept across scenes and toggled as the panel starts: set it as wanted.</summary>
    static void Loop(Game g, bool on)
    {
        // Yellow means the loop is on. setLoop is clicked only when the state differs, since each
        // click toggles it.
        if ((g.Show("Canvas/Panel_record/btn_loop", "Image color") == Game.Yellow) != on) g.Run(Rec + "setLoop");
    }

    [Fact]
    public void ANotePlaysItsBellWhenTheHammerStrikes()
    {
        using (var g = new Game("BellHammer"))
        {
            g.Run("frames 300");
            Assert.DoesNotContain("sound", g.Run("down " + Notes + "01"));
            // The sound comes with the strike, not the press. Nothing plays in the frame of the
            // down, and the clip is heard within the next 20 frames.
            Assert.Contains("sound bell01/hammer sounds/b_0_a_n", g.Run("frames 20"));
            float down = g.Vector("bell01/hammer", "eulerAngles").x;
            g.Run("up " + Notes + "01", "frames 40");
            // After release the hammer turns away from its striking angle.
            Assert.NotEqual(down, g.Vector("bell01/hammer", "eulerAngles").x, 0);
            // Bell 12 is step 4 of the next octave of A major.
            Assert.Contains("sound bell12/hammer sounds/b_1_e_n", Press(g, 12, 20));
        }
    }

    [Fact]
    public void TheTunerGivesEveryNoteItsSpritesAndClip()
    {
        using (var g = new Game("BellHammer"))
        {
            g.Run(Panel + "tuneShowHide", "frames 100");
            // tuneShowHide slides the tuner to x 685 and moves the button panel at least 850
            // further right; the second call swaps them back.
            Assert.Equal(0, g.Vector("Canvas/Panel_Back/Panel_Tuner", "position").x - 685, 0);
            Assert.True(g.Vector("Canvas/Panel_Back/Panel_button", "position").x - 685 >= 850);
            // One step down from A, together with setScala, gives A# minor.
            g.Run("click Canvas/Panel_Back/Panel_Tuner/Rotore_Note Rotore.rotateButtonDw", Panel + "setScala", Panel + "tuneShowHide", "frames 100");
            Assert.Equal(0, g.Vector("Canvas/Panel_Back/Panel_button", "position").x - 685, 0);
            Assert.Equal("Button/btn_min_of", g.Show("Canvas/Panel_Back/btn_scala", "Image sprite"));
            Assert.Equal("Button/Note/btn_nota_ad_of", g.Show(Notes + "01", "Image sprite"));
            // A note button's pressed sprite is the on variant of its normal sprite.
            Assert.Equal("Button/Note/btn_nota_ad_on", g.Show(Notes + "01", "Button pressed"));
            // The third step of A# minor is C#, so bell03 plays b_0_c_d. bell08 is A# an octave
            // up, b_1_a_d.
            Assert.Equal("Button/Note/btn_nota_cd_of", g.Show(Notes + "03", "Image sprite"));
            Assert.Equal("sounds/b_0_c_d", g.Show("bell03/hammer", "AudioSource clip"));
            Assert.Equal("sounds/b_1_a_d", g.Show("bell08/hammer", "AudioSource clip"));
        }
    }

    [Fact]
    public void ATakePlaysBackThroughTheNoteButtonsAndLoops()
    {
        using (var g = new Game("BellHammer"))
        {
            // Records bell03, waits 20 frames, then records bell05; playback must keep that
            // spacing.
            g.Run("frames 300", Rec + "startRecord", "frames 10");
            Press(g, 3, 20);
            g.Run("frames 20");
            Press(g, 5, 20);
            g.Run(Panel + "showPanelRecord");
            Loop(g, false);
            // Within 40 frames of playback only bell03 sounds. Meanwhile the record button shows
            // btn_plaing and turns, and it returns to its icon once the take ends.
            string first = g.Run(Rec + "startPlay", "frames 40");
            Assert.Contains("sound bell03/hammer", first);
            Assert.DoesNotContain("bell05", first);
            Assert.Equal("Button/btn_plaing", g.Show("Canvas/Panel_Back/btn_recPanel", "Image sprite"));
            Assert.NotEqual(0, g.Vector("Canvas/Panel_Back/btn_recPanel", "eulerAngles").z);
            Assert.Contains("sound bell05/hammer", g.Run("frames 60"));
            Assert.Equal("icons/38-01", g.Show("Canvas/Panel_Back/btn_recPanel", "Image sprite"));
            // Commands recorded within one frame at the end are all played.
            g.Run(Rec + "startRecord", "frames 10", "down " + Notes + "07", "down " + Notes + "09", Panel + "showPanelRecord",
                  "up " + Notes + "07", "up " + Notes + "09", "frames 40");
            Assert.Contains("sound bell09/hammer", g.Run(Rec + "startPlay", "frames 60"));
            // The default take reads the same where the decimal separator is a comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Loading the default take under de-DE, where the decimal separator is a comma, must
            // not stop later playback from working.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                RecorderBellHammer take = new RecorderBellHammer();
                take.endLoadEvent += (key, scale, octave, rows) => { };
                take.loadDefault("default");
            }
            finally { CultureInfo.CurrentCulture = culture; }
            Assert.Contains("sound bell05/hammer", g.Run(Rec + "startPlay", "frames 100"));
            Loop(g, true);
            string looped = g.Run(Rec + "startPlay", "frames 300");
            // Splitting on bell05/hammer gives more than two parts only if bell05 sounded at least
            // twice in 300 frames.
            Assert.True(looped.Split("bell05/hammer").Length > 2, looped);
            g.Run(Panel + "showPanelRecord", Rec + "startRecord");
            // A recording left running for 15010 frames ends by itself without an error, and the
            // button is back on its icon.
            string capped = g.Run("frames 15010");
            Assert.DoesNotContain("error", capped);
            Assert.Equal("icons/38-01", g.Show("Canvas/Panel_Back/btn_recPanel", "Image sprite"));
        }
    }

    [Fact]
    public void ATakeSavedInMinorLoadsBackInMinor()
    {
        using (var g = new Game("BellHammer"))
        {
            // Starting and stopping a recording with no press leaves an empty take, so slot 2
            // offers no save.
            g.Run(Rec + "startRecord", Panel + "showPanelRecord", Rec + "clickMemoryButton 2");
            Assert.Equal("False", g.Show("Canvas/Panel_record/btn_save", "active"));
            g.Run("frames 300", Panel + "setScala", Rec + "startRecord", "frames 5");
            Press(g, 3, 20);
            g.Run(Panel + "showPanelRecord", Rec + "clickMemoryButton 2");
            Assert.Equal("True", g.Show("Canvas/Panel_record/btn_save", "active"));
            Assert.Equal("False", g.Show("Canvas/Panel_record/btn_load", "active"));
            g.Run(Rec + "pnlsave", Rec + "popUpManage OK");
            // The take is saved as bellhammer_2.blr in the data folder, and the slot label turns
            // yellow.
            Assert.True(File.Exists(Path.Combine(g.Data, "bellhammer_2.blr")));
            Assert.Equal(Game.Yellow, g.Show("Canvas/Panel_record/btn_mem2/Text", "Text color"));
            // Switching back to major and changing the key means the load has to restore both.
            g.Run(Panel + "setScala", "click Canvas/Panel_Back/Panel_Tuner/Rotore_Note Rotore.rotateButtonDw", Panel + "setNote");
            Assert.Equal("Button/Note/btn_nota_ad_of", g.Show(Notes + "01", "Image sprite"));
            g.Run(Rec + "clickMemoryButton 2", Rec + "pnlload", Rec + "popUpManage OK");
            Assert.Equal("Button/btn_min_of", g.Show("Canvas/Panel_Back/btn_scala", "Image sprite"));
            // The load restores minor and key A. In A minor the third step is C, so bell03 plays
            // b_0_c_n.
            Assert.Equal("Button/Note/btn_nota_an_of", g.Show(Notes + "01", "Image sprite"));
            Loop(g, false);
            Assert.Contains("sound bell03/hammer sounds/b_0_c_n", g.Run(Rec + "startPlay", "frames 60"));
        }
    }

    [Fact]
    public void CameraToursAndPanels()
    {
        using (var g = new Game("BellHammer"))
        {
            g.Run(Panel + "showHideCameraPanel");
            // cameraStartTour 2 drives the third tour button: green while the tour runs, yellow
            // with the Animator off after the second call.
            Assert.Contains("anim Main Camera HammerB_External2_Camera", g.Run(Panel + "cameraStartTour 2"));
            Assert.Equal(Game.Green, g.Show("Canvas/Panel_camera/btn_tour_03", "Image color"));
            g.Run(Panel + "cameraStartTour 2");
            Assert.Equal(Game.Yellow, g.Show("Canvas/Panel_camera/btn_tour_03", "Image color"));
            Assert.Equal("False", g.Show("Main Camera", "Animator enabled"));
            g.CameraGoesHome(Panel + "cameraGoToHome");
            Assert.Equal("False", g.Show("Canvas/Panel_camera", "active"));
            // hideShowPanel slides Panel_Back beyond x 800, and a second call brings it back to
            // between 660 and 685.
            g.Run(Panel + "hideShowPanel", "frames 100");
            Assert.True(g.Vector("Canvas/Panel_Back", "position").x > 800);
            g.Run(Panel + "hideShowPanel", "frames 100");
            Assert.InRange(g.Vector("Canvas/Panel_Back", "position").x, 660, 685);
            Assert.Contains("scene mainMenu", g.Run("click Canvas LoadScene.LoadMainMenu"));
        }
    }
}
