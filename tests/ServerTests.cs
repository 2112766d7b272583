using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

// The world leaderboard read from the server, and the usage stats sent to it.
public class ServerTests
{
    /// <summary>Writes a leaderboard in the layout WorldLeaderboardsMenu reads: players as (id, platform, score).</summary>
    static void WriteLeaderboard(string folder, params uint[][] players)
    {
        // The buffer is zero-filled, so every field the test does not set is zero.
        var data = new byte[2466];
        // Offset 0 holds the player count as a ushort.
        BitConverter.GetBytes((ushort)players.Length).CopyTo(data, 0);
        // The two-byte slot indexed by AchievementsMenu.StringId.HelpViewed is set to 1.
        BitConverter.GetBytes((ushort)1).CopyTo(data, 2 + 2 * (int)AchievementsMenu.StringId.HelpViewed);
        // Each player takes eight bytes from offset 402. For example, the second player (i = 1)
        // with platform 2 and score 305 is written as its id at 410 and 2 << 28 | 305 = 0x20000131
        // at 414.
        for (int i = 0; i < players.Length; i++)
        {
            BitConverter.GetBytes(players[i][0]).CopyTo(data, 402 + 8 * i);
            BitConverter.GetBytes(players[i][1] << 28 | players[i][2]).CopyTo(data, 406 + 8 * i);
        }
        // The count is written again as an int at 2462, just before the buffer ends at 2466.
        BitConverter.GetBytes(players.Length).CopyTo(data, 2462);
        File.WriteAllBytes(Path.Combine(folder, "leaderboard"), data);
    }

    static string Line(string name, int position, Localization.TextID platform, int score)
    {
        // The space before the newline after the score is part of the rendered text, so it must
        // stay for Contains to match.
        return $"User: {name}\nPosition: #{position}\nPlatform: {Localization.Instance().GetText(platform)}\nScore: {score} \n";
    }

    [Fact]
    public void WorldLeaderboardListsTopPlayersAndTheWorldShare()
    {
        using (var scene = new Scene())
        {
            // The tests expect platform 0 to show as AndroidIcon and 2 as WindowsIcon.
            WriteLeaderboard(scene.Data, new uint[] { 0x9E3779B9, 0, 412 }, new uint[] { 0x7F4A7C15, 2, 305 });
            // The file is written only after the first start, so the scene is restarted with the
            // data folder as its server.
            scene.Run("quit");
            scene.Start("file://" + scene.Data);
            Main.Persistent.Data.langSelected = true;
            // The 3-second wait gives the leaderboard time to load before the menu text is
            // captured.
            scene.Run("click Main.OnWorldLeaderboardsMenu", "wait 3");
            var resources = Resources.Instance();
            Assert.Contains(Line(resources.GetNameFromId(0x9E3779B9), 1, Localization.TextID.AndroidIcon, 412), scene.Last);
            Assert.Contains(Line(resources.GetNameFromId(0x7F4A7C15), 2, Localization.TextID.WindowsIcon, 305), scene.Last);
            // The player, unranked among so few, heads the list and closes it at the extrapolated place.
            Assert.Equal(2, scene.Last.Split('\n').Count(l => l == "Position: #513"));
            // The label shows the real users and the player, not the count raised for the extrapolation.
            Assert.Contains("realUserCount: " + Localization.Instance().GetText(Localization.TextID.UsersIcon) + "\\n3", scene.Last);

            // After the toggle only the completion section is shown, so no "User:" line may
            // remain.
            scene.Run("click WorldLeaderboardsMenu.OnToggleSection");
            Assert.Contains("WorldCompleted: 50%", scene.Last);
            Assert.Contains("  0 / 200 - 0%", scene.Last);
            Assert.DoesNotContain("User:", scene.Last);
        }
    }

    [Fact]
    public void WorldLeaderboardKeepsLoadingWithoutServer()
    {
        using (var scene = new Scene("file:///nonexistent/server"))
        {
            Main.Persistent.Data.langSelected = true;
            scene.Run("click Main.OnWorldLeaderboardsMenu", "wait 2");
            // The Current line is sampled eight times, 0.1 s apart. Each sample must show one to
            // five dots, and at least three must differ, so the loading animation keeps running
            // without a server.
            var dots = Enumerable.Range(0, 8).Select(_ => scene.Run("wait 0.1").Split('\n').First(l => l.StartsWith("Current:"))).ToList();
            Assert.All(dots, d => Assert.Matches(@"^Current: \.{1,5}$", d));
            Assert.True(dots.Distinct().Count() >= 3);
            Assert.DoesNotContain("User:", scene.Last);
        }
    }

