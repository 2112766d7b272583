/*
 * Runs the tutorial, game modes, level lists, boards, in-game menu and hints through a Scene,
 * reading Logic's board and the screen dump. Solve uses Logic's tables to drag tiles home, Rows
 * parses level numbers from the dump, and List opens a mode's level list. Level masks keep one bit
 * per level, bit 0 for level 1.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The tutorial, the game modes, the level lists, playing a level, the in-game menu and hints.
public class PlayTests
{
    /// <summary>
    /// Check marks a corner that matches its target, and Miss, in hardcore, one that doesn't.
    /// </summary>
    const string Check = "\uF00C", Miss = "\uF00D";

    /// <summary>Drags tiles until the board in view holds its solved layout (or the level completes).</summary>
    static void Solve(Scene scene)
    {
        // The loop rereads table after each drag, so it relies on GetTable returning the live
        // board rather than a copy.
        int[] table = Logic.Instance().GetTable(), original = Logic.Instance().GetOriginalTable();
        // For each wrong cell i it drags from the first later cell k, up to index 8, that holds
        // the value i needs and is itself wrong, so each drag fixes cell i. Example: table 2,1
        // against original 1,2 drags obj0 to obj1. It stops early once the level completes.
        for (int i = 0; i < Logic.NbrObjects && !Logic.Instance().IsCompleted(); i++)
            if (table[i] != original[i])
                scene.Run($"drag obj{i} obj{Enumerable.Range(i + 1, 8 - i).First(k => table[k] == original[i] && table[k] != original[k])}");
    }

    /// <summary>The level numbers listed on screen.</summary>
    static int[] Rows(string screen)
    {
        // Only lines that are exactly "Name: " and digits count.
        return Regex.Matches(screen, @"^Name: (\d+)$", RegexOptions.Multiline).Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    /// <summary>A scene past the language choice, showing the level list of a mode (OnPlayEasy...).</summary>
    static Scene List(string mode)
    {
        // The caller owns the scene and must dispose it, as every caller does with using.
        var scene = new Scene();
        Main.Persistent.Data.langSelected = true;
        scene.Run("click Main.OnGameModeMenu", "click Main." + mode, "wait 0.1");
        return scene;
    }

    [Fact]
    public void TutorialIsSolvedLevelByLevelAndGrantsAHint()
    {
        using (var scene = new Scene())
        {
            Main.Persistent.Data.langSelected = true;
            scene.Run("click Main.OnPlayWithTutorial");
            Assert.StartsWith("== HowToPlay ==", scene.Run("wait 0.5"));
            scene.Run("touch");
            // Touching the how-to-play screen opens the tutorials.
            Assert.StartsWith("== Tutorials ==", scene.Run("wait 0.5"));
            for (int level = 0; level < Logic.NbrTutorialLevels; level++)
            {
                // The level count follows the loop, so each three-second wait after solving moves
                // on to the next level.
                Assert.Equal(level, Main.Instance().GetLevelCount());
                Assert.False(Logic.Instance().IsCompleted());
                // Levels 4 to 6 show two corners' hints, from level 7 on all four.
                if (level >= 5) Assert.Equal(level == 5 ? 10 : 20, GameTutorial.Instance().HintTutorialScript.Objects.Count(o => o.enabled));
                // The first two levels play their scripted intro, which ends by unsolving the corner.
                if (level < 2) Assert.Contains(level == 0 ? "Indicators0: 1 {-1}" : "Indicators0: 6 {+1}", scene.Run("wait 25"));
                Solve(scene);
                Assert.True(Logic.Instance().IsCompleted());
                scene.Run("wait 3");
            }
            // After the last level the game modes open, the tutorial is marked done and one hint
            // is granted.
            Assert.StartsWith("== GameMode ==", scene.Last);
            Assert.True(Main.Persistent.Data.tutorialDone);
            Assert.Equal(1, Main.Persistent.Data.NbrHints);
        }
    }

    [Fact]
    public void GameModesShowCompletionHintsAndGreyThePaidModes()
    {
        using (var scene = new Scene())
        {
            Main.Persistent.Data.langSelected = true;
            // 0x0B sets bits 0, 1 and 3, levels 1, 2 and 4: 3 of 500 is 0.6%.
            Main.Persistent.Data.EasyLevelMasks[0] = 0x0B;
            Main.Persistent.Data.NbrHints = 2;
            // A last video 90.5 minutes ahead shows a countdown starting 01:30.
            Main.Persistent.Data.lastVideoPlayed = System.DateTime.Now.AddMinutes(90.5);
            scene.Run("click Main.OnGameModeMenu", "wait 1.1");
            Assert.Contains("  01:30:", scene.Last);
            Assert.StartsWith("== GameMode ==", scene.Last);
            Assert.Contains("LevelEasyCompletion: 0.6%", scene.Last);
            Assert.Contains("LevelHardCompletion: 0%", scene.Last);
            Assert.Contains("NbrHints: \uF0EB x 2", scene.Last);
            var menu = (GameModeMenu)UnityEngine.Object.FindObjectOfType(typeof(GameModeMenu));
            // Icons 1, 2, 3 and 5 are grey, and icon 6 is white.
            Assert.All(new[] { 1, 2, 3, 5 }, i => Assert.Equal(UnityEngine.Color.gray, menu.Icons[i].color));
            Assert.Equal(UnityEngine.Color.white, menu.Icons[6].color);
        }
    }

    [Fact]
    public void LevelListsShowTheOpenLevelsFilterAndStartOne()
    {
        using (var scene = List("OnPlayTopHard"))
        {
            // TopHard lists levels 1, 3, 5 and 7, and HardNoDelta below lists 1 to 4.
            Assert.Equal(new[] { 1, 3, 5, 7 }, Rows(scene.Last));
            scene.Run("click Main.OnGameModeMenu", "click Main.OnPlayHardNoDelta", "wait 0.1");
            Assert.Equal(new[] { 1, 2, 3, 4 }, Rows(scene.Last));
            scene.Run("click Main.OnGameModeMenu", "wait 0.1");

            Main.Persistent.Data.EasyLevelMasks[0] = 0x01;
            scene.Run("click Main.OnPlayEasy", "wait 0.1");
            // With level 1 done the easy list shows 1 and the powers of two up to 128, and the
            // counter reads 1 of 500, 0.2%.
            Assert.Equal(new[] { 1, 2, 4, 8, 16, 32, 64, 128 }, Rows(scene.Last));
            Assert.Contains("Counter: \uF091  1/500 - 0.2% \uF091", scene.Last);
            var list = (GameLevelSelection)UnityEngine.Object.FindObjectOfType(typeof(GameLevelSelection));
            Assert.True(list.FitlerButton.activeSelf);
            scene.Run("click GameLevelSelection.OnReset");
            // OnReset takes the completed level 1 off the list.
            Assert.Equal(new[] { 2, 4, 8, 16, 32, 64, 128 }, Rows(scene.Run("wait 0.1")));

            scene.Run("click GameLevelSelection.OnFindAndPlay");
            // FindAndPlay starts level 2, the first listed one not done.
            Assert.Contains("(2/500)", scene.Run("wait 0.1"));
            scene.Run("click Main.OnGameMenuBack", "wait 0.1", "tap 8");
            Assert.StartsWith("== Play ==", scene.Run("wait 0.1"));
            Assert.Contains("(8/500)", scene.Last);
        }
    }

    [Fact]
    public void SolvingALevelShowsTheDifferencesMarksItAndOpensTheNextAllowed()
    {
        using (var scene = List("OnPlayEasy"))
        {
            scene.Run("tap 2", "wait 0.5");
            var logic = Logic.Instance();
            for (int c = 0; c < Logic.NbrCorners; c++)
            {
                // delta is the corner's current value minus its target.
                int target = logic.GetOriginalCorner(c), delta = logic.GetCorner(c) - target;
                // The indicator shows the target and, in braces, a signed delta or Check at zero:
                // target 6 with value 5 gives "Indicators0: 6 {-1}".
                Assert.Contains($"Indicators{c}: {target} {{{(delta > 0 ? "+" : "")}{(delta == 0 ? Check : delta.ToString())}}}", scene.Last);
            }
            var targets = Enumerable.Range(0, Logic.NbrCorners).Select(logic.GetOriginalCorner).ToArray();
            Solve(scene);
            Assert.Contains($"Indicators3: {targets[3]} {{{Check}}}", scene.Last);
            // Three seconds after the solve the next listed level, 4, starts, and the mask gets
            // bit 1 for level 2.
            Assert.Contains("(4/500)", scene.Run("wait 3"));
            Assert.Equal(0x02, Main.Persistent.Data.EasyLevelMasks[0]);
            Assert.Equal(1, Main.Persistent.Data.NbrDelta0Completed);
            var sums = typeof(Main.Persistent).GetFields().Where(f => f.Name.StartsWith("CornerSum"));
            // Each corner adds one to the CornerSum field named by its target, 4 in all: with
            // targets 5, 5, 3 and 9, CornerSum5 holds 2.
            Assert.Equal(4, sums.Sum(f => (int)f.GetValue(Main.Persistent.Data)));
            Assert.Equal(targets.Count(t => t == targets[0]), (int)typeof(Main.Persistent).GetField("CornerSum" + targets[0]).GetValue(Main.Persistent.Data));
        }
    }

    [Fact]
    public void InGameMenuReturnsReshufflesTogglesAndGoesHome()
    {
        using (var scene = List("OnPlayEasy"))
        {
            scene.Run("tap 2", "wait 0.5", "key escape");
            // Escape during play opens the in-game menu.
            Assert.StartsWith("== PlayConfig ==", scene.Run("wait 0.1"));
            Assert.Contains("Icons5: \uF1FC", scene.Last);
            scene.Run("click Main.OnToggleColor", "click Main.OnToggleBattery", "click Main.OnToggleSounds");
            Assert.Contains("Icons5: \uF042", scene.Last);
            Assert.Contains("Icons6: \uF240", scene.Last);
            Assert.Contains("Icons8: \uF028", scene.Last);
            Assert.True(Main.Persistent.Data.noColor && Main.Persistent.Data.batterySafeMode && Main.Persistent.Data.muteVolume);
            // Battery safe mode sets the target frame rate to 30.
            Assert.Equal(30, UnityEngine.Application.targetFrameRate);

            scene.Run("click Main.OnBackToGame");
            Assert.StartsWith("== Play ==", scene.Run("wait 0.1"));
            int refresh = Logic.Instance().GetRefreshCounter();
            scene.Run("click Main.OnPlayConfigMenu", "click Main.OnRefreshGame");
            Assert.StartsWith("== Play ==", scene.Run("wait 0.1"));
            // Refresh raises the counter by at least two and leaves the board unsolved.
            Assert.True(Logic.Instance().GetRefreshCounter() > refresh + 1);
            Assert.False(Logic.Instance().IsDelta0());

            scene.Run("click Main.OnPlayConfigMenu", "click Main.OnMainMenu");
            Assert.StartsWith("== Main ==", scene.Run("wait 0.1"));
        }
    }

    [Fact]
    public void AHintShowsItsCornerAndSpendsOneOnlyWhileThereAreAny()
    {
        using (var scene = List("OnPlayEasy"))
        {
            Main.Persistent.Data.NbrHints = 1;
            scene.Run("tap 2", "wait 0.5", "click Main.OnMagicMenu");
            Assert.Contains("Title: \uF0EB x 1", scene.Run("wait 0.1"));
            var hint = Game.Instance().HintScript.Objects;
            var buttons = MagicMenu.Instance().HintButtons;
            int[] o = Logic.Instance().GetOriginalTable();

            // OnHint 2 spends the only hint and hides its button. Hint rows 10 to 12 show the
            // original values of cells 6, 7 and 3, with sprite names counting from 1, so value 4
            // shows HintSprites5.
            scene.Run("click Main.OnHint 2");
            Assert.Equal(0, Main.Persistent.Data.NbrHints);
            Assert.False(buttons[2].activeSelf);
            Assert.Equal(new[] { o[6], o[7], o[3] }.Select(v => "HintSprites" + (v + 1)), hint.Skip(10).Take(3).Select(r => r.sprite.name));

            scene.Run("click Main.OnHint 3");
            // With no hints left OnHint 3 spends nothing, keeps its button and sets no hint flag.
            Assert.Equal(0, Main.Persistent.Data.NbrHints);
            Assert.True(buttons[3].activeSelf);
            Assert.False(Logic.Instance().IsHintsFlags(3));
            scene.Run("key escape");
            Assert.StartsWith("== Play ==", scene.Run("wait 0.1"));
        }
    }

    // The game's rules.

    [Fact]
    public void TutorialLevelsCompleteByTheirOwnRule()
    {
        using (var scene = new Scene())
        {
            Main.Persistent.Data.langSelected = true;
            scene.Run("click Main.OnPlayWithTutorial", "touch", "wait 1");
            var logic = Logic.Instance();
            // Level 0 starts on its solved layout, but no completion counts during the intro.
            Assert.Equal(logic.GetOriginalTable(), logic.GetTable());
            Assert.False(logic.IsCompleted());

            // Level 4 needs corner 0's cells and corner 1's sum only: corner 3 may stay off.
            for (int i = 0; i < 4; i++) Main.Instance().IncreaseLevel();
            logic.Reload();
            scene.Run("wait 0.1", "drag obj1 obj2");
            Assert.True(logic.IsCompleted());
            Assert.False(logic.IsDelta0());

            // From level 5 on every corner must match: one of level 7's two swaps is not enough.
            scene.Run("wait 3");
            // The wait moves the solved level 4 on to 5, so two more calls reach level 7.
            Main.Instance().IncreaseLevel();
            Main.Instance().IncreaseLevel();
            logic.Reload();
            scene.Run("wait 0.1", "drag obj2 obj6");
            Assert.False(logic.IsCompleted());
            scene.Run("drag obj5 obj7");
            Assert.True(logic.IsCompleted());

            // A tutorial played again ends on the game modes without a second hint.
            Main.Persistent.Data.tutorialDone = true;
            scene.Run("wait 3");
            Main.Instance().IncreaseLevel();
            logic.Reload();
            Solve(scene);
            Assert.StartsWith("== GameMode ==", scene.Run("wait 3"));
            Assert.Equal(0, Main.Persistent.Data.NbrHints);
        }
    }

    [Fact]
    public void FindAndPlaySkipsClosedLevelsAndFallsBackToTheFirst()
    {
        using (var scene = List("OnPlayEasy"))
        {
            // 0x03 marks levels 1 and 2 done, so FindAndPlay starts 4, the next listed level.
            Main.Persistent.Data.EasyLevelMasks[0] = 0x03;
            scene.Run("click GameLevelSelection.OnFindAndPlay");
            Assert.Contains("(4/500)", scene.Run("wait 0.1"));

            foreach (int level in new[] { 3, 7, 15, 31, 63, 127 })
                Main.Persistent.Data.EasyLevelMasks[level >> 3] |= (byte)(1 << (level & 7));
            scene.Run("click Main.OnGameMenuBack", "wait 0.1", "click GameLevelSelection.OnFindAndPlay");
            // With every listed level done, FindAndPlay falls back to level count 0 and the
            // how-to-play screen.
            Assert.StartsWith("== HowToPlay ==", scene.Run("wait 0.1"));
            Assert.Equal(0, Main.Instance().GetLevelCount());
            // Modes other than the three fixed sets open every level.
            scene.Run("click Main.OnPlayWithTutorial");
            Assert.True(Logic.Instance().Valid(2));
        }
    }

    [Fact]
    public void ShuffleNeverLeavesASolvedBoard()
    {
        using (var scene = List("OnPlayEasy"))
        {
            // Easy level 1 has a single 7: a ninth of plain shuffles would put it back in place.
            scene.Run("tap 1", "touch", "wait 0.1");
            var logic = Logic.Instance();
            for (int i = 0; i < 100; i++)
            {
                // Each shuffle keeps the same values and leaves the board unsolved, checked over
                // 100 tries.
                logic.Shuffle();
                Assert.False(logic.IsDelta0());
                Assert.Equal(logic.GetOriginalTable().OrderBy(v => v), logic.GetTable().OrderBy(v => v));
            }
        }
    }

    [Fact]
    public void ProgressionSkipsClosedAndCompletedLevelsAndEndsOnTheList()
    {
        using (var scene = List("OnPlayEasy"))
        {
            // 0x08 marks level 4 done, so solving level 2 skips it and opens 8.
            Main.Persistent.Data.EasyLevelMasks[0] = 0x08;
            scene.Run("tap 2", "wait 0.1");
            Solve(scene);
            Assert.Contains("(8/500)", scene.Run("wait 3"));

            // Hardcore shows only hit or miss; its last open level leads back to the list.
            scene.Run("click Main.OnGameModeMenu", "click Main.OnPlayHardNoDelta", "wait 0.1", "tap 4");
            // Takes the mark inside the braces of each of the four indicator lines.
            var marks = Regex.Matches(scene.Run("wait 0.1"), @"^Indicators\d: \d+ \{(.*)\}$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(4, marks.Length);
            Assert.All(marks, m => Assert.Contains(m, new[] { Check, Miss }));
            Assert.Contains(Miss, marks);
            Solve(scene);
            // Level 4 is the last open hardcore level, so solving it returns to the list and sets
            // bit 3.
            Assert.StartsWith("== GameLevelSelection ==", scene.Run("wait 3"));
            Assert.Equal(0x08, Main.Persistent.Data.HardcoreLevelMasks[0]);
        }
    }
}
