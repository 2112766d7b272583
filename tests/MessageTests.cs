/*
 * Plays the thank-you message board from the message menu and checks its revealed text, the
 * completion count and the save. It then checks the order of listed messages and which ones open
 * while unregistered.
 */
using System.Linq;
using Xunit;

// The messages.
public class MessageTests
{
    /// <summary>
    /// Written with a literal backslash-n, as multi-line text appears that way in the screen dump.
    /// </summary>
    const string Thanks = "Thank you for playing my game!!!\\nDon't forget to send your encrypted messages to your friends ;)";

    [Fact]
    public void SolvingTheThankYouBoardRevealsItsTextAndMarksItDone()
    {
        using (var scene = new Scene())
        {
            Main.Persistent.Data.langSelected = true;
            scene.Run("click Main.OnMessageMenu");
            Assert.Contains("Message: ", scene.Last);
            // The text stays hidden until the board is solved.
            Assert.DoesNotContain(Thanks, scene.Last);

            scene.Run("tap KM", "wait 1", "touch", "wait 1");
            Assert.StartsWith("== Play ==", scene.Host.Screen());
            // These seven drags put the board in its solved layout, and after two seconds the info
            // message reveals the text.
            scene.Run("drag obj0 obj8", "drag obj1 obj2", "drag obj3 obj8", "drag obj4 obj8", "drag obj5 obj8", "drag obj6 obj8", "drag obj7 obj8", "wait 2");
            Assert.Contains("InfoMsg: " + Localization.Instance().GetText(Localization.TextID.EnvelopeOpen) + " " + Thanks, scene.Last);

            scene.Run("click Main.OnPlayConfigMenu", "wait 3");
            // Leaving through the in-game menu returns to the message list, which now shows the
            // text and Completed.
            Assert.StartsWith("== MessageMenu ==", scene.Host.Screen());
            Assert.Contains("Message: " + Thanks + "\nButtonText: Completed", scene.Last);
            Assert.Equal(1, Main.Persistent.Data.NbrMessageCompleted);

            // A message that alone changed since the last save is written too.
            Main.Persistent.Save();
            Main.Persistent.Data.messages.First(m => m.thanksLevel).completed = false;
            scene.Run("quit");
            scene.Start();
            Assert.False(Main.Persistent.Data.messages.First(m => m.thanksLevel).completed);
        }
    }

    [Fact]
    public void UnsolvedMessagesComeFirstAndOnlyTheThankYouOneOpensUnregistered()
    {
        using (var scene = new Scene())
        {
            Main.Persistent.Data.langSelected = true;
            Assert.True(scene.Host.Main.NewRandomMessage());
            var other = Main.Persistent.Data.messages.First(m => m.level != 0 && !m.thanksLevel);
            Main.Persistent.Data.messages.First(m => m.thanksLevel).completed = true;
            scene.Run("click Main.OnMessageMenu");
            // The unsolved message's sender is listed before the completed thank-you row.
            Assert.InRange(scene.Last.IndexOf(other.from), 0, scene.Last.IndexOf("  KM"));

            // Tapping it keeps the message menu in view, since it can't open while unregistered.
            Assert.StartsWith("== MessageMenu ==", scene.Run("tap " + other.from));
        }
    }
}