    [Fact]
    public void PlayerIsRankedInsideTheTopAndItsOwnEntryIsNotNamedAfterIt()
    {
        using (var scene = new Scene())
        {
            // The player's own id is placed first in the written leaderboard, with platform 4,
            // which the test expects to show as LinuxIcon.
            uint me = Resources.GetPlayerId();
            WriteLeaderboard(scene.Data, new uint[] { me, 4, 412 }, new uint[] { 0x7F4A7C15, 1, 305 }, new uint[] { 0x2545F491, 0, 64 });
            scene.Run("quit");
            scene.Start("file://" + scene.Data);
            Main.Persistent.Data.langSelected = true;
            // A count of 100 falls between 305 and 64, so the player takes #3 and the last entry
            // moves down to #4.
            Main.Persistent.Data.NbrDelta0Completed = 100;
            scene.Run("click Main.OnWorldLeaderboardsMenu", "wait 3");
            string player = Resources.Instance().GetPlayerName();
            // The top entry is named from the bitwise complement of the player's id, not with the
            // player's own name.
            Assert.Contains(Line(Resources.Instance().GetNameFromId(~me), 1, Localization.TextID.LinuxIcon, 412), scene.Last);
            Assert.Contains($"{player}</b>\nPosition: #3\n", scene.Last);
            Assert.Contains(Line(Resources.Instance().GetNameFromId(0x2545F491), 4, Localization.TextID.AndroidIcon, 64), scene.Last);
        }
    }

    [Fact]
    public void SavingSendsTheEncodedStatsAtMostHourly()
    {
        // Port 0 makes the OS choose a free port. The probe is stopped so that HttpListener can
        // bind the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using (var listener = new HttpListener())
        {
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            using (var scene = new Scene($"http://127.0.0.1:{port}"))
            {
                var first = listener.GetContextAsync();
                Main.Persistent.Data.NbrDelta0Completed = 7;
                // Choosing an edition and passing through Options back to the main menu triggers a
                // save, which sends the stats.
                scene.Run("tap en-US", "click Main.OnOptions", "click Main.OnMainMenu");
                Assert.True(first.Wait(5000));
                string url = first.Result.Request.RawUrl;
                // Closing the response lets the game's request complete.
                first.Result.Response.Close();

                Assert.StartsWith("/stats?d=", url);
                var bytes = Convert.FromBase64String(url.Substring("/stats?d=".Length));
                uint uniq = BitConverter.ToUInt32(bytes, 0);
                ushort hash = 0;
                // The first four bytes are a key and bytes 4–5 a checksum. Each byte from offset 6
                // is XORed with the key shifted right by i & 15 bits, then folded into the
                // checksum shifted left by i & 7. For example, at i = 9 the key is shifted by 9
                // and the byte by 1.
                for (int i = 0; i < bytes.Length - 6; i++)
                {
                    bytes[i + 6] ^= (byte)(uniq >> (i & 15));
                    hash ^= (ushort)(bytes[i + 6] << (i & 7));
                }
                Assert.Equal(40, bytes.Length);
                Assert.Equal(hash, BitConverter.ToUInt16(bytes, 4));
                // Bytes 32 and 36 carry the player id and the completed count.
                Assert.Equal(128 | Resources.GetCurrentPlatformId(), bytes[6]); // 128: a first upload
                Assert.Equal(Resources.GetPlayerId(), BitConverter.ToUInt32(bytes, 32));
                Assert.Equal(7u, BitConverter.ToUInt32(bytes, 36));

                Main.Persistent.Data.NbrDelta0Completed = 8;
                scene.Run("click Main.OnOptions", "click Main.OnMainMenu");
                // A second save right after the first must send nothing within one second.
                Assert.False(listener.GetContextAsync().Wait(1000));
            }
        }
    }
}
