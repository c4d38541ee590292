/*
 * Drives the BellClock scene through a Game session: each test sends commands, then checks the
 * text that comes back and the state of named objects. Tests that count strikes first wait until
 * the clock is away from seconds 58 to 0, so that no minute boundary and no automatic chime falls
 * inside their run. The tests cover striking on demand, the repeat setting and automatic play, the
 * angles of the hands, and the camera and panel controls.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

public class BellClockTests
{
    const string Panel = "click Canvas BckPanelControl.";
    const string HourBell = "sound Tower002/Bells/BellH/bell01/hammer ";
    const string QuarterBell = "sound Tower002/Bells/BellQ/bell01/hammer ";

    [Fact]
    public void PlayNowStrikesTheHourThenTheQuarters()
    {
        // Away from second 0, where the chime also starts by itself.
        while (DateTime.Now.Second >= 58 || DateTime.Now.Second == 0) Thread.Sleep(200);
        using (var g = new Game("BellClock"))
        {
            DateTime now = DateTime.Now;
            string o = g.Run(Panel + "PlayNow", "frames 1500");
            // Maps the 24-hour clock onto 1 to 12. Hour 0 gives (0+11)%12+1 = 12, hour 13 gives 1,
            // and hour 12 gives 12.
            Assert.Equal((now.Hour + 11) % 12 + 1, Game.Count(o, HourBell));
            // One quarter strike is expected for each full quarter past the hour. Minute 44 gives
            // 2, and minute 14 gives none.
            Assert.Equal(now.Minute / 15, Game.Count(o, QuarterBell));
            Assert.Contains(HourBell + "sounds/b_0_a_n", o);
            if (now.Minute >= 15) Assert.Contains(QuarterBell + "sounds/b_0_e_n", o);
            // In the hour after midnight the 12-hour dial strikes twelve.
            int utc = DateTime.UtcNow.Hour;
            string zone = Environment.GetEnvironmentVariable("TZ");
            // Picks a fixed-offset zone whose local hour is 0 right now; Etc/GMT+N is N hours
            // behind UTC. At 05 UTC, Etc/GMT+5 gives hour 0; at 20 UTC, Etc/GMT-4 gives 24, which
            // is 0.
            Environment.SetEnvironmentVariable("TZ", utc <= 12 ? "Etc/GMT+" + utc : "Etc/GMT-" + (24 - utc));
            // Without clearing the cache, DateTime.Now would keep using the zone that was read
            // before TZ changed.
            TimeZoneInfo.ClearCachedData();
            try
            {
                Assert.Equal(0, DateTime.Now.Hour);
                Assert.Equal(12, Game.Count(g.Run(Panel + "PlayNow", "frames 1500"), HourBell));
            }
            finally
            {
                // Restores TZ even when an assertion fails, so later code sees the machine's own
                // zone again.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }

    [Fact]
    public void PlayEveryStepsThroughItsChoicesAndAutoPlaySwitchesOff()
    {
        while (DateTime.Now.Second >= 58 || DateTime.Now.Second == 0) Thread.Sleep(200);
        using (var g = new Game("BellClock"))
        {
            Assert.Equal("clock/clkeverymin01", g.Show("Canvas/Panel_button/btnEvery", "Image overrideSprite"));
            // Each SetPlayEvery advances the interval one step, and the list wraps back to 01.
            // This leaves the clock chiming every minute for the automatic check below.
            foreach (string every in new[] { "05", "15", "30", "60", "00", "01" })
            {
                g.Run(Panel + "SetPlayEvery");
                Assert.Equal("clock/clkeverymin" + every, g.Show("Canvas/Panel_button/btnEvery", "Image overrideSprite"));
            }
            // After the long run, AutoPlayOn toggles automatic play off, and the following PlayNow
            // produces no sound at all.
            g.Run("frames 3000", Panel + "AutoPlayOn");
            Assert.DoesNotContain("sound", g.Run(Panel + "PlayNow", "frames 200"));
            g.Run(Panel + "AutoPlayOn");
            if (DateTime.Now.Hour % 12 > 0 || DateTime.Now.Minute >= 15)
                Assert.Contains("sound Tower002", g.Run(Panel + "PlayNow", "frames 200"));
            // Every minute: the chime starts by itself at second 0, frames taking their wall-clock time.
            g.Run("frames 1500");
            while (DateTime.Now.Second != 59) Thread.Sleep(100);
            string auto = "";
            // Collecting single frames from second 59 to second 2 makes the output span second 0,
            // when an every-minute chime begins.
            while (DateTime.Now.Second != 2) { auto += g.Run("frames 1"); Thread.Sleep(20); }
            auto += g.Run("frames 100");
            if (DateTime.Now.Hour % 12 > 0 || DateTime.Now.Minute >= 15) Assert.Contains("sound Tower002", auto);
        }
    }

    [Fact]
    public void TheHandsTurnToTheCurrentTime()
    {
        using (var g = new Game("BellClock"))
        {
            DateTime before = DateTime.Now;
            g.Run("frames 1");
            DateTime after = DateTime.Now;
            float sec = g.Vector("BckClock/sp_sec", "eulerAngles").z;
            // Both samples are accepted because the frame may land on either side of a second
            // boundary. Second 15 gives (360-90)%360 = 270 degrees.
            Assert.Contains(new[] { before.Second, after.Second }, s => Math.Abs((360 - s * 6) % 360 - sec) < 0.1);
            float min = g.Vector("BckClock/sp_min", "eulerAngles").z;
            Assert.Contains(new[] { before, after }, t => Math.Abs((360 - t.Minute * 6) % 360 - min) < 0.1);
            float hour = g.Vector("BckClock/sp_ore", "eulerAngles").z;
            // The hour hand also moves half a degree per minute, so 15:30 gives (720-450-15)%360 =
            // 255 degrees.
            Assert.Contains(new[] { before, after }, t => Math.Abs((720 - t.Hour * 30 - t.Minute * 0.5f) % 360 - hour) < 0.1);
        }
    }

    [Fact]
    public void CamerasToursAndPanels()
    {
        using (var g = new Game("BellClock"))
        {
            g.Run(Panel + "ShowClock");
            Assert.Equal("True", g.Show("CameraClock", "Camera enabled"));
            Assert.Equal("False", g.Show("CameraBell", "Camera enabled"));
            g.Run(Panel + "ShowClock", Panel + "ShowBell");
            Assert.Equal("False", g.Show("CameraClock", "Camera enabled"));
            Assert.Equal("True", g.Show("CameraBell", "Camera enabled"));
            g.Run(Panel + "showHideCameraPanel");
            Assert.Contains("anim Main Camera Clock02", g.Run(Panel + "CameraStartTour 0"));
            Assert.Equal(Game.Green, g.Show("Canvas/Panel_camera/btn_tour_01", "Image color"));
            // A second press of the same tour stops it: the Animator is disabled and the button
            // goes from green back to yellow.
            g.Run(Panel + "CameraStartTour 0");
            Assert.Equal("False", g.Show("Main Camera", "Animator enabled"));
            Assert.Equal(Game.Yellow, g.Show("Canvas/Panel_camera/btn_tour_01", "Image color"));
            g.CameraGoesHome(Panel + "CameraGoToHome");
            Assert.Equal("False", g.Show("Canvas/Panel_camera", "active"));
            // ShowHide slides the button panel below y -450, and a second ShowHide brings it back
            // to y 0.
            g.Run(Panel + "ShowHide", "frames 200");
            Assert.True(g.Vector("Canvas/Panel_button", "position").y < -450);
            g.Run(Panel + "ShowHide", "frames 300");
            Assert.Equal(0, g.Vector("Canvas/Panel_button", "position").y, 0);
            Assert.Contains("scene mainMenu", g.Run("click Canvas LoadScene.LoadMainMenu"));
        }
    }
}
