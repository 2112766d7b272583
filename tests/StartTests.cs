/*
 * Checks the first start, where a LocalizationMenu lists editions with a suggested one (en-US)
 * before the full list, and tapping one saves the choice and opens the main menu. The file
 * Delta0.dat must exist in the data folder after quit. A second test forces the first-time flags
 * and checks that the main menu settles on the title, the platform icon with the player name, and
 * one envelope.
 */
using System.IO;
using Xunit;

// The first start and the main menu.
public class StartTests
{
    [Fact]
    public void FirstStartListsEditionsAndTappingOneSavesIt()
    {
        using (var scene = new Scene())
        {
            Assert.StartsWith("== LocalizationMenu ==", scene.Run("wait 0.1"));
            // The suggested edition must appear before the full list, which includes es-ES.
            int suggested = scene.Last.IndexOf("Name: en-US"), all = scene.Last.IndexOf("Name: es-ES");
            Assert.True(suggested > 0 && all > suggested);
            Assert.Contains("Name: uk-UA", scene.Last);

            Assert.StartsWith("== Main ==", scene.Run("tap en-GB"));
            Assert.True(Main.Persistent.Data.langSelected);
            // The tapped edition's name uses a hyphen, but the stored language value prints with
            // an underscore.
            Assert.Equal("en_GB", Main.Persistent.Data.lang.ToString());
            scene.Run("quit");
            Assert.True(File.Exists(Path.Combine(scene.Data, "Delta0.dat")));
        }
    }

    [Fact]
    public void MainMenuSettlesOnTheTitleAndThePlayerName()
    {
        using (var scene = new Scene())
        {
            Main.Persistent.Data.langSelected = true;
            Main.Persistent.Data.firstTime = true;
            // Waiting 3 seconds lets the main menu settle before its text is captured.
            scene.Run("click Main.OnMainMenu", "wait 3");
            Assert.StartsWith("== Main ==", scene.Last);
            Assert.Contains("Title: Corners", scene.Last);
            Assert.Contains(Resources.GetCurrentPlatformIcon() + " " + Resources.Instance().GetPlayerName(), scene.Last);
            Assert.Contains("EnvelopCount: 1", scene.Last);
        }
    }
}
