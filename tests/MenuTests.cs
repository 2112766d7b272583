/*
 * Drives a Scene through the option, tint, credits, achievement, stats and social menus. Each test
 * then checks the screen dump, the saved data and the save file Delta0.dat in scene.Data. Several
 * tests quit and call scene.Start again to show what a new start restores.
 */
using System.IO;
using System.Linq;
using Xunit;
using ID = Localization.TextID;

// Options, tint, credits, achievements, stats, social, save and load, links and quit.
public class MenuTests
{
    static string T(ID id) { return Localization.Instance().GetText(id); }

    [Fact]
    public void OptionsToggleTheirIconsPickALanguageAndOpenLinks()
    {
        using (var scene = new Scene())
        {
            // Once en-US is picked on the language screen, Options shows the colour icon on.
            scene.Run("tap en-US", "click Main.OnOptions", "wait 0.2");
            Assert.Contains("Icons5: " + T(ID.ColorOn), scene.Last);
            // Each toggle flips its icon: colour goes off, battery and speaker turn on.
            scene.Run("click Main.OnToggleColor", "click Main.OnToggleBattery", "click Main.OnToggleSounds");
            Assert.Contains("Icons5: " + T(ID.ColorOff), scene.Last);
            Assert.Contains("Icons6: " + T(ID.BatteryOn), scene.Last);
            Assert.Contains("Icons8: " + T(ID.SpeakerOn), scene.Last);

            scene.Run("click Main.OnLocalizationMenu");
            Assert.StartsWith("== LocalizationMenu ==", scene.Run("wait 0.2"));
            // Choosing en-GB returns straight to Options and saves the language as en_GB.
            Assert.StartsWith("== Options ==", scene.Run("tap en-GB"));
            Assert.Equal("en_GB", Main.Persistent.Data.lang.ToString());

            // Email opens a mailto link and Store opens the localized website text as it is.
            Assert.Contains("OpenURL: mailto:", scene.Run("click Main.OnEmail"));
            Assert.Contains("OpenURL: " + T(ID.Website), scene.Run("click Main.OnStore"));
        }
    }

    [Fact]
    public void TintTileChangesTheBackgroundAndIsSaved()
    {
        using (var scene = new Scene())
        {
            scene.Run("tap en-US", "click Main.OnOptions", "click Main.OnSelectTintColorMenu", "wait 0.2");
            var colors = Main.Instance().BackgroundColorsList;
            // One tile per background colour plus five random tiles.
            Assert.Equal(colors.Length, scene.Host.CurrentScreen.GetComponentsInChildren<TintColorItemController>().Length);
            Assert.Equal(5, scene.Host.CurrentScreen.GetComponentsInChildren<TintColorItemControllerRandom>().Length);

            // Tile #4 is index 3, and the background turns to colors[3] at once.
            Assert.Contains("background " + colors[3], scene.Run("tap #4", "wait 0.1"));
            scene.Run("quit");
            scene.Start();
            // After quit and restart the saved index 3 is loaded and applied again.
            Assert.Equal(3, Main.Persistent.Data.BackgroundColorIndex);
            Assert.Contains("background " + colors[3], scene.Run("wait 0.1"));
        }
    }

    [Fact]
    public void RandomTintTileKeepsTheBackgroundMoving()
    {
        using (var scene = new Scene())
        {
            scene.Run("tap en-US", "click Main.OnSelectTintColorMenu", "wait 0.2", "tap 3x");
            // The random tile tapped as 3x is saved as index -3.
            Assert.Equal(-3, Main.Persistent.Data.BackgroundColorIndex);
            string before = scene.Run("wait 0.1").Split('\n')[0];
            // The first dump line differs after half a second, so a random tint keeps changing the
            // background.
            Assert.NotEqual(before, scene.Run("wait 0.5").Split('\n')[0]);
        }
    }

    [Fact]
    public void CreditsSettleAndOnlyTheFirstVisitGrantsAHint()
    {
        using (var scene = new Scene())
        {
            scene.Run("tap en-US", "click Main.OnCredits", "wait 5");
            Assert.Contains("CreditText: " + T(ID.CreditsInfo).Replace("\n", "\\n"), scene.Last);
            // Five seconds let the credits text settle, and the first visit grants one hint.
            Assert.Equal(1, Main.Persistent.Data.NbrHints);
            scene.Run("click Main.OnMainMenu", "click Main.OnCredits", "wait 0.1");
            Assert.Equal(1, Main.Persistent.Data.NbrHints);
        }
    }

    [Fact]
    public void AchievementsListEveryRowAndANewOneIsAnnounced()
    {
        using (var scene = new Scene())
        {
            scene.Run("tap en-US", "click Main.OnLeaderboard", "wait 0.2");
            // One AchievementController row for each achievement.
            Assert.Equal(AchievementsMenu.GetTotalAchievements(), scene.Host.CurrentScreen.GetComponentsInChildren<AchievementController>().Length);
            Assert.Contains("Current: " + T(ID.TrophyIcon) + "  0 / 200 - 0%", scene.Last);

            scene.Run("click Main.OnCredits", "wait 0.1", "click Main.OnLeaderboard", "wait 0.1");
            // The credits visit unlocks one achievement: 1 of 200 is 0.5%.
            Assert.Contains("  1 / 200 - 0.5%", scene.Last);
            string banner = "Title: " + T(ID.TrophyIcon) + " - " + T(ID.HelpIcon) + " - " + T(ID.TrophyIcon);
            // Polls up to 40 half-second waits, 20 seconds in all, stopping once the announcement
            // banner shows.
            for (int i = 0; i < 40 && !scene.Run("wait 0.5").Contains(banner); i++) { }
            Assert.Contains(banner, scene.Last);
        }
    }

