/*
 * Shows a player statistics sheet. OnEnable builds one localized string from achievement counts,
 * persistent counters, level completion shares and total play time, then blanks every ASCII letter
 * and digit to a space. Update reveals it by moving 32 random characters per frame halfway toward
 * the original, so words and numbers fade in while icons and punctuation appear at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsMenu : MonoBehaviour
{
    #region Public member variables

    public Text Title, Back;
    public Text CreditText;

    #endregion
    
    #region Private member methods
    
    /// <summary>
    /// text is the displayed, partly revealed copy; source is the full string it converges to.
    /// </summary>
    char[] text, source;
    void Start()
    {
        Back.text = Localization.Instance().GetText(
            Localization.TextID.CloseIcon);
    }
    void OnEnable()
    {
        int achTotal = AchievementsMenu.GetTotalAchievements();
        int achDone = AchievementsMenu.GetCompletedAchievements();
        int heartCount = Main.GetHeartLevelsCount();
        int hardCount = Main.GetHardLevelsCount();
        int hardcoreCount = Main.GetHardcoreLevelsCount();
        // The "#0.##%" format multiplies by 100: 7 of 20 achievements gives 0.35, printed "35%".
        // With achTotal zero the float division gives NaN or infinity rather than an exception.
        string texteToConvert = 
            Localization.Instance().GetText(Localization.TextID.TrophyIcon) + "  " +
            achDone.ToString() + " / " + achTotal.ToString() + " - " + 
            ((float)achDone / (float)achTotal).ToString("#0.##%") + "\n" + "\n" + 

            Localization.Instance().GetText(Localization.TextID.CheckIcon) + 
                " x " + Main.Persistent.Data.NbrDelta0Completed.ToString() + "\n" + "\n" + 
            Localization.Instance().GetText(Localization.TextID.DailyIcon) + 
                " x " + Main.Persistent.Data.NbrDailyCompleted.ToString() + "\n" + "\n" + 
            Localization.Instance().GetText(Localization.TextID.QuickIcon) + 
                " x " + Main.Persistent.Data.highScore.ToString() + "\n" + "\n" + 
            Localization.Instance().GetText(Localization.TextID.HintIcon) + 
                " x " + Main.Persistent.Data.AccumulatedHints.ToString() + "\n" + "\n" + 
            Localization.Instance().GetText(Localization.TextID.MessagesIcon) + 
                " x " + Main.Persistent.Data.NbrMessageCompleted.ToString() + "\n" + "\n" + 
            Localization.Instance().GetText(Localization.TextID.TimerIcon) + 
                " (" + Main.Persistent.Data.timerLevel.ToString() + ")" + "\n" + "\n" + 

            Localization.Instance().GetText(Localization.TextID.EasyIcon) + 
                " x " + ((float)heartCount / 500.0f).ToString("#0.##%") + "\n" + "\n" + 
            Localization.Instance().GetText(Localization.TextID.TopHardIcon) + 
                " x " + ((float)hardCount / 500.0f).ToString("#0.##%") + "\n" + "\n" + 
            Localization.Instance().GetText(Localization.TextID.HardNoDeltaIcon) + 
                " x " + ((float)hardcoreCount / 500.0f).ToString("#0.##%") + "\n" + "\n" + 
            Localization.Instance().GetText(Localization.TextID.HourGlass) + 
                " x " + 
                (
                    (int)((Main.Persistent.Data.TotalTimePlayedInSeconds) / 60.0)
                        ).ToString("00") + ":" + 
                    ((int)(
                        Main.Persistent.Data.TotalTimePlayedInSeconds) % 60).
                            ToString("00") + "\n" + "\n"
            ;
        
        
        this.text = texteToConvert.ToCharArray();
        this.source = texteToConvert.ToCharArray();
        // Only ASCII letters and digits are blanked. A space (32) is below each of them, so the
        // round-up averaging in Update always climbs to the target: 32 toward 'A' (65) goes 49,
        // 57, 61, 63, 64, 65.
        for(int i = 0 ; i < text.Length ; i++)
            if    
                (((text[i] >= 'A' && text[i] <= 'Z') || 
                (text[i] >= 'a' && text[i] <= 'z') || 
                (text[i] >= '0' && text[i] <= '9')))
                    text[i] = ' ';
        CreditText.text = new string(text);
    }
    void Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().
            GetText(Localization.TextID.StatsTitle));
        
        // Escape calls OnBackMenu rather than naming a fixed menu.
        if (Input.GetKeyUp(KeyCode.Escape))
		    Main.Instance().OnBackMenu();

        // 32 random picks per frame. Repeat picks and already-settled slots do nothing.
        for (int i = 0; i < 32; i++)
        {
            int rand = UnityEngine.Random.Range(0, this.text.Length);
            if(text[rand] != source[rand])    
                 text[rand] = (char)((text[rand] + source[rand] + 1) >> 1);
        }
        CreditText.text = new string(text);
    }    
    #endregion
}
