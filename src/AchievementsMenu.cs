/*
 * Builds a scrollable list of 200 achievements from saved player statistics, and animates the
 * title bar when an achievement becomes newly met. GetString and IsCompleted map each StringId to
 * a label and a completion test. OnEnable passes every id through Add, which creates one row per
 * id and counts the completed-of-total summary. Update rewrites the title through
 * CheckAndUpdateNotification, a static state machine that polls one id per call and, on a new
 * completion, morphs the title into the achievement label and back. Update also keeps the list
 * scrolling after a mouse drag by replaying and decaying the last drag step.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every public UI field below must be assigned in the scene, and both row prefabs need an
/// AchievementController component. The static members (labels, tests, counters and the
/// notification logic) need no instance, so other code can call them while this menu is inactive.
/// </summary>
public class AchievementsMenu : MonoBehaviour
{
    /// <summary>
    /// Thresholds for the Corner achievements, laid out as 22 rows of six ascending values, one row
    /// per CornerSum counter. The entry for CornerGxT sits at index G * 6 + T: Corner3x2 reads
    /// index 3 * 6 + 2 = 20, which holds 81. GetString, IsCompleted and the progress strings in
    /// OnEnable all index this same array, so changing a value changes the label, the test and the
    /// progress text together. Only the array reference is readonly; its elements can still be
    /// assigned.
    /// </summary>
    public static readonly int[] g_corners =
    {
         2,  5,  7,  9, 11, 14,
         4,  8, 12, 16, 20, 24,
        13, 27, 40, 53, 66, 80,
        27, 54, 81,108,135,162,
        37, 74,111,148,185,222,
        58,116,174,232,290,348,
        99,198,297,396,495,594,
       101,202,302,403,504,605,
       128,255,383,510,638,765,
       141,281,422,562,703,843,
       134,267,401,534,668,801,
       141,282,422,563,704,845,
       147,294,440,587,734,881,
       124,249,373,497,621,746,
       103,205,308,410,513,615,
        90,181,271,361,451,542,
        67,134,201,268,335,402,
        44, 87,131,174,218,261,
        25, 50, 74, 99,124,149,
        11, 23, 34, 45, 56, 68,
         4,  9, 13, 17, 21, 26,
         2,  4,  6,  8, 10, 12
    };

    /// <summary>
    /// Receives the result of CheckAndUpdateNotification every frame, so any text another script
    /// sets here is overwritten on the next Update.
    /// </summary>
    public Text Title;
    /// <summary>
    /// Set once in Start to the localized close icon text.
    /// </summary>
    public Text Back;
    /// <summary>
    /// Shows the completed-of-total summary that OnEnable writes after all rows are added; it is
    /// not refreshed while the menu stays enabled.
    /// </summary>
    public Text Current;
    /// <summary>
    /// Parent of the achievement rows. ResetContent destroys every child of it, so anything else
    /// placed under it is destroyed as well.
    /// </summary>
    public GameObject ContentPanel;
    /// <summary>
    /// Row template for achievements not yet met. Add reads an AchievementController from the new
    /// instance and uses it at once, so a prefab without that component makes Add throw a
    /// NullReferenceException.
    /// </summary>
    public GameObject Prefab0;
    /// <summary>
    /// Row template for achievements already met; it needs the same AchievementController component
    /// as Prefab0.
    /// </summary>
    public GameObject Prefab1;
    /// <summary>
    /// Its verticalScrollbar is read and written by ResetContent, OnEnable, both mouse handlers and
    /// Update, so a vertical scrollbar must be assigned.
    /// </summary>
    public ScrollRect scrollRect;
	public GameObject next;

    /// <summary>
    /// Localizes the close button label once per component lifetime; unlike the rows, it is not
    /// rebuilt on each OnEnable.
    /// </summary>
    private void Start ()
    {
        Back.text = Localization.Instance ().GetText (Localization.TextID.CloseIcon);
    }

    /// <summary>
    /// Empties the row list and puts the scroll state at rest, with the scrollbar value at 1.
    /// </summary>
    private void ResetContent ()
    {
        // Unity's Destroy takes effect at the end of the frame, so the children are not detached
        // during this loop. The old rows are still present while OnEnable attaches the new ones in
        // the same frame.
        foreach (Transform child in ContentPanel.transform)
            Destroy (child.gameObject);
        // Clearing the inertia step stops a fling left over from the last time the list was shown
        // from moving the fresh list.
        deltaY = 0f;
        lastY = scrollRect.verticalScrollbar.value = 1f;
    }

    /// <summary>
    /// Builds the display label of an achievement: a localized icon text and, for tiered ids, a
    /// suffix repeating the threshold that IsCompleted tests. It is static and builds the string
    /// anew on each call, querying Localization each time, so the text follows the current
    /// language. An id without a case yields an empty string; until a case is added here, that is
    /// what a new StringId gets.
    /// </summary>
    public static string GetString (StringId id)
    {
        switch (id)
        {
            // Single-step achievements get the icon text alone, with no suffix.
            case StringId.TutorialCompleted     : return Localization.Instance().GetText(Localization.TextID.TutorialsIcon);
            case StringId.HelpViewed            : return Localization.Instance().GetText(Localization.TextID.HelpIcon);
            case StringId.WorldNewsCompleted    : return Localization.Instance().GetText(Localization.TextID.WorldIcon);
            case StringId.LocalNewsCompleted    : return Localization.Instance().GetText(Localization.TextID.LocalIcon);
            case StringId.BusinessNewsCompleted : return Localization.Instance().GetText(Localization.TextID.BusinessIcon);
            case StringId.TechnologyNewsCompleted: return Localization.Instance().GetText(Localization.TextID.TechnologyIcon);
            case StringId.EntertainmentNewsCompleted: return Localization.Instance().GetText(Localization.TextID.EntertainmentIcon);
            case StringId.SportsNewsCompleted   : return Localization.Instance().GetText(Localization.TextID.SportsIcon);
            case StringId.ScienceNewsCompleted  : return Localization.Instance().GetText(Localization.TextID.ScienceIcon);
            case StringId.HealthNewsCompleted   : return Localization.Instance().GetText(Localization.TextID.HealthIcon);
            
            // The number after x equals the NbrDailyCompleted threshold in IsCompleted; DailyX7
            // reads as the icon followed by " x 7".
            case StringId.DailyX1               : return Localization.Instance().GetText(Localization.TextID.DailyIcon) + " x 1";
            case StringId.DailyX7               : return Localization.Instance().GetText(Localization.TextID.DailyIcon) + " x 7";
            case StringId.DailyX14              : return Localization.Instance().GetText(Localization.TextID.DailyIcon) + " x 14";
            case StringId.DailyX21              : return Localization.Instance().GetText(Localization.TextID.DailyIcon) + " x 21";
            
            // Quick suffixes repeat the highScore thresholds used in IsCompleted, from 50 up to
            // 2000.
            case StringId.Quick50               : return Localization.Instance().GetText(Localization.TextID.QuickIcon) + " x 50";
            case StringId.Quick125              : return Localization.Instance().GetText(Localization.TextID.QuickIcon) + " x 125";
            case StringId.Quick250              : return Localization.Instance().GetText(Localization.TextID.QuickIcon) + " x 250";
            case StringId.Quick500              : return Localization.Instance().GetText(Localization.TextID.QuickIcon) + " x 500";
            case StringId.Quick750              : return Localization.Instance().GetText(Localization.TextID.QuickIcon) + " x 750";
            case StringId.Quick1000             : return Localization.Instance().GetText(Localization.TextID.QuickIcon) + " x 1000";
            case StringId.Quick1500             : return Localization.Instance().GetText(Localization.TextID.QuickIcon) + " x 1500";
            case StringId.Quick2000             : return Localization.Instance().GetText(Localization.TextID.QuickIcon) + " x 2000";
            
            // Hints thresholds double at each tier, 2 through 256, matching AccumulatedHints in
            // IsCompleted.
            case StringId.Hints2                : return Localization.Instance().GetText(Localization.TextID.HintIcon) + " x 2";
            case StringId.Hints4                : return Localization.Instance().GetText(Localization.TextID.HintIcon) + " x 4";
            case StringId.Hints8                : return Localization.Instance().GetText(Localization.TextID.HintIcon) + " x 8";
            case StringId.Hints16               : return Localization.Instance().GetText(Localization.TextID.HintIcon) + " x 16";
            case StringId.Hints32               : return Localization.Instance().GetText(Localization.TextID.HintIcon) + " x 32";
            case StringId.Hints64               : return Localization.Instance().GetText(Localization.TextID.HintIcon) + " x 64";
            case StringId.Hints128              : return Localization.Instance().GetText(Localization.TextID.HintIcon) + " x 128";
            case StringId.Hints256              : return Localization.Instance().GetText(Localization.TextID.HintIcon) + " x 256";

            // Timer tiers run downward from 50 to 20, because IsCompleted passes when timerLevel
            // is at or below the number. Here the number is shown in parentheses rather than after
            // x.
            case StringId.Timer50               : return Localization.Instance().GetText(Localization.TextID.TimerIcon) + " (50)";
            case StringId.Timer40               : return Localization.Instance().GetText(Localization.TextID.TimerIcon) + " (40)";
            case StringId.Timer30               : return Localization.Instance().GetText(Localization.TextID.TimerIcon) + " (30)";
            case StringId.Timer20               : return Localization.Instance().GetText(Localization.TextID.TimerIcon) + " (20)";

            // The percentages are of 500 levels: IsCompleted requires 125, 250, 375 and 500 for
            // the 25, 50, 75 and 100 percent labels. The same holds for the Hard and Hardcore
            // groups below.
            case StringId.Easy25                : return Localization.Instance().GetText(Localization.TextID.EasyIcon) + " (25%)";
            case StringId.Easy50                : return Localization.Instance().GetText(Localization.TextID.EasyIcon) + " (50%)";
            case StringId.Easy75                : return Localization.Instance().GetText(Localization.TextID.EasyIcon) + " (75%)";
            case StringId.Easy100               : return Localization.Instance().GetText(Localization.TextID.EasyIcon) + " (100%)";

            case StringId.Hard25                : return Localization.Instance().GetText(Localization.TextID.TopHardIcon) + " (25%)";
            case StringId.Hard50                : return Localization.Instance().GetText(Localization.TextID.TopHardIcon) + " (50%)";
            case StringId.Hard75                : return Localization.Instance().GetText(Localization.TextID.TopHardIcon) + " (75%)";
            case StringId.Hard100               : return Localization.Instance().GetText(Localization.TextID.TopHardIcon) + " (100%)";

            case StringId.Hardcore25            : return Localization.Instance().GetText(Localization.TextID.HardNoDeltaIcon) + " (25%)";
            case StringId.Hardcore50            : return Localization.Instance().GetText(Localization.TextID.HardNoDeltaIcon) + " (50%)";
            case StringId.Hardcore75            : return Localization.Instance().GetText(Localization.TextID.HardNoDeltaIcon) + " (75%)";
            case StringId.Hardcore100           : return Localization.Instance().GetText(Localization.TextID.HardNoDeltaIcon) + " (100%)";

            // Labels read as minutes:seconds of total play time. TimePlayed0 shows 15:00, and
            // IsCompleted requires 900 seconds, which is 15 * 60. TimePlayed9 shows 1000:00
            // against 60000 seconds.
            case StringId.TimePlayed0           : return Localization.Instance().GetText(Localization.TextID.HourGlass) + " x 15:00";
            case StringId.TimePlayed1           : return Localization.Instance().GetText(Localization.TextID.HourGlass) + " x 30:00";
            case StringId.TimePlayed2           : return Localization.Instance().GetText(Localization.TextID.HourGlass) + " x 60:00";
            case StringId.TimePlayed3           : return Localization.Instance().GetText(Localization.TextID.HourGlass) + " x 90:00";
            case StringId.TimePlayed4           : return Localization.Instance().GetText(Localization.TextID.HourGlass) + " x 120:00";
            case StringId.TimePlayed5           : return Localization.Instance().GetText(Localization.TextID.HourGlass) + " x 180:00";
            case StringId.TimePlayed6           : return Localization.Instance().GetText(Localization.TextID.HourGlass) + " x 240:00";
            case StringId.TimePlayed7           : return Localization.Instance().GetText(Localization.TextID.HourGlass) + " x 300:00";
            case StringId.TimePlayed8           : return Localization.Instance().GetText(Localization.TextID.HourGlass) + " x 500:00";
            case StringId.TimePlayed9           : return Localization.Instance().GetText(Localization.TextID.HourGlass) + " x 1000:00";

            // The counts after x repeat the NbrDelta0Completed thresholds, from 10 up to 2000.
            case StringId.LevelCompleted0       : return Localization.Instance().GetText(Localization.TextID.CheckIcon) + " x 10";
            case StringId.LevelCompleted1       : return Localization.Instance().GetText(Localization.TextID.CheckIcon) + " x 25";
            case StringId.LevelCompleted2       : return Localization.Instance().GetText(Localization.TextID.CheckIcon) + " x 50";
            case StringId.LevelCompleted3       : return Localization.Instance().GetText(Localization.TextID.CheckIcon) + " x 100";
            case StringId.LevelCompleted4       : return Localization.Instance().GetText(Localization.TextID.CheckIcon) + " x 250";
            case StringId.LevelCompleted5       : return Localization.Instance().GetText(Localization.TextID.CheckIcon) + " x 500";
            case StringId.LevelCompleted6       : return Localization.Instance().GetText(Localization.TextID.CheckIcon) + " x 1000";
            case StringId.LevelCompleted7       : return Localization.Instance().GetText(Localization.TextID.CheckIcon) + " x 2000";

            // Message tiers double from 1 to 8, matching NbrMessageCompleted in IsCompleted.
            case StringId.WriteMessageX1        : return Localization.Instance().GetText(Localization.TextID.MessagesIcon) + " x 1";
            case StringId.WriteMessageX2        : return Localization.Instance().GetText(Localization.TextID.MessagesIcon) + " x 2";
            case StringId.WriteMessageX4        : return Localization.Instance().GetText(Localization.TextID.MessagesIcon) + " x 4";
            case StringId.WriteMessageX8        : return Localization.Instance().GetText(Localization.TextID.MessagesIcon) + " x 8";

            // A Corner label is the group number, the check icon wrapped in literal braces, and
            // the threshold from g_corners. Corner3x2 becomes "3 {" + icon + "} x 81", since index
            // 20 holds 81. The braces are concatenated as plain characters, not used as a format
            // string here.
            case StringId.Corner0x0             : return "0 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[ 0];
            case StringId.Corner0x1             : return "0 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[ 1];
            case StringId.Corner0x2             : return "0 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[ 2];
            case StringId.Corner0x3             : return "0 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[ 3];
            case StringId.Corner0x4             : return "0 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[ 4];
            case StringId.Corner0x5             : return "0 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[ 5];

            case StringId.Corner1x0             : return "1 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[ 6];
            case StringId.Corner1x1             : return "1 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[ 7];
            case StringId.Corner1x2             : return "1 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[ 8];
            case StringId.Corner1x3             : return "1 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[ 9];
            case StringId.Corner1x4             : return "1 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[10];
            case StringId.Corner1x5             : return "1 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[11];

            case StringId.Corner2x0             : return "2 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[12];
            case StringId.Corner2x1             : return "2 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[13];
            case StringId.Corner2x2             : return "2 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[14];
            case StringId.Corner2x3             : return "2 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[15];
            case StringId.Corner2x4             : return "2 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[16];
            case StringId.Corner2x5             : return "2 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[17];

            case StringId.Corner3x0             : return "3 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[18];
            case StringId.Corner3x1             : return "3 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[19];
            case StringId.Corner3x2             : return "3 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[20];
            case StringId.Corner3x3             : return "3 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[21];
            case StringId.Corner3x4             : return "3 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[22];
            case StringId.Corner3x5             : return "3 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[23];

            case StringId.Corner4x0             : return "4 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[24];
            case StringId.Corner4x1             : return "4 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[25];
            case StringId.Corner4x2             : return "4 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[26];
            case StringId.Corner4x3             : return "4 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[27];
            case StringId.Corner4x4             : return "4 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[28];
            case StringId.Corner4x5             : return "4 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[29];

            case StringId.Corner5x0             : return "5 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[30];
            case StringId.Corner5x1             : return "5 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[31];
            case StringId.Corner5x2             : return "5 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[32];
            case StringId.Corner5x3             : return "5 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[33];
            case StringId.Corner5x4             : return "5 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[34];
            case StringId.Corner5x5             : return "5 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[35];

            case StringId.Corner6x0             : return "6 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[36];
            case StringId.Corner6x1             : return "6 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[37];
            case StringId.Corner6x2             : return "6 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[38];
            case StringId.Corner6x3             : return "6 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[39];
            case StringId.Corner6x4             : return "6 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[40];
            case StringId.Corner6x5             : return "6 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[41];

            case StringId.Corner7x0             : return "7 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[42];
            case StringId.Corner7x1             : return "7 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[43];
            case StringId.Corner7x2             : return "7 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[44];
            case StringId.Corner7x3             : return "7 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[45];
            case StringId.Corner7x4             : return "7 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[46];
            case StringId.Corner7x5             : return "7 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[47];

            case StringId.Corner8x0             : return "8 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[48];
            case StringId.Corner8x1             : return "8 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[49];
            case StringId.Corner8x2             : return "8 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[50];
            case StringId.Corner8x3             : return "8 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[51];
            case StringId.Corner8x4             : return "8 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[52];
            case StringId.Corner8x5             : return "8 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[53];

            case StringId.Corner9x0             : return "9 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[54];
            case StringId.Corner9x1             : return "9 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[55];
            case StringId.Corner9x2             : return "9 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[56];
            case StringId.Corner9x3             : return "9 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[57];
            case StringId.Corner9x4             : return "9 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[58];
            case StringId.Corner9x5             : return "9 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[59];

            // From group 10 onward the prefix has two digits, but the index rule is unchanged:
            // Corner10x0 reads index 10 * 6 = 60, which holds 134.
            case StringId.Corner10x0            : return "10 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[60];
            case StringId.Corner10x1            : return "10 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[61];
            case StringId.Corner10x2            : return "10 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[62];
            case StringId.Corner10x3            : return "10 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[63];
            case StringId.Corner10x4            : return "10 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[64];
            case StringId.Corner10x5            : return "10 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[65];

            case StringId.Corner11x0            : return "11 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[66];
            case StringId.Corner11x1            : return "11 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[67];
            case StringId.Corner11x2            : return "11 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[68];
            case StringId.Corner11x3            : return "11 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[69];
            case StringId.Corner11x4            : return "11 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[70];
            case StringId.Corner11x5            : return "11 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[71];

            case StringId.Corner12x0            : return "12 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[72];
            case StringId.Corner12x1            : return "12 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[73];
            case StringId.Corner12x2            : return "12 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[74];
            case StringId.Corner12x3            : return "12 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[75];
            case StringId.Corner12x4            : return "12 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[76];
            case StringId.Corner12x5            : return "12 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[77];

            case StringId.Corner13x0            : return "13 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[78];
            case StringId.Corner13x1            : return "13 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[79];
            case StringId.Corner13x2            : return "13 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[80];
            case StringId.Corner13x3            : return "13 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[81];
            case StringId.Corner13x4            : return "13 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[82];
            case StringId.Corner13x5            : return "13 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[83];

            case StringId.Corner14x0            : return "14 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[84];
            case StringId.Corner14x1            : return "14 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[85];
            case StringId.Corner14x2            : return "14 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[86];
            case StringId.Corner14x3            : return "14 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[87];
            case StringId.Corner14x4            : return "14 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[88];
            case StringId.Corner14x5            : return "14 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[89];

            case StringId.Corner15x0            : return "15 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[90];
            case StringId.Corner15x1            : return "15 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[91];
            case StringId.Corner15x2            : return "15 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[92];
            case StringId.Corner15x3            : return "15 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[93];
            case StringId.Corner15x4            : return "15 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[94];
            case StringId.Corner15x5            : return "15 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[95];

            case StringId.Corner16x0            : return "16 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[96];
            case StringId.Corner16x1            : return "16 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[97];
            case StringId.Corner16x2            : return "16 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[98];
            case StringId.Corner16x3            : return "16 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[99];
            case StringId.Corner16x4            : return "16 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[100];
            case StringId.Corner16x5            : return "16 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[101];

            case StringId.Corner17x0            : return "17 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[102];
            case StringId.Corner17x1            : return "17 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[103];
            case StringId.Corner17x2            : return "17 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[104];
            case StringId.Corner17x3            : return "17 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[105];
            case StringId.Corner17x4            : return "17 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[106];
            case StringId.Corner17x5            : return "17 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[107];

            case StringId.Corner18x0            : return "18 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[108];
            case StringId.Corner18x1            : return "18 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[109];
            case StringId.Corner18x2            : return "18 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[110];
            case StringId.Corner18x3            : return "18 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[111];
            case StringId.Corner18x4            : return "18 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[112];
            case StringId.Corner18x5            : return "18 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[113];

            case StringId.Corner19x0            : return "19 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[114];
            case StringId.Corner19x1            : return "19 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[115];
            case StringId.Corner19x2            : return "19 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[116];
            case StringId.Corner19x3            : return "19 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[117];
            case StringId.Corner19x4            : return "19 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[118];
            case StringId.Corner19x5            : return "19 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[119];

            case StringId.Corner20x0            : return "20 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[120];
            case StringId.Corner20x1            : return "20 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[121];
            case StringId.Corner20x2            : return "20 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[122];
            case StringId.Corner20x3            : return "20 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[123];
            case StringId.Corner20x4            : return "20 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[124];
            case StringId.Corner20x5            : return "20 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[125];

            // The last group ends at index 131, the final entry of the 132-value table; another
            // group would first need six more values in g_corners.
            case StringId.Corner21x0            : return "21 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[126];
            case StringId.Corner21x1            : return "21 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[127];
            case StringId.Corner21x2            : return "21 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[128];
            case StringId.Corner21x3            : return "21 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[129];
            case StringId.Corner21x4            : return "21 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[130];
            case StringId.Corner21x5            : return "21 {" + Localization.Instance().GetText(Localization.TextID.CheckIcon) + "} x " + g_corners[131];
        }

        // Reached only for ids without a case, which among the declared values is just COUNT.
        return "";
    }

    /// <summary>
    /// Decides whether one achievement is met by reading Main.Persistent.Data or Main's level
    /// counters at the moment of the call. Nothing is cached, so the answer always follows the
    /// current data. Within a group every tier compares one counter against its own threshold, so a
    /// counter that passes a tier also passes every lower tier of that group.
    /// CheckAndUpdateNotification calls this for one id per frame and GetCompletedAchievements for
    /// all ids, so its cost is paid often.
    /// </summary>
    public static bool IsCompleted (StringId id)
    {
        switch (id)
        {
            // The first ten ids are plain flags in the saved data; HelpViewed is answered by the
            // creditViewed flag.
            case StringId.TutorialCompleted     : return Main.Persistent.Data.tutorialDone;
            case StringId.HelpViewed            : return Main.Persistent.Data.creditViewed;
            case StringId.WorldNewsCompleted    : return Main.Persistent.Data.worldNewsCompleted;
            case StringId.LocalNewsCompleted    : return Main.Persistent.Data.localNewsCompleted;
            case StringId.BusinessNewsCompleted : return Main.Persistent.Data.businessNewsCompleted;
            case StringId.TechnologyNewsCompleted: return Main.Persistent.Data.technologyNewsCompleted;
            case StringId.EntertainmentNewsCompleted: return Main.Persistent.Data.entertainmentNewsCompleted;
            case StringId.SportsNewsCompleted   : return Main.Persistent.Data.sportsNewsCompleted;
            case StringId.ScienceNewsCompleted  : return Main.Persistent.Data.scienceNewsCompleted;
            case StringId.HealthNewsCompleted   : return Main.Persistent.Data.healthNewsCompleted;
            
            // Counter tiers use >=, so reaching the threshold exactly counts: NbrDailyCompleted of
            // 7 meets DailyX1 and DailyX7 but not DailyX14.
            case StringId.DailyX1               : return Main.Persistent.Data.NbrDailyCompleted >= 1;
            case StringId.DailyX7               : return Main.Persistent.Data.NbrDailyCompleted >= 7;
            case StringId.DailyX14              : return Main.Persistent.Data.NbrDailyCompleted >= 14;
            case StringId.DailyX21              : return Main.Persistent.Data.NbrDailyCompleted >= 21;
            
            case StringId.Quick50               : return Main.Persistent.Data.highScore >= 50;
            case StringId.Quick125              : return Main.Persistent.Data.highScore >= 125;
            case StringId.Quick250              : return Main.Persistent.Data.highScore >= 250;
            case StringId.Quick500              : return Main.Persistent.Data.highScore >= 500;
            case StringId.Quick750              : return Main.Persistent.Data.highScore >= 750;
            case StringId.Quick1000             : return Main.Persistent.Data.highScore >= 1000;
            case StringId.Quick1500             : return Main.Persistent.Data.highScore >= 1500;
            case StringId.Quick2000             : return Main.Persistent.Data.highScore >= 2000;
            
            case StringId.Hints2                : return Main.Persistent.Data.AccumulatedHints >= 2;
            case StringId.Hints4                : return Main.Persistent.Data.AccumulatedHints >= 4;
            case StringId.Hints8                : return Main.Persistent.Data.AccumulatedHints >= 8;
            case StringId.Hints16               : return Main.Persistent.Data.AccumulatedHints >= 16;
            case StringId.Hints32               : return Main.Persistent.Data.AccumulatedHints >= 32;
            case StringId.Hints64               : return Main.Persistent.Data.AccumulatedHints >= 64;
            case StringId.Hints128              : return Main.Persistent.Data.AccumulatedHints >= 128;
            case StringId.Hints256              : return Main.Persistent.Data.AccumulatedHints >= 256;

            // Timer tiers are the only ones tested with <=, so a smaller timerLevel meets more of
            // them: timerLevel 35 meets Timer50 and Timer40 but not Timer30 or Timer20.
            case StringId.Timer50               : return Main.Persistent.Data.timerLevel <= 50;
            case StringId.Timer40               : return Main.Persistent.Data.timerLevel <= 40;
            case StringId.Timer30               : return Main.Persistent.Data.timerLevel <= 30;
            case StringId.Timer20               : return Main.Persistent.Data.timerLevel <= 20;

            // Each case calls Main.GetHeartLevelsCount anew rather than using a stored value.
            // OnEnable instead calls it once and reuses the result for the progress text.
            case StringId.Easy25                : return Main.GetHeartLevelsCount () >= 125;
            case StringId.Easy50                : return Main.GetHeartLevelsCount () >= 250;
            case StringId.Easy75                : return Main.GetHeartLevelsCount () >= 375;
            case StringId.Easy100               : return Main.GetHeartLevelsCount () >= 500;

            case StringId.Hard25                : return Main.GetHardLevelsCount () >= 125;
            case StringId.Hard50                : return Main.GetHardLevelsCount () >= 250;
            case StringId.Hard75                : return Main.GetHardLevelsCount () >= 375;
            case StringId.Hard100               : return Main.GetHardLevelsCount () >= 500;

            case StringId.Hardcore25            : return Main.GetHardcoreLevelsCount() >= 125;
            case StringId.Hardcore50            : return Main.GetHardcoreLevelsCount() >= 250;
            case StringId.Hardcore75            : return Main.GetHardcoreLevelsCount() >= 375;
            case StringId.Hardcore100           : return Main.GetHardcoreLevelsCount() >= 500;
            
            // Thresholds are in seconds: 900 is 15 minutes, 3600 is one hour and 60000 is 1000
            // minutes. This test compares the stored value as it is, while OnEnable's progress
            // text uses it converted to int.
            case StringId.TimePlayed0           : return Main.Persistent.Data.TotalTimePlayedInSeconds >=    900;
            case StringId.TimePlayed1           : return Main.Persistent.Data.TotalTimePlayedInSeconds >=   1800;
            case StringId.TimePlayed2           : return Main.Persistent.Data.TotalTimePlayedInSeconds >=   3600;
            case StringId.TimePlayed3           : return Main.Persistent.Data.TotalTimePlayedInSeconds >=   5400;
            case StringId.TimePlayed4           : return Main.Persistent.Data.TotalTimePlayedInSeconds >=   7200;
            case StringId.TimePlayed5           : return Main.Persistent.Data.TotalTimePlayedInSeconds >=  10800;
            case StringId.TimePlayed6           : return Main.Persistent.Data.TotalTimePlayedInSeconds >=  14400;
            case StringId.TimePlayed7           : return Main.Persistent.Data.TotalTimePlayedInSeconds >=  18000;
            case StringId.TimePlayed8           : return Main.Persistent.Data.TotalTimePlayedInSeconds >=  30000;
            case StringId.TimePlayed9           : return Main.Persistent.Data.TotalTimePlayedInSeconds >=  60000;

            // This group counts NbrDelta0Completed, not the level-count methods used by the Easy,
            // Hard and Hardcore groups.
            case StringId.LevelCompleted0       : return Main.Persistent.Data.NbrDelta0Completed >=   10;
            case StringId.LevelCompleted1       : return Main.Persistent.Data.NbrDelta0Completed >=   25;
            case StringId.LevelCompleted2       : return Main.Persistent.Data.NbrDelta0Completed >=   50;
            case StringId.LevelCompleted3       : return Main.Persistent.Data.NbrDelta0Completed >=  100;
            case StringId.LevelCompleted4       : return Main.Persistent.Data.NbrDelta0Completed >=  250;
            case StringId.LevelCompleted5       : return Main.Persistent.Data.NbrDelta0Completed >=  500;
            case StringId.LevelCompleted6       : return Main.Persistent.Data.NbrDelta0Completed >= 1000;
            case StringId.LevelCompleted7       : return Main.Persistent.Data.NbrDelta0Completed >= 2000;

            case StringId.WriteMessageX1        : return Main.Persistent.Data.NbrMessageCompleted >= 1;
            case StringId.WriteMessageX2        : return Main.Persistent.Data.NbrMessageCompleted >= 2;
            case StringId.WriteMessageX4        : return Main.Persistent.Data.NbrMessageCompleted >= 4;
            case StringId.WriteMessageX8        : return Main.Persistent.Data.NbrMessageCompleted >= 8;

            // Corner tests compare each CornerSum field against its row of g_corners, using the
            // same G * 6 + T index as GetString. For example, Corner0x3 needs CornerSum0 of at
            // least 9.
            case StringId.Corner0x0             : return Main.Persistent.Data.CornerSum0  >= g_corners[ 0];
            case StringId.Corner0x1             : return Main.Persistent.Data.CornerSum0  >= g_corners[ 1];
            case StringId.Corner0x2             : return Main.Persistent.Data.CornerSum0  >= g_corners[ 2];
            case StringId.Corner0x3             : return Main.Persistent.Data.CornerSum0  >= g_corners[ 3];
            case StringId.Corner0x4             : return Main.Persistent.Data.CornerSum0  >= g_corners[ 4];
            case StringId.Corner0x5             : return Main.Persistent.Data.CornerSum0  >= g_corners[ 5];

            case StringId.Corner1x0             : return Main.Persistent.Data.CornerSum1  >= g_corners[ 6];
            case StringId.Corner1x1             : return Main.Persistent.Data.CornerSum1  >= g_corners[ 7];
            case StringId.Corner1x2             : return Main.Persistent.Data.CornerSum1  >= g_corners[ 8];
            case StringId.Corner1x3             : return Main.Persistent.Data.CornerSum1  >= g_corners[ 9];
            case StringId.Corner1x4             : return Main.Persistent.Data.CornerSum1  >= g_corners[10];
            case StringId.Corner1x5             : return Main.Persistent.Data.CornerSum1  >= g_corners[11];

            case StringId.Corner2x0             : return Main.Persistent.Data.CornerSum2  >= g_corners[12];
            case StringId.Corner2x1             : return Main.Persistent.Data.CornerSum2  >= g_corners[13];
            case StringId.Corner2x2             : return Main.Persistent.Data.CornerSum2  >= g_corners[14];
            case StringId.Corner2x3             : return Main.Persistent.Data.CornerSum2  >= g_corners[15];
            case StringId.Corner2x4             : return Main.Persistent.Data.CornerSum2  >= g_corners[16];
            case StringId.Corner2x5             : return Main.Persistent.Data.CornerSum2  >= g_corners[17];

            case StringId.Corner3x0             : return Main.Persistent.Data.CornerSum3  >= g_corners[18];
            case StringId.Corner3x1             : return Main.Persistent.Data.CornerSum3  >= g_corners[19];
            case StringId.Corner3x2             : return Main.Persistent.Data.CornerSum3  >= g_corners[20];
            case StringId.Corner3x3             : return Main.Persistent.Data.CornerSum3  >= g_corners[21];
            case StringId.Corner3x4             : return Main.Persistent.Data.CornerSum3  >= g_corners[22];
            case StringId.Corner3x5             : return Main.Persistent.Data.CornerSum3  >= g_corners[23];

            case StringId.Corner4x0             : return Main.Persistent.Data.CornerSum4  >= g_corners[24];
            case StringId.Corner4x1             : return Main.Persistent.Data.CornerSum4  >= g_corners[25];
            case StringId.Corner4x2             : return Main.Persistent.Data.CornerSum4  >= g_corners[26];
            case StringId.Corner4x3             : return Main.Persistent.Data.CornerSum4  >= g_corners[27];
            case StringId.Corner4x4             : return Main.Persistent.Data.CornerSum4  >= g_corners[28];
            case StringId.Corner4x5             : return Main.Persistent.Data.CornerSum4  >= g_corners[29];

            case StringId.Corner5x0             : return Main.Persistent.Data.CornerSum5  >= g_corners[30];
            case StringId.Corner5x1             : return Main.Persistent.Data.CornerSum5  >= g_corners[31];
            case StringId.Corner5x2             : return Main.Persistent.Data.CornerSum5  >= g_corners[32];
            case StringId.Corner5x3             : return Main.Persistent.Data.CornerSum5  >= g_corners[33];
            case StringId.Corner5x4             : return Main.Persistent.Data.CornerSum5  >= g_corners[34];
            case StringId.Corner5x5             : return Main.Persistent.Data.CornerSum5  >= g_corners[35];

            case StringId.Corner6x0             : return Main.Persistent.Data.CornerSum6  >= g_corners[36];
            case StringId.Corner6x1             : return Main.Persistent.Data.CornerSum6  >= g_corners[37];
            case StringId.Corner6x2             : return Main.Persistent.Data.CornerSum6  >= g_corners[38];
            case StringId.Corner6x3             : return Main.Persistent.Data.CornerSum6  >= g_corners[39];
            case StringId.Corner6x4             : return Main.Persistent.Data.CornerSum6  >= g_corners[40];
            case StringId.Corner6x5             : return Main.Persistent.Data.CornerSum6  >= g_corners[41];

            case StringId.Corner7x0             : return Main.Persistent.Data.CornerSum7  >= g_corners[42];
            case StringId.Corner7x1             : return Main.Persistent.Data.CornerSum7  >= g_corners[43];
            case StringId.Corner7x2             : return Main.Persistent.Data.CornerSum7  >= g_corners[44];
            case StringId.Corner7x3             : return Main.Persistent.Data.CornerSum7  >= g_corners[45];
            case StringId.Corner7x4             : return Main.Persistent.Data.CornerSum7  >= g_corners[46];
            case StringId.Corner7x5             : return Main.Persistent.Data.CornerSum7  >= g_corners[47];

            case StringId.Corner8x0             : return Main.Persistent.Data.CornerSum8  >= g_corners[48];
            case StringId.Corner8x1             : return Main.Persistent.Data.CornerSum8  >= g_corners[49];
            case StringId.Corner8x2             : return Main.Persistent.Data.CornerSum8  >= g_corners[50];
            case StringId.Corner8x3             : return Main.Persistent.Data.CornerSum8  >= g_corners[51];
            case StringId.Corner8x4             : return Main.Persistent.Data.CornerSum8  >= g_corners[52];
            case StringId.Corner8x5             : return Main.Persistent.Data.CornerSum8  >= g_corners[53];

            case StringId.Corner9x0             : return Main.Persistent.Data.CornerSum9  >= g_corners[54];
            case StringId.Corner9x1             : return Main.Persistent.Data.CornerSum9  >= g_corners[55];
            case StringId.Corner9x2             : return Main.Persistent.Data.CornerSum9  >= g_corners[56];
            case StringId.Corner9x3             : return Main.Persistent.Data.CornerSum9  >= g_corners[57];
            case StringId.Corner9x4             : return Main.Persistent.Data.CornerSum9  >= g_corners[58];
            case StringId.Corner9x5             : return Main.Persistent.Data.CornerSum9  >= g_corners[59];

            case StringId.Corner10x0            : return Main.Persistent.Data.CornerSum10 >= g_corners[60];
            case StringId.Corner10x1            : return Main.Persistent.Data.CornerSum10 >= g_corners[61];
            case StringId.Corner10x2            : return Main.Persistent.Data.CornerSum10 >= g_corners[62];
            case StringId.Corner10x3            : return Main.Persistent.Data.CornerSum10 >= g_corners[63];
            case StringId.Corner10x4            : return Main.Persistent.Data.CornerSum10 >= g_corners[64];
            case StringId.Corner10x5            : return Main.Persistent.Data.CornerSum10 >= g_corners[65];

            case StringId.Corner11x0            : return Main.Persistent.Data.CornerSum11 >= g_corners[66];
            case StringId.Corner11x1            : return Main.Persistent.Data.CornerSum11 >= g_corners[67];
            case StringId.Corner11x2            : return Main.Persistent.Data.CornerSum11 >= g_corners[68];
            case StringId.Corner11x3            : return Main.Persistent.Data.CornerSum11 >= g_corners[69];
            case StringId.Corner11x4            : return Main.Persistent.Data.CornerSum11 >= g_corners[70];
            case StringId.Corner11x5            : return Main.Persistent.Data.CornerSum11 >= g_corners[71];

            case StringId.Corner12x0            : return Main.Persistent.Data.CornerSum12 >= g_corners[72];
            case StringId.Corner12x1            : return Main.Persistent.Data.CornerSum12 >= g_corners[73];
            case StringId.Corner12x2            : return Main.Persistent.Data.CornerSum12 >= g_corners[74];
            case StringId.Corner12x3            : return Main.Persistent.Data.CornerSum12 >= g_corners[75];
            case StringId.Corner12x4            : return Main.Persistent.Data.CornerSum12 >= g_corners[76];
            case StringId.Corner12x5            : return Main.Persistent.Data.CornerSum12 >= g_corners[77];

            case StringId.Corner13x0            : return Main.Persistent.Data.CornerSum13 >= g_corners[78];
            case StringId.Corner13x1            : return Main.Persistent.Data.CornerSum13 >= g_corners[79];
            case StringId.Corner13x2            : return Main.Persistent.Data.CornerSum13 >= g_corners[80];
            case StringId.Corner13x3            : return Main.Persistent.Data.CornerSum13 >= g_corners[81];
            case StringId.Corner13x4            : return Main.Persistent.Data.CornerSum13 >= g_corners[82];
            case StringId.Corner13x5            : return Main.Persistent.Data.CornerSum13 >= g_corners[83];

            case StringId.Corner14x0            : return Main.Persistent.Data.CornerSum14 >= g_corners[84];
            case StringId.Corner14x1            : return Main.Persistent.Data.CornerSum14 >= g_corners[85];
            case StringId.Corner14x2            : return Main.Persistent.Data.CornerSum14 >= g_corners[86];
            case StringId.Corner14x3            : return Main.Persistent.Data.CornerSum14 >= g_corners[87];
            case StringId.Corner14x4            : return Main.Persistent.Data.CornerSum14 >= g_corners[88];
            case StringId.Corner14x5            : return Main.Persistent.Data.CornerSum14 >= g_corners[89];

            case StringId.Corner15x0            : return Main.Persistent.Data.CornerSum15 >= g_corners[90];
            case StringId.Corner15x1            : return Main.Persistent.Data.CornerSum15 >= g_corners[91];
            case StringId.Corner15x2            : return Main.Persistent.Data.CornerSum15 >= g_corners[92];
            case StringId.Corner15x3            : return Main.Persistent.Data.CornerSum15 >= g_corners[93];
            case StringId.Corner15x4            : return Main.Persistent.Data.CornerSum15 >= g_corners[94];
            case StringId.Corner15x5            : return Main.Persistent.Data.CornerSum15 >= g_corners[95];

            case StringId.Corner16x0            : return Main.Persistent.Data.CornerSum16 >= g_corners[96];
            case StringId.Corner16x1            : return Main.Persistent.Data.CornerSum16 >= g_corners[97];
            case StringId.Corner16x2            : return Main.Persistent.Data.CornerSum16 >= g_corners[98];
            case StringId.Corner16x3            : return Main.Persistent.Data.CornerSum16 >= g_corners[99];
            case StringId.Corner16x4            : return Main.Persistent.Data.CornerSum16 >= g_corners[100];
            case StringId.Corner16x5            : return Main.Persistent.Data.CornerSum16 >= g_corners[101];

            case StringId.Corner17x0            : return Main.Persistent.Data.CornerSum17 >= g_corners[102];
            case StringId.Corner17x1            : return Main.Persistent.Data.CornerSum17 >= g_corners[103];
            case StringId.Corner17x2            : return Main.Persistent.Data.CornerSum17 >= g_corners[104];
            case StringId.Corner17x3            : return Main.Persistent.Data.CornerSum17 >= g_corners[105];
            case StringId.Corner17x4            : return Main.Persistent.Data.CornerSum17 >= g_corners[106];
            case StringId.Corner17x5            : return Main.Persistent.Data.CornerSum17 >= g_corners[107];

            case StringId.Corner18x0            : return Main.Persistent.Data.CornerSum18 >= g_corners[108];
            case StringId.Corner18x1            : return Main.Persistent.Data.CornerSum18 >= g_corners[109];
            case StringId.Corner18x2            : return Main.Persistent.Data.CornerSum18 >= g_corners[110];
            case StringId.Corner18x3            : return Main.Persistent.Data.CornerSum18 >= g_corners[111];
            case StringId.Corner18x4            : return Main.Persistent.Data.CornerSum18 >= g_corners[112];
            case StringId.Corner18x5            : return Main.Persistent.Data.CornerSum18 >= g_corners[113];

            case StringId.Corner19x0            : return Main.Persistent.Data.CornerSum19 >= g_corners[114];
            case StringId.Corner19x1            : return Main.Persistent.Data.CornerSum19 >= g_corners[115];
            case StringId.Corner19x2            : return Main.Persistent.Data.CornerSum19 >= g_corners[116];
            case StringId.Corner19x3            : return Main.Persistent.Data.CornerSum19 >= g_corners[117];
            case StringId.Corner19x4            : return Main.Persistent.Data.CornerSum19 >= g_corners[118];
            case StringId.Corner19x5            : return Main.Persistent.Data.CornerSum19 >= g_corners[119];

            case StringId.Corner20x0            : return Main.Persistent.Data.CornerSum20 >= g_corners[120];
            case StringId.Corner20x1            : return Main.Persistent.Data.CornerSum20 >= g_corners[121];
            case StringId.Corner20x2            : return Main.Persistent.Data.CornerSum20 >= g_corners[122];
            case StringId.Corner20x3            : return Main.Persistent.Data.CornerSum20 >= g_corners[123];
            case StringId.Corner20x4            : return Main.Persistent.Data.CornerSum20 >= g_corners[124];
            case StringId.Corner20x5            : return Main.Persistent.Data.CornerSum20 >= g_corners[125];

            case StringId.Corner21x0            : return Main.Persistent.Data.CornerSum21 >= g_corners[126];
            case StringId.Corner21x1            : return Main.Persistent.Data.CornerSum21 >= g_corners[127];
            case StringId.Corner21x2            : return Main.Persistent.Data.CornerSum21 >= g_corners[128];
            case StringId.Corner21x3            : return Main.Persistent.Data.CornerSum21 >= g_corners[129];
            case StringId.Corner21x4            : return Main.Persistent.Data.CornerSum21 >= g_corners[130];
            case StringId.Corner21x5            : return Main.Persistent.Data.CornerSum21 >= g_corners[131];
        }
        // Ids without a case, such as COUNT, count as not completed. They never add to
        // GetCompletedAchievements and never start a notification.
        return false;
    }

    /// <summary>
    /// Picks the localized text id shown on a completed row. The tutorial and help ids and the last
    /// tier of several groups get the block icon. The 100 percent tiers of the three level groups
    /// get their own icons. Everything else, including Hints256 and the news ids, falls back to the
    /// plain check-square icon. Rows that are not met never call this; Add shows the X icon or a
    /// progress string for them.
    /// </summary>
    private Localization.TextID GetCompletedIcon (StringId id)
    {
        switch (id)
        {
            case StringId.TutorialCompleted:
            case StringId.HelpViewed:
            case StringId.DailyX21:
            case StringId.Quick2000:
            case StringId.Timer20:
            case StringId.TimePlayed9:
            case StringId.LevelCompleted7:
            case StringId.WriteMessageX8:
            case StringId.Corner0x5:
            case StringId.Corner1x5:
            case StringId.Corner2x5:
            case StringId.Corner3x5:
            case StringId.Corner4x5:
            case StringId.Corner5x5:
            case StringId.Corner6x5:
            case StringId.Corner7x5:
            case StringId.Corner8x5:
            case StringId.Corner9x5:
            case StringId.Corner10x5:
            case StringId.Corner11x5:
            case StringId.Corner12x5:
            case StringId.Corner13x5:
            case StringId.Corner14x5:
            case StringId.Corner15x5:
            case StringId.Corner16x5:
            case StringId.Corner17x5:
            case StringId.Corner18x5:
            case StringId.Corner19x5:
            case StringId.Corner20x5:
            case StringId.Corner21x5:
                return Localization.TextID.AchievementBlockCompleted;

            // Only the final tier of each level group has a dedicated icon; Easy25 to Easy75 fall
            // through to the default.
            case StringId.Easy100:
                return Localization.TextID.AchievementEasyLevelsCompleted;

            case StringId.Hard100:
                return Localization.TextID.AchievementHardLevelsCompleted;

            case StringId.Hardcore100:
                return Localization.TextID.AchievementHarcoreLevelsCompleted;
        }

        // Default for every id not listed above.
        return Localization.TextID.CheckSquareIcon;
    }

    /// <summary>
    /// Appends one row for an achievement that has no progress string; if the achievement is not
    /// met, the row shows the localized X icon. The label and completion come from GetString and
    /// IsCompleted. The running totals feed the summary that OnEnable writes at the end. For the
    /// totals to equal GetTotalAchievements, each id must pass through one Add overload exactly
    /// once per rebuild.
    /// </summary>
    private void Add (StringId id)
    {
        string title = GetString (id);
        bool completed = IsCompleted (id);
        // The totals are plain instance counters that OnEnable resets. Calling Add outside
        // OnEnable would raise them without updating Current.
        ++totalAchievements;
        totalAchievementsCompleted += completed ? 1 : 0;
        // Completed and uncompleted rows come from different prefabs, so their look can differ
        // beyond the text set here.
        GameObject obj = Instantiate (completed ? Prefab1 : Prefab0);
        AchievementController ctrl = obj.GetComponent<AchievementController>();
        // Every row gets Id 0, whichever achievement it shows.
        ctrl.Id = 0;
        ctrl.Name.text = title;
        ctrl.Completed.text = Localization.Instance().GetText (completed ? GetCompletedIcon (id) : Localization.TextID.XSquareIcon);
        // SetParent without a second argument keeps the world transform, which can change the
        // row's local scale under a scaled parent. Setting localScale to one afterwards puts every
        // row at scale one in the panel's space.
        obj.transform.SetParent (ContentPanel.transform);
        obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Same as Add(id), but a row that is not met shows the caller's progress string instead of the
    /// X icon. A completed row ignores that string and shows the completed icon.
    /// </summary>
    private void Add (StringId id, string uncompleted)
    {
        string title = GetString (id);
        bool completed = IsCompleted (id);
        ++totalAchievements;
        totalAchievementsCompleted += completed ? 1 : 0;
        GameObject obj = Instantiate (completed ? Prefab1 : Prefab0);
        AchievementController ctrl = obj.GetComponent<AchievementController>();
        ctrl.Id = 0;
        ctrl.Name.text = title;
        // The caller builds the progress string before completion is known, so it is computed even
        // for rows that end up not showing it.
        ctrl.Completed.text = completed ? Localization.Instance().GetText (GetCompletedIcon (id)) : uncompleted;
        obj.transform.SetParent (ContentPanel.transform);
        obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Counts met achievements without touching the UI, by testing every id from the first value up
    /// to COUNT; with all ids met it returns 200. This relies on StringId values being consecutive
    /// from 0, which holds while no member is given an explicit value.
    /// </summary>
    public static int GetCompletedAchievements ()
    {
        int achievementCompletedCount = 0;
        for (StringId i = StringId.TutorialCompleted; i < StringId.COUNT; ++i)
            achievementCompletedCount += IsCompleted (i) ? 1 : 0;
        return achievementCompletedCount;
    }

    /// <summary>
    /// Returns the number of declared ids, 200, by casting COUNT; this holds only while COUNT stays
    /// the last member of StringId.
    /// </summary>
    public static int GetTotalAchievements ()
    {
        return (int)StringId.COUNT;
    }

    /// <summary>
    /// Rebuilds the whole list each time the menu becomes enabled, so reopening it shows the
    /// current statistics. Rows are added in enum order, one Add per id, and the totals gathered by
    /// Add drive the summary in Current at the end. Because ResetContent's Destroy is deferred, the
    /// old rows are removed at the end of this frame, after the new ones have been attached.
    /// </summary>
    private void OnEnable ()
    {
        ResetContent ();
        deltaY = 0f;
        lastY = scrollRect.verticalScrollbar.value = 1f;
        // Both totals must start from zero here; otherwise reopening the menu would add another
        // 200 to the counts shown in Current.
        totalAchievements = totalAchievementsCompleted = 0;

        // The tutorial, help and news rows, like the Timer rows below, use the overload without
        // progress text, so until they are met they show the X icon.
        Add (StringId.TutorialCompleted);
        Add (StringId.HelpViewed);

        Add (StringId.WorldNewsCompleted);
        Add (StringId.LocalNewsCompleted);
        Add (StringId.BusinessNewsCompleted);
        Add (StringId.TechnologyNewsCompleted);
        Add (StringId.EntertainmentNewsCompleted);
        Add (StringId.SportsNewsCompleted);
        Add (StringId.ScienceNewsCompleted);
        Add (StringId.HealthNewsCompleted);

        // Progress text pairs the current counter with the threshold. With NbrDailyCompleted at 3,
        // DailyX7 shows "3 / 7" until it is met, and then the completed icon replaces it.
        Add (StringId.DailyX1, Main.Persistent.Data.NbrDailyCompleted + " / 1");
        Add (StringId.DailyX7, Main.Persistent.Data.NbrDailyCompleted + " / 7");
        Add (StringId.DailyX14, Main.Persistent.Data.NbrDailyCompleted + " / 14");
        Add (StringId.DailyX21, Main.Persistent.Data.NbrDailyCompleted + " / 21");

        // The custom format "#0.##%" multiplies by 100 and keeps up to two decimals. A highScore
        // of 80 gives 80 / 125 = 0.64, shown for Quick125 as "64%"; a ratio of 1 / 3 would show
        // "33.33%". The float divisor keeps the division from truncating to a whole number.
        Add (StringId.Quick50, (1f * Main.Persistent.Data.highScore / 50f).ToString ("#0.##%"));
        Add (StringId.Quick125, (1f * Main.Persistent.Data.highScore / 125f).ToString ("#0.##%"));
        Add (StringId.Quick250, (1f * Main.Persistent.Data.highScore / 250f).ToString ("#0.##%"));
        Add (StringId.Quick500, (1f * Main.Persistent.Data.highScore / 500f).ToString ("#0.##%"));
        Add (StringId.Quick750, (1f * Main.Persistent.Data.highScore / 750f).ToString ("#0.##%"));
        Add (StringId.Quick1000, (1f * Main.Persistent.Data.highScore / 1000f).ToString ("#0.##%"));
        Add (StringId.Quick1500, (1f * Main.Persistent.Data.highScore / 1500f).ToString ("#0.##%"));
        Add (StringId.Quick2000, (1f * Main.Persistent.Data.highScore / 2000f).ToString ("#0.##%"));

        Add (StringId.Hints2, Main.Persistent.Data.AccumulatedHints + " / 2");
        Add (StringId.Hints4, Main.Persistent.Data.AccumulatedHints + " / 4");
        Add (StringId.Hints8, Main.Persistent.Data.AccumulatedHints + " / 8");
        Add (StringId.Hints16, Main.Persistent.Data.AccumulatedHints + " / 16");
        Add (StringId.Hints32, Main.Persistent.Data.AccumulatedHints + " / 32");
        Add (StringId.Hints64, Main.Persistent.Data.AccumulatedHints + " / 64");
        Add (StringId.Hints128, Main.Persistent.Data.AccumulatedHints + " / 128");
        Add (StringId.Hints256, Main.Persistent.Data.AccumulatedHints + " / 256");

        // Timer rows have no progress text, so a Timer tier that is not met shows the X icon
        // rather than the current timerLevel.
        Add (StringId.Timer50);
        Add (StringId.Timer40);
        Add (StringId.Timer30);
        Add (StringId.Timer20);

        // The level count is fetched once and reused for all four progress strings, while
        // IsCompleted inside Add fetches it again for each row.
        int easy = Main.GetHeartLevelsCount ();
        Add (StringId.Easy25, easy + " / 125");
        Add (StringId.Easy50, easy + " / 250");
        Add (StringId.Easy75, easy + " / 375");
        Add (StringId.Easy100, easy + " / 500");

        int hard = Main.GetHardLevelsCount ();
        Add (StringId.Hard25, hard + " / 125");
        Add (StringId.Hard50, hard + " / 250");
        Add (StringId.Hard75, hard + " / 375");
        Add (StringId.Hard100, hard + " / 500");

        int hardcore = Main.GetHardcoreLevelsCount();
        Add(StringId.Hardcore25, hardcore + " / 125");
        Add(StringId.Hardcore50, hardcore + " / 250");
        Add(StringId.Hardcore75, hardcore + " / 375");
        Add(StringId.Hardcore100, hardcore + " / 500");

        // Total play time is converted to int once for the ten progress strings. With 2700
        // seconds, TimePlayed2 shows 2700 / 3600 = 0.75 as "75%", while TimePlayed0 and
        // TimePlayed1 are already met and show the completed icon.
        int totalTimePlayedInSeconds = (int)Main.Persistent.Data.TotalTimePlayedInSeconds;
        Add (StringId.TimePlayed0, (1f * totalTimePlayedInSeconds /   900f).ToString ("#0.##%"));
        Add (StringId.TimePlayed1, (1f * totalTimePlayedInSeconds /  1800f).ToString ("#0.##%"));
        Add (StringId.TimePlayed2, (1f * totalTimePlayedInSeconds /  3600f).ToString ("#0.##%"));
        Add (StringId.TimePlayed3, (1f * totalTimePlayedInSeconds /  5400f).ToString ("#0.##%"));
        Add (StringId.TimePlayed4, (1f * totalTimePlayedInSeconds /  7200f).ToString ("#0.##%"));
        Add (StringId.TimePlayed5, (1f * totalTimePlayedInSeconds / 10800f).ToString ("#0.##%"));
        Add (StringId.TimePlayed6, (1f * totalTimePlayedInSeconds / 14400f).ToString ("#0.##%"));
        Add (StringId.TimePlayed7, (1f * totalTimePlayedInSeconds / 18000f).ToString ("#0.##%"));
        Add (StringId.TimePlayed8, (1f * totalTimePlayedInSeconds / 30000f).ToString ("#0.##%"));
        Add (StringId.TimePlayed9, (1f * totalTimePlayedInSeconds / 60000f).ToString ("#0.##%"));

        // Progress reads NbrDelta0Completed against each threshold; with 40 completions,
        // LevelCompleted2 shows "40 / 50".
        Add (StringId.LevelCompleted0, Main.Persistent.Data.NbrDelta0Completed + " / 10");
        Add (StringId.LevelCompleted1, Main.Persistent.Data.NbrDelta0Completed + " / 25");
        Add (StringId.LevelCompleted2, Main.Persistent.Data.NbrDelta0Completed + " / 50");
        Add (StringId.LevelCompleted3, Main.Persistent.Data.NbrDelta0Completed + " / 100");
        Add (StringId.LevelCompleted4, Main.Persistent.Data.NbrDelta0Completed + " / 250");
        Add (StringId.LevelCompleted5, Main.Persistent.Data.NbrDelta0Completed + " / 500");
        Add (StringId.LevelCompleted6, Main.Persistent.Data.NbrDelta0Completed + " / 1000");
        Add (StringId.LevelCompleted7, Main.Persistent.Data.NbrDelta0Completed + " / 2000");

        Add (StringId.WriteMessageX1, Main.Persistent.Data.NbrMessageCompleted + " / 1");
        Add (StringId.WriteMessageX2, Main.Persistent.Data.NbrMessageCompleted + " / 2");
        Add (StringId.WriteMessageX4, Main.Persistent.Data.NbrMessageCompleted + " / 4");
        Add (StringId.WriteMessageX8, Main.Persistent.Data.NbrMessageCompleted + " / 8");

        // Corner progress pairs each CornerSum field with its g_corners entry, using the same
        // index as GetString and IsCompleted. With CornerSum0 at 8, Corner0x3 shows "8 / 9", while
        // Corner0x0 to Corner0x2 (thresholds 2, 5 and 7) are already met.
        Add (StringId.Corner0x0, Main.Persistent.Data.CornerSum0 + " / " + g_corners[ 0]);
        Add (StringId.Corner0x1, Main.Persistent.Data.CornerSum0 + " / " + g_corners[ 1]);
        Add (StringId.Corner0x2, Main.Persistent.Data.CornerSum0 + " / " + g_corners[ 2]);
        Add (StringId.Corner0x3, Main.Persistent.Data.CornerSum0 + " / " + g_corners[ 3]);
        Add (StringId.Corner0x4, Main.Persistent.Data.CornerSum0 + " / " + g_corners[ 4]);
        Add (StringId.Corner0x5, Main.Persistent.Data.CornerSum0 + " / " + g_corners[ 5]);

        Add (StringId.Corner1x0, Main.Persistent.Data.CornerSum1 + " / " + g_corners[ 6]);
        Add (StringId.Corner1x1, Main.Persistent.Data.CornerSum1 + " / " + g_corners[ 7]);
        Add (StringId.Corner1x2, Main.Persistent.Data.CornerSum1 + " / " + g_corners[ 8]);
        Add (StringId.Corner1x3, Main.Persistent.Data.CornerSum1 + " / " + g_corners[ 9]);
        Add (StringId.Corner1x4, Main.Persistent.Data.CornerSum1 + " / " + g_corners[10]);
        Add (StringId.Corner1x5, Main.Persistent.Data.CornerSum1 + " / " + g_corners[11]);

        Add (StringId.Corner2x0, Main.Persistent.Data.CornerSum2 + " / " + g_corners[12]);
        Add (StringId.Corner2x1, Main.Persistent.Data.CornerSum2 + " / " + g_corners[13]);
        Add (StringId.Corner2x2, Main.Persistent.Data.CornerSum2 + " / " + g_corners[14]);
        Add (StringId.Corner2x3, Main.Persistent.Data.CornerSum2 + " / " + g_corners[15]);
        Add (StringId.Corner2x4, Main.Persistent.Data.CornerSum2 + " / " + g_corners[16]);
        Add (StringId.Corner2x5, Main.Persistent.Data.CornerSum2 + " / " + g_corners[17]);

        Add (StringId.Corner3x0, Main.Persistent.Data.CornerSum3 + " / " + g_corners[18]);
        Add (StringId.Corner3x1, Main.Persistent.Data.CornerSum3 + " / " + g_corners[19]);
        Add (StringId.Corner3x2, Main.Persistent.Data.CornerSum3 + " / " + g_corners[20]);
        Add (StringId.Corner3x3, Main.Persistent.Data.CornerSum3 + " / " + g_corners[21]);
        Add (StringId.Corner3x4, Main.Persistent.Data.CornerSum3 + " / " + g_corners[22]);
        Add (StringId.Corner3x5, Main.Persistent.Data.CornerSum3 + " / " + g_corners[23]);

        Add (StringId.Corner4x0, Main.Persistent.Data.CornerSum4 + " / " + g_corners[24]);
        Add (StringId.Corner4x1, Main.Persistent.Data.CornerSum4 + " / " + g_corners[25]);
        Add (StringId.Corner4x2, Main.Persistent.Data.CornerSum4 + " / " + g_corners[26]);
        Add (StringId.Corner4x3, Main.Persistent.Data.CornerSum4 + " / " + g_corners[27]);
        Add (StringId.Corner4x4, Main.Persistent.Data.CornerSum4 + " / " + g_corners[28]);
        Add (StringId.Corner4x5, Main.Persistent.Data.CornerSum4 + " / " + g_corners[29]);

        Add (StringId.Corner5x0, Main.Persistent.Data.CornerSum5 + " / " + g_corners[30]);
        Add (StringId.Corner5x1, Main.Persistent.Data.CornerSum5 + " / " + g_corners[31]);
        Add (StringId.Corner5x2, Main.Persistent.Data.CornerSum5 + " / " + g_corners[32]);
        Add (StringId.Corner5x3, Main.Persistent.Data.CornerSum5 + " / " + g_corners[33]);
        Add (StringId.Corner5x4, Main.Persistent.Data.CornerSum5 + " / " + g_corners[34]);
        Add (StringId.Corner5x5, Main.Persistent.Data.CornerSum5 + " / " + g_corners[35]);

        Add (StringId.Corner6x0, Main.Persistent.Data.CornerSum6 + " / " + g_corners[36]);
        Add (StringId.Corner6x1, Main.Persistent.Data.CornerSum6 + " / " + g_corners[37]);
        Add (StringId.Corner6x2, Main.Persistent.Data.CornerSum6 + " / " + g_corners[38]);
        Add (StringId.Corner6x3, Main.Persistent.Data.CornerSum6 + " / " + g_corners[39]);
        Add (StringId.Corner6x4, Main.Persistent.Data.CornerSum6 + " / " + g_corners[40]);
        Add (StringId.Corner6x5, Main.Persistent.Data.CornerSum6 + " / " + g_corners[41]);

        Add (StringId.Corner7x0, Main.Persistent.Data.CornerSum7 + " / " + g_corners[42]);
        Add (StringId.Corner7x1, Main.Persistent.Data.CornerSum7 + " / " + g_corners[43]);
        Add (StringId.Corner7x2, Main.Persistent.Data.CornerSum7 + " / " + g_corners[44]);
        Add (StringId.Corner7x3, Main.Persistent.Data.CornerSum7 + " / " + g_corners[45]);
        Add (StringId.Corner7x4, Main.Persistent.Data.CornerSum7 + " / " + g_corners[46]);
        Add (StringId.Corner7x5, Main.Persistent.Data.CornerSum7 + " / " + g_corners[47]);

        Add (StringId.Corner8x0, Main.Persistent.Data.CornerSum8 + " / " + g_corners[48]);
        Add (StringId.Corner8x1, Main.Persistent.Data.CornerSum8 + " / " + g_corners[49]);
        Add (StringId.Corner8x2, Main.Persistent.Data.CornerSum8 + " / " + g_corners[50]);
        Add (StringId.Corner8x3, Main.Persistent.Data.CornerSum8 + " / " + g_corners[51]);
        Add (StringId.Corner8x4, Main.Persistent.Data.CornerSum8 + " / " + g_corners[52]);
        Add (StringId.Corner8x5, Main.Persistent.Data.CornerSum8 + " / " + g_corners[53]);

        Add (StringId.Corner9x0, Main.Persistent.Data.CornerSum9 + " / " + g_corners[54]);
        Add (StringId.Corner9x1, Main.Persistent.Data.CornerSum9 + " / " + g_corners[55]);
        Add (StringId.Corner9x2, Main.Persistent.Data.CornerSum9 + " / " + g_corners[56]);
        Add (StringId.Corner9x3, Main.Persistent.Data.CornerSum9 + " / " + g_corners[57]);
        Add (StringId.Corner9x4, Main.Persistent.Data.CornerSum9 + " / " + g_corners[58]);
        Add (StringId.Corner9x5, Main.Persistent.Data.CornerSum9 + " / " + g_corners[59]);

        Add (StringId.Corner10x0, Main.Persistent.Data.CornerSum10 + " / " + g_corners[60]);
        Add (StringId.Corner10x1, Main.Persistent.Data.CornerSum10 + " / " + g_corners[61]);
        Add (StringId.Corner10x2, Main.Persistent.Data.CornerSum10 + " / " + g_corners[62]);
        Add (StringId.Corner10x3, Main.Persistent.Data.CornerSum10 + " / " + g_corners[63]);
        Add (StringId.Corner10x4, Main.Persistent.Data.CornerSum10 + " / " + g_corners[64]);
        Add (StringId.Corner10x5, Main.Persistent.Data.CornerSum10 + " / " + g_corners[65]);

        Add (StringId.Corner11x0, Main.Persistent.Data.CornerSum11 + " / " + g_corners[66]);
        Add (StringId.Corner11x1, Main.Persistent.Data.CornerSum11 + " / " + g_corners[67]);
        Add (StringId.Corner11x2, Main.Persistent.Data.CornerSum11 + " / " + g_corners[68]);
        Add (StringId.Corner11x3, Main.Persistent.Data.CornerSum11 + " / " + g_corners[69]);
        Add (StringId.Corner11x4, Main.Persistent.Data.CornerSum11 + " / " + g_corners[70]);
        Add (StringId.Corner11x5, Main.Persistent.Data.CornerSum11 + " / " + g_corners[71]);

        Add (StringId.Corner12x0, Main.Persistent.Data.CornerSum12 + " / " + g_corners[72]);
        Add (StringId.Corner12x1, Main.Persistent.Data.CornerSum12 + " / " + g_corners[73]);
        Add (StringId.Corner12x2, Main.Persistent.Data.CornerSum12 + " / " + g_corners[74]);
        Add (StringId.Corner12x3, Main.Persistent.Data.CornerSum12 + " / " + g_corners[75]);
        Add (StringId.Corner12x4, Main.Persistent.Data.CornerSum12 + " / " + g_corners[76]);
        Add (StringId.Corner12x5, Main.Persistent.Data.CornerSum12 + " / " + g_corners[77]);

        Add (StringId.Corner13x0, Main.Persistent.Data.CornerSum13 + " / " + g_corners[78]);
        Add (StringId.Corner13x1, Main.Persistent.Data.CornerSum13 + " / " + g_corners[79]);
        Add (StringId.Corner13x2, Main.Persistent.Data.CornerSum13 + " / " + g_corners[80]);
        Add (StringId.Corner13x3, Main.Persistent.Data.CornerSum13 + " / " + g_corners[81]);
        Add (StringId.Corner13x4, Main.Persistent.Data.CornerSum13 + " / " + g_corners[82]);
        Add (StringId.Corner13x5, Main.Persistent.Data.CornerSum13 + " / " + g_corners[83]);

        Add (StringId.Corner14x0, Main.Persistent.Data.CornerSum14 + " / " + g_corners[84]);
        Add (StringId.Corner14x1, Main.Persistent.Data.CornerSum14 + " / " + g_corners[85]);
        Add (StringId.Corner14x2, Main.Persistent.Data.CornerSum14 + " / " + g_corners[86]);
        Add (StringId.Corner14x3, Main.Persistent.Data.CornerSum14 + " / " + g_corners[87]);
        Add (StringId.Corner14x4, Main.Persistent.Data.CornerSum14 + " / " + g_corners[88]);
        Add (StringId.Corner14x5, Main.Persistent.Data.CornerSum14 + " / " + g_corners[89]);

        Add (StringId.Corner15x0, Main.Persistent.Data.CornerSum15 + " / " + g_corners[90]);
        Add (StringId.Corner15x1, Main.Persistent.Data.CornerSum15 + " / " + g_corners[91]);
        Add (StringId.Corner15x2, Main.Persistent.Data.CornerSum15 + " / " + g_corners[92]);
        Add (StringId.Corner15x3, Main.Persistent.Data.CornerSum15 + " / " + g_corners[93]);
        Add (StringId.Corner15x4, Main.Persistent.Data.CornerSum15 + " / " + g_corners[94]);
        Add (StringId.Corner15x5, Main.Persistent.Data.CornerSum15 + " / " + g_corners[95]);

        Add (StringId.Corner16x0, Main.Persistent.Data.CornerSum16 + " / " + g_corners[96]);
        Add (StringId.Corner16x1, Main.Persistent.Data.CornerSum16 + " / " + g_corners[97]);
        Add (StringId.Corner16x2, Main.Persistent.Data.CornerSum16 + " / " + g_corners[98]);
        Add (StringId.Corner16x3, Main.Persistent.Data.CornerSum16 + " / " + g_corners[99]);
        Add (StringId.Corner16x4, Main.Persistent.Data.CornerSum16 + " / " + g_corners[100]);
        Add (StringId.Corner16x5, Main.Persistent.Data.CornerSum16 + " / " + g_corners[101]);

        Add (StringId.Corner17x0, Main.Persistent.Data.CornerSum17 + " / " + g_corners[102]);
        Add (StringId.Corner17x1, Main.Persistent.Data.CornerSum17 + " / " + g_corners[103]);
        Add (StringId.Corner17x2, Main.Persistent.Data.CornerSum17 + " / " + g_corners[104]);
        Add (StringId.Corner17x3, Main.Persistent.Data.CornerSum17 + " / " + g_corners[105]);
        Add (StringId.Corner17x4, Main.Persistent.Data.CornerSum17 + " / " + g_corners[106]);
        Add (StringId.Corner17x5, Main.Persistent.Data.CornerSum17 + " / " + g_corners[107]);

        Add (StringId.Corner18x0, Main.Persistent.Data.CornerSum18 + " / " + g_corners[108]);
        Add (StringId.Corner18x1, Main.Persistent.Data.CornerSum18 + " / " + g_corners[109]);
        Add (StringId.Corner18x2, Main.Persistent.Data.CornerSum18 + " / " + g_corners[110]);
        Add (StringId.Corner18x3, Main.Persistent.Data.CornerSum18 + " / " + g_corners[111]);
        Add (StringId.Corner18x4, Main.Persistent.Data.CornerSum18 + " / " + g_corners[112]);
        Add (StringId.Corner18x5, Main.Persistent.Data.CornerSum18 + " / " + g_corners[113]);

        Add (StringId.Corner19x0, Main.Persistent.Data.CornerSum19 + " / " + g_corners[114]);
        Add (StringId.Corner19x1, Main.Persistent.Data.CornerSum19 + " / " + g_corners[115]);
        Add (StringId.Corner19x2, Main.Persistent.Data.CornerSum19 + " / " + g_corners[116]);
        Add (StringId.Corner19x3, Main.Persistent.Data.CornerSum19 + " / " + g_corners[117]);
        Add (StringId.Corner19x4, Main.Persistent.Data.CornerSum19 + " / " + g_corners[118]);
        Add (StringId.Corner19x5, Main.Persistent.Data.CornerSum19 + " / " + g_corners[119]);

        Add (StringId.Corner20x0, Main.Persistent.Data.CornerSum20 + " / " + g_corners[120]);
        Add (StringId.Corner20x1, Main.Persistent.Data.CornerSum20 + " / " + g_corners[121]);
        Add (StringId.Corner20x2, Main.Persistent.Data.CornerSum20 + " / " + g_corners[122]);
        Add (StringId.Corner20x3, Main.Persistent.Data.CornerSum20 + " / " + g_corners[123]);
        Add (StringId.Corner20x4, Main.Persistent.Data.CornerSum20 + " / " + g_corners[124]);
        Add (StringId.Corner20x5, Main.Persistent.Data.CornerSum20 + " / " + g_corners[125]);

        Add (StringId.Corner21x0, Main.Persistent.Data.CornerSum21 + " / " + g_corners[126]);
        Add (StringId.Corner21x1, Main.Persistent.Data.CornerSum21 + " / " + g_corners[127]);
        Add (StringId.Corner21x2, Main.Persistent.Data.CornerSum21 + " / " + g_corners[128]);
        Add (StringId.Corner21x3, Main.Persistent.Data.CornerSum21 + " / " + g_corners[129]);
        Add (StringId.Corner21x4, Main.Persistent.Data.CornerSum21 + " / " + g_corners[130]);
        Add (StringId.Corner21x5, Main.Persistent.Data.CornerSum21 + " / " + g_corners[131]);

        // Writes the summary after the last row, when both totals are final. With 50 of 200 met it
        // reads the trophy icon, two spaces, then "50 / 200 - 25%". totalAchievements is 200 at
        // this point, so the division is never by zero.
        Current.text = Localization.Instance ().GetText (Localization.TextID.TrophyIcon) + "  " + totalAchievementsCompleted + " / " + totalAchievements + " - " + (1f * totalAchievementsCompleted / totalAchievements).ToString ("#0.##%");
    }

    /// <summary>
    /// Per-frame scroll step that Update replays to keep the list moving after a drag; it decays
    /// toward zero and is cleared at either end of the scrollbar.
    /// </summary>
    float deltaY;
    /// <summary>
    /// Scrollbar value seen at the most recent drag frame; OnMouseUp uses it to measure the last
    /// step of the drag.
    /// </summary>
    float lastY;
    /// <summary>
    /// Running totals filled by Add during OnEnable and read once for the Current summary.
    /// </summary>
    int totalAchievements;
    int totalAchievementsCompleted;

    /// <summary>
    /// Unity calls OnMouseDrag every frame while a mouse button pressed over this object's collider
    /// stays held. It keeps inertia off during the drag and keeps lastY at the value of the latest
    /// drag frame. Without a collider on this object, neither mouse handler runs and the list gets
    /// no inertia.
    /// </summary>
    void OnMouseDrag ()
    {
        deltaY = 0f;
        lastY = scrollRect.verticalScrollbar.value;
    }

    /// <summary>
    /// On release, the step is the change in scrollbar value since the last drag frame. For
    /// example, moving from 0.60 to 0.58 gives -0.02, which Update then keeps adding each frame
    /// while it decays.
    /// </summary>
    void OnMouseUp ()
    {
        deltaY = scrollRect.verticalScrollbar.value - lastY;
    }

    /// <summary>
    /// Phases of the title animation run by CheckAndUpdateNotification; the phase moves on as
    /// timeNotification passes 0, 6 and 8 seconds.
    /// </summary>
    private enum AchievementNotification
    {
        Nothing,        // Not notifying
        Request,        // A notification request has been issued
        Target,         // Target the disired achievement string
        RestoreSource   // Restore the source string and terminate
    }

    /// <summary>
    /// Current phase. It is static, so only one notification runs at a time across all callers, and
    /// it persists after this menu is disabled.
    /// </summary>
    private static AchievementNotification notification = AchievementNotification.Nothing;
    /// <summary>
    /// Set on the first call after the saved data loads, when lastValues is filled from the current
    /// state, so achievements already met at that point are never announced.
    /// </summary>
    private static bool synchronized = false;
    /// <summary>
    /// Seconds since the announcement start. It is set to -2 on detection, so the title stays
    /// unchanged for two seconds, shows the label from 0 to 6 seconds, and rebuilds the normal
    /// title from 6 to 8 seconds.
    /// </summary>
    private static float timeNotification = 0f;
    /// <summary>
    /// Characters currently shown during an animation phase; a new array starts as all zero chars
    /// and moves toward titleReference one random position at a time.
    /// </summary>
    private static char[] titleNotification = null;
    /// <summary>
    /// Target text of the current phase: the trophy-framed label during Target, and the caller's
    /// source text during RestoreSource.
    /// </summary>
    private static char[] titleReference = null;
    /// <summary>
    /// Cursor of the round-robin poll, starting at the first id, 0. While a notification runs, it
    /// also identifies which achievement is being announced.
    /// </summary>
    private static StringId currentAchievementToCheck = 0;
    /// <summary>
    /// Last known completion of every id, indexed by the id's int value; only a change from false
    /// to true against it starts a notification.
    /// </summary>
    private static bool[] lastValues = new bool[(int)StringId.COUNT];

    /// <summary>
    /// Each frame refreshes the title through the notification animation, applies and decays the
    /// scroll inertia, and handles the Escape key.
    /// </summary>
    void Update ()
    {
        // The localized title is passed in as the source every frame. Outside a notification the
        // title shows it unchanged, and the RestoreSource phase rebuilds toward the text current
        // at the 6-second mark.
        Title.text = CheckAndUpdateNotification (Localization.Instance ().GetText (Localization.TextID.AchievementsTitle));
        // Adds the inertia step; Unity's Scrollbar clamps its value to the range 0 to 1, which is
        // why the bound check below can use <= 0 and >= 1.
        scrollRect.verticalScrollbar.value += deltaY;
        // Lerp toward zero with t = Time.deltaTime removes that fraction of the step each frame:
        // at 0.016 s per frame, a step of -0.02 becomes about -0.01968. Lerp clamps t to 1, so a
        // frame of one second or longer stops the motion at once.
        deltaY = Mathf.Lerp (deltaY, 0f, Time.deltaTime);

        // Reaching either end clears the step, so a fling does not keep pushing against the end of
        // the list.
        if (scrollRect.verticalScrollbar.value <= 0f || scrollRect.verticalScrollbar.value >= 1f)
            deltaY = 0f;

        // Releasing Escape hands control to Main's social menu; this check runs only while this
        // component is enabled and updating.
        if (Input.GetKeyUp (KeyCode.Escape))
            Main.Instance ().OnSocialMenu ();
    }

    /// <summary>
    /// Returns the text to show for a title, and moves along a single shared announcement whenever
    /// an achievement becomes newly met. Achievements are polled one id per call. On a new
    /// completion it waits two seconds, morphs the text from blank into the trophy-framed label for
    /// six seconds, then from blank into the caller's source for two more. State is static and each
    /// call adds Time.deltaTime, so the timeline assumes one call per frame; two calls per frame
    /// would halve every duration.
    /// </summary>
    public static string CheckAndUpdateNotification (string source)
    {
        // Until the saved data is loaded, nothing is polled or snapshotted, because IsCompleted
        // reads that data.
        if (!Main.Persistent.IsLoaded()) return source;
        // The one-time snapshot treats every achievement already met at load time as known; only
        // later changes can start a notification.
        if (!synchronized)
        {
            synchronized = true;
            for (int i = 0; i < (int)StringId.COUNT; ++i)
                lastValues[i] = IsCompleted ((StringId)i);
        }

        // While idle, exactly one id is tested per call, so a full sweep of the 200 ids takes 200
        // calls, about 3.3 seconds at 60 calls per second.
        if (notification == AchievementNotification.Nothing)
        {
            bool newValue = IsCompleted (currentAchievementToCheck);

            // Only a change from not met to met starts a notification. A change back to not met is
            // not recorded, because lastValues is written only here and in the snapshot.
            if (newValue && (newValue != lastValues[(int)currentAchievementToCheck]))
            {
                lastValues[(int)currentAchievementToCheck] = newValue;
                // The cursor is not advanced on detection. After the notification ends, this same
                // id is tested again, now matches lastValues, and the poll moves on.
                notification = AchievementNotification.Request;
                timeNotification = -2f;
            }
            else
            {
                // Moving past the last id wraps back to the first; incrementing the enum works
                // because StringId values are consecutive.
                ++currentAchievementToCheck;
                if (currentAchievementToCheck >= StringId.COUNT)
                    currentAchievementToCheck = StringId.TutorialCompleted;
            }
        }
        else
        {
            // Time only builds up while a notification is active; until it reaches 0, the source
            // is returned unchanged.
            timeNotification += Time.deltaTime;

            if (timeNotification >= 0f)
            {
                // Request -> Target
                if (notification == AchievementNotification.Request)
                {
                    // Runs once, on the first call at or past 0 seconds. It plays the sound and
                    // sets the target to the trophy icon, " - ", the label from GetString, " - "
                    // and the icon again. The shown array is new, so the text starts as zero chars
                    // of the same length.
                    Audio.Instance ().OnAchievementNotification ();
                    titleReference = (Localization.Instance ().GetText (Localization.TextID.TrophyIcon) + " - " + GetString (currentAchievementToCheck) + " - " + Localization.Instance ().GetText (Localization.TextID.TrophyIcon)).ToCharArray ();
                    titleNotification = new char[titleReference.Length];
                    notification = AchievementNotification.Target;
                }

                // Target -> RestoreSource
                for (int i = 0; i < 4; ++i)
                {
                    // Each call moves up to four random positions one step toward the target, and
                    // a position already correct is left alone. Random.Range with int bounds
                    // excludes the upper bound, so j always falls inside the array.
                    int j = UnityEngine.Random.Range (0, titleReference.Length);
                    if (titleNotification[j] != titleReference[j])
                        titleNotification [j] = (char)((titleNotification [j] + titleReference [j] + 1) >> 1);
                }

                // At six seconds the Target phase ends: the sound plays again and the target
                // switches to the source passed in on this call, rebuilt from blank. The phase
                // check keeps this from repeating on later calls between 6 and 8 seconds.
                if (timeNotification >= 6f && notification == AchievementNotification.Target)
                {
                    Audio.Instance ().OnAchievementNotification ();
                    titleReference = source.ToCharArray ();
                    titleNotification = new char[titleReference.Length];
                    notification = AchievementNotification.RestoreSource;
                }

                // From 0 seconds on, the caller receives the partly built animation text instead
                // of its own source.
                source = new string (titleNotification);

                // At eight seconds the phase returns to idle. The text returned on this call is
                // still the animated one, and from the next call on the source is returned whole,
                // whatever positions the random steps had not yet finished.
                if (timeNotification >= 8f)
                {
                    notification = AchievementNotification.Nothing;

                    // Only the last tier of these groups grants a hint when its announcement
                    // finishes. Other ids grant nothing, including Hints256, the tutorial and help
                    // ids, and the 100 percent level tiers. Because announcements follow only a
                    // false-to-true change after load, each tier grants at most once per session.
                    switch (currentAchievementToCheck)
                    {
                        case StringId.DailyX21:
                        case StringId.Quick2000:
                        case StringId.Timer20:
                        case StringId.TimePlayed9:
                        case StringId.LevelCompleted7:
                        case StringId.WriteMessageX8:
                        case StringId.Corner0x5: 
                        case StringId.Corner1x5: 
                        case StringId.Corner2x5: 
                        case StringId.Corner3x5: 
                        case StringId.Corner4x5: 
                        case StringId.Corner5x5: 
                        case StringId.Corner6x5: 
                        case StringId.Corner7x5: 
                        case StringId.Corner8x5: 
                        case StringId.Corner9x5: 
                        case StringId.Corner10x5: 
                        case StringId.Corner11x5: 
                        case StringId.Corner12x5: 
                        case StringId.Corner13x5: 
                        case StringId.Corner14x5: 
                        case StringId.Corner15x5: 
                        case StringId.Corner16x5: 
                        case StringId.Corner17x5: 
                        case StringId.Corner18x5: 
                        case StringId.Corner19x5: 
                        case StringId.Corner20x5: 
                        case StringId.Corner21x5: 
                            Main.Instance ().RequestHint (1);
                            break;
                    }
                }
            }
        }

        return source;
    }

    /// <summary>
    /// Identifies every achievement. The int value indexes lastValues and bounds the loops in
    /// GetCompletedAchievements and the notification poll, so members must stay consecutive and
    /// COUNT must stay last. A new member also needs a case in GetString and IsCompleted and an Add
    /// call in OnEnable. Otherwise it shows an empty label, never completes, and leaves the total
    /// in Current below GetTotalAchievements.
    /// </summary>
    public enum StringId
    {
        /// <summary>
        /// Values 0 to 9 are the single-step achievements.
        /// </summary>
        TutorialCompleted,
        HelpViewed,
        WorldNewsCompleted,
        LocalNewsCompleted,
        BusinessNewsCompleted,
        TechnologyNewsCompleted,
        EntertainmentNewsCompleted,
        SportsNewsCompleted,
        ScienceNewsCompleted,
        HealthNewsCompleted,

        DailyX1, DailyX7, DailyX14, DailyX21,

        Quick50, Quick125, Quick250, Quick500, Quick750, Quick1000, Quick1500, Quick2000,

        Hints2, Hints4, Hints8, Hints16, Hints32, Hints64, Hints128, Hints256,

        /// <summary>
        /// Timer tiers are declared from the largest allowed timerLevel to the smallest, so later
        /// members are met by fewer players' values.
        /// </summary>
        Timer50, Timer40, Timer30, Timer20,

        Easy25, Easy50, Easy75, Easy100,
        Hard25, Hard50, Hard75, Hard100,
        Hardcore25, Hardcore50, Hardcore75, Hardcore100,

        TimePlayed0, TimePlayed1, TimePlayed2, TimePlayed3, TimePlayed4,
        TimePlayed5, TimePlayed6, TimePlayed7, TimePlayed8, TimePlayed9,

        LevelCompleted0, LevelCompleted1, LevelCompleted2, LevelCompleted3,
        LevelCompleted4, LevelCompleted5, LevelCompleted6, LevelCompleted7,

        WriteMessageX1, WriteMessageX2, WriteMessageX4, WriteMessageX8,

        /// <summary>
        /// Corner ids take the values 68 to 199, so Corner0x0 is 68 and each group adds six. Their
        /// order matches the G * 6 + T layout of g_corners, though the code indexes the table with
        /// explicit numbers rather than from the id.
        /// </summary>
        Corner0x0,  Corner0x1,  Corner0x2,  Corner0x3,  Corner0x4,  Corner0x5,
        Corner1x0,  Corner1x1,  Corner1x2,  Corner1x3,  Corner1x4,  Corner1x5,
        Corner2x0,  Corner2x1,  Corner2x2,  Corner2x3,  Corner2x4,  Corner2x5,
        Corner3x0,  Corner3x1,  Corner3x2,  Corner3x3,  Corner3x4,  Corner3x5,
        Corner4x0,  Corner4x1,  Corner4x2,  Corner4x3,  Corner4x4,  Corner4x5,
        Corner5x0,  Corner5x1,  Corner5x2,  Corner5x3,  Corner5x4,  Corner5x5,
        Corner6x0,  Corner6x1,  Corner6x2,  Corner6x3,  Corner6x4,  Corner6x5,
        Corner7x0,  Corner7x1,  Corner7x2,  Corner7x3,  Corner7x4,  Corner7x5,
        Corner8x0,  Corner8x1,  Corner8x2,  Corner8x3,  Corner8x4,  Corner8x5,
        Corner9x0,  Corner9x1,  Corner9x2,  Corner9x3,  Corner9x4,  Corner9x5,
        Corner10x0, Corner10x1, Corner10x2, Corner10x3, Corner10x4, Corner10x5,
        Corner11x0, Corner11x1, Corner11x2, Corner11x3, Corner11x4, Corner11x5,
        Corner12x0, Corner12x1, Corner12x2, Corner12x3, Corner12x4, Corner12x5,
        Corner13x0, Corner13x1, Corner13x2, Corner13x3, Corner13x4, Corner13x5,
        Corner14x0, Corner14x1, Corner14x2, Corner14x3, Corner14x4, Corner14x5,
        Corner15x0, Corner15x1, Corner15x2, Corner15x3, Corner15x4, Corner15x5,
        Corner16x0, Corner16x1, Corner16x2, Corner16x3, Corner16x4, Corner16x5,
        Corner17x0, Corner17x1, Corner17x2, Corner17x3, Corner17x4, Corner17x5,
        Corner18x0, Corner18x1, Corner18x2, Corner18x3, Corner18x4, Corner18x5,
        Corner19x0, Corner19x1, Corner19x2, Corner19x3, Corner19x4, Corner19x5,
        Corner20x0, Corner20x1, Corner20x2, Corner20x3, Corner20x4, Corner20x5,
        Corner21x0, Corner21x1, Corner21x2, Corner21x3, Corner21x4, Corner21x5,

        /// <summary>
        /// Not an achievement: its value, 200, is the number of ids before it, and it sizes
        /// lastValues.
        /// </summary>
        COUNT
    }
}