    [Fact]
    public void StatsSettleOnTheSavedCounts()
    {
        using (var scene = new Scene())
        {
            scene.Run("tap en-US");
            // Counts are set directly before the menu opens, and the four-second wait lets its
            // counters settle on 7 and 42.
            Main.Persistent.Data.NbrDelta0Completed = 7;
            Main.Persistent.Data.highScore = 42;
            scene.Run("click Main.OnStatsMenu", "wait 4");
            Assert.Contains(T(ID.CheckIcon) + " x 7\\n", scene.Last);
            Assert.Contains(T(ID.QuickIcon) + " x 42\\n", scene.Last);
        }
    }

    [Fact]
    public void SocialHubShowsThePlayerAndTheEnvelopeBadge()
    {
        using (var scene = new Scene())
        {
            scene.Run("tap en-US", "click Main.OnSocialMenu", "wait 0.2");
            Assert.Contains("PlayerName: " + T(ID.StatsIcon) + " " + Resources.Instance().GetPlayerName(), scene.Last);
            // There is no envelope badge at first, and visiting the game mode menu brings one
            // envelope.
            Assert.DoesNotContain("EnvelopCount:", scene.Last);
            scene.Run("click Main.OnGameModeMenu", "wait 0.2", "click Main.OnSocialMenu", "wait 0.2");
            Assert.Contains("EnvelopCount: 1", scene.Last);
        }
    }

    [Fact]
    public void ProgressAndOptionsComeBackOnANewStart()
    {
        using (var scene = new Scene())
        {
            string file = Path.Combine(scene.Data, "Delta0.dat");
            scene.Run("tap en-US", "click Main.OnOptions", "click Main.OnToggleSounds", "wait 0.1");
            // Toggling an option alone doesn't write the save file, but returning to the main menu
            // does.
            Assert.False(File.Exists(file));
            scene.Run("click Main.OnMainMenu", "wait 0.1");
            Assert.True(File.Exists(file));
            scene.Run("click Main.OnCredits", "wait 0.1", "quit");

            // The restart skips the language screen and brings back mute and the credits hint.
            scene.Start();
            Assert.StartsWith("== Main ==", scene.Run("wait 0.1"));
            Assert.True(Main.Persistent.Data.muteVolume);
            Assert.Equal(1, Main.Persistent.Data.NbrHints);
        }
    }

    [Fact]
    public void DamagedSaveIsIgnored()
    {
        using (var scene = new Scene())
        {
            scene.Run("tap en-US", "quit");
            string file = Path.Combine(scene.Data, "Delta0.dat");
            var bytes = File.ReadAllBytes(file);
            // Flipping every bit of the middle byte damages the save, so the restart begins with
            // fresh data on the language screen.
            bytes[bytes.Length / 2] ^= 0xff;
            File.WriteAllBytes(file, bytes);

            scene.Start();
            Assert.StartsWith("== LocalizationMenu ==", scene.Run("wait 0.1"));
            Assert.False(Main.Persistent.Data.langSelected);
        }
    }

    [Fact]
    public void LinksOpenTheirUrlsAndQuitSaves()
    {
        using (var scene = new Scene())
        {
            scene.Run("tap en-US", "click Main.OnWebsite", "click Main.OnBuy", "click Main.OnShare");
            Assert.Contains("OpenURL: https://" + T(ID.Website) + "\n", scene.Last);
            Assert.Contains("OpenURL: https://" + T(ID.Buy) + "\n", scene.Last);
            Assert.Contains("OpenURL: " + T(ID.ShareLink) + "\n", scene.Last);

            string file = Path.Combine(scene.Data, "Delta0.dat");
            Assert.False(File.Exists(file));
            scene.Run("click Main.OnQuit");
            // OnQuit sets the host's quit flag and writes the save that didn't exist before.
            Assert.True(scene.Host.Quit);
            Assert.True(File.Exists(file));
        }
    }

    [Fact]
    public void EscapeLeavesEachMenuForItsParent()
    {
        using (var scene = new Scene())
        {
            scene.Run("tap en-US");
            foreach (var step in new[] { "Main.OnSelectTintColorMenu Options", "Main.OnOptions Main", "Main.OnLeaderboard Social",
                "Main.OnStatsMenu Social", "Main.OnCredits Social" })
            {
                // Each step names a button and the screen Escape must lead back to from it: tint
                // to Options, Options to Main, the rest to Social.
                scene.Run("click " + step.Split(' ')[0], "wait 0.1", "key escape");
                Assert.StartsWith("== " + step.Split(' ')[1] + " ==", scene.Run("wait 0.1"));
            }
        }
    }
}
