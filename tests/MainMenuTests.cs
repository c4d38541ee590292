/*
 * Drives the main menu scene through Game's text commands and checks what it prints and where the
 * wheel ends up. Each test builds its own Game inside a using block, so the console is restored
 * and the data folder is deleted even when an assert fails. Wheel angles are read from the printed
 * z Euler angle and compared after rounding to whole degrees.
 */
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// Game.Vector parses the "(x, y, z)" value printed by show; Unity prints eulerAngles in the 0
    /// to 360 range, so wrapped angles stay positive.
    /// </summary>
    static float Z(Game g) { return g.Vector("img_rotore", "eulerAngles").z; }

    [Fact]
    public void TheWheelEasesToEachStepBothWaysRoundTheWrap()
    {
        using (var g = new Game("mainMenu"))
        {
            // Down from step 0 wraps to step 6: down angle 25.7 + 5 x 51.4, up angle 6 x 51.4.
            g.Run("click Rotore_Select Rotore.rotateButtonDw", "frames 400");
            // 25.7 + 5 x 51.4 = 282.7, which rounds to 283 at zero decimal places.
            Assert.Equal(283, Z(g), 0);
            g.Run("click Rotore_Select Rotore.rotateButtonUp", "frames 400");
            // 6 x 51.4 = 308.4 rounds to 308.
            Assert.Equal(308, Z(g), 0);
            // moveSx goes from step 6 over the wrap to step 0, whose down angle is 360 - 25.7.
            g.Run("click Rotore_Select Rotore.moveSx", "frames 400");
            // 360 - 25.7 = 334.3 rounds to 334.
            Assert.Equal(334, Z(g), 0);
            g.Run("click Rotore_Select Rotore.moveDx", "frames 400");
            // Stepping back from 0 lands on step 6's down angle again, 282.7.
            Assert.Equal(283, Z(g), 0);
        }
    }

    [Fact]
    public void OpeningTheChosenSceneShowsTheAdThenLoadsTheMirroredIndex()
    {
        using (var g = new Game("mainMenu"))
        {
            // Step 6 mirrors to index 1, the electric bells; step 2 mirrors to 5, the swinging bells.
            string o = g.Run("click Rotore_Select Rotore.rotateButtonDw", "click Canvas LoadScene.LoadMainScene");
            // The carriage returns are stripped so the two adjacent lines match with either line
            // ending; the check also fixes the order, with the ad before the scene.
            Assert.Contains("ad shown\nscene BellElettric\n", o.Replace("\r", ""));
        }
        using (var g = new Game("mainMenu"))
        {
            // From step 0, two moveSx presses reach step 2, which mirrors to index 5.
            g.Run("click Rotore_Select Rotore.moveSx", "click Rotore_Select Rotore.moveSx");
            Assert.Contains("scene mainScene", g.Run("click Canvas LoadScene.LoadMainScene"));
        }
    }

    [Fact]
    public void PrivacyOpensThePageAndQuitQuits()
    {
        using (var g = new Game("mainMenu"))
        {
            Assert.StartsWith("url http", g.Run("click Canvas LoadScene.privacy"));
            // Trim drops the newline, so quit must print nothing but that one word.
            Assert.Equal("quit", g.Run("click Canvas LoadScene.quit").Trim());
        }
    }

    [Fact]
    public void BackToTheMenuRunsTheMenuAgain()
    {
        using (var g = new Game("mainMenu"))
        {
            // After the reload the wheel starts again from step 0, so the same down press gives
            // the same 283.
            Assert.Contains("scene mainMenu", g.Run("click Canvas LoadScene.LoadMainMenu"));
            g.Run("click Rotore_Select Rotore.rotateButtonDw", "frames 400");
            Assert.Equal(283, g.Vector("img_rotore", "eulerAngles").z, 0);
        }
    }

    [Fact]
    public void AWrongCommandOrPathPrintsOneLineAndTheHostGoesOn()
    {
        using (var g = new Game("mainMenu"))
        {
            Assert.Equal("no object in: ring the bells", g.Run("ring the bells").Trim());
            Assert.Equal("no object in: show Nowhere/At_all", g.Run("show Nowhere/At_all").Trim());
            Assert.Equal("no method LoadScene.noSuchMethod", g.Run("click Canvas LoadScene.noSuchMethod").Trim());
            Assert.Equal("bad command: frames many", g.Run("frames many").Trim());
            // A valid command after four bad ones still works, so the errors do not stop the host.
            Assert.StartsWith("url ", g.Run("click Canvas LoadScene.privacy"));
        }
    }
}
