/*
 * Runs the game-mode selection screen: each opening fades the panel in, regrows the buttons and
 * shows completion percentages for three level sets. When Main.shareware is set, several modes are
 * drawn grey. Each frame it pulses the icon of the next untried mode in a fixed order, and like
 * the in-game menu it refreshes the video button once per second. Escape goes to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeMenu : MonoBehaviour
{
    public Text Title;
    public Image Panel;
    public Text[] Icons;
    public Transform[]   ButtonTransforms;
    private Vector3[]    originalButtonScales;
    public Image[] Buttons;
    private Sprite[]    originalImages;
    public GameObject ButtonVideo;
    public Text PlayVideo;
    public Image ButtonImage;
    public Text NbrHints;
    
    /// <summary>
    /// The cached inspector scales and sprites are the targets that the Update lerp and the
    /// no-color toggle restore.
    /// </summary>
    void    Awake()
    {
        originalButtonScales = new Vector3[ButtonTransforms.Length];
        for (int i = 0; i < ButtonTransforms.Length; i++)
        {
            originalButtonScales[i] = ButtonTransforms[i].transform.localScale;
        }        
        originalImages = new Sprite[Buttons.Length];
        for (int i = 0; i < originalImages.Length; i++)
        {
            originalImages[i] = Buttons[i].sprite;
        }
    }

    public Button NewsButton;
    
    void    OnEnable()
    {
        Panel.color = Resources.Instance().PanelColors[0];
        for (int i = 0; i < ButtonTransforms.Length; i++)
        {
            ButtonTransforms[i].transform.localScale = Vector3.zero;
        }        
        UpdateColorMode();

        // firstTime is persisted. While it is still false a message view is requested, and then it
        // is set, so the request comes only on the first opening once the data is saved.
        if (!Main.Persistent.Data.firstTime)
        {
            Main.Persistent.Data.messageViewRequested = true;
        }
        Main.Persistent.Data.firstTime = true;
        
        // Resets every icon that the guide pulse in Update may have left at a partial scale.
        for (int i = 0; i < Icons.Length; i++)
        {
            Icons[i].transform.localScale = Vector3.one;
        }
        textTimeUpdated = 1;
        ButtonVideo.SetActive(false);
        NbrHints.text = Localization.Instance().GetText(Localization.TextID.HintIcon) + " x " + Main.Persistent.Data.NbrHints;

        int heart = Main.GetHeartLevelsCount();
        int hard = Main.GetHardLevelsCount();
        int hardcore = Main.GetHardcoreLevelsCount();
        // Each count is divided by 500 and shown as a percentage with up to two decimals: 123
        // gives 0.246, printed as 24.6%, and 0 prints 0%.
        LevelEasyCompletion.text = ((float)heart / 500.0f).ToString("#0.##%");
        LevelHardCompletion.text = ((float)hard / 500.0f).ToString("#0.##%");
        LevelHard2Completion.text = ((float)hardcore / 500.0f).ToString("#0.##%");

        // When shareware is set, icons 1, 2, 3 and 5 and buttons 1 to 4 turn grey; only their
        // color is changed here.
        var color = Main.shareware ? Color.gray : Color.white;
        
        Icons[1].color = color;
        Buttons[1].color = color;
        
        Icons[2].color = color;
        Buttons[2].color = color;

        Icons[3].color = color;
        Buttons[3].color = color;
        
        Icons[5].color = color;
        Buttons[4].color = color;
    }
    
    private void UpdateColorMode()
    {
        bool nocolor = Main.Instance().IsNoColor();

        for (int i = 0; i < originalImages.Length; i++)
        {
            Buttons[i].sprite = nocolor ? Resources.Instance().NoColor : originalImages[i];
        }
    }

    public Text LevelEasyCompletion;
    public Text LevelHardCompletion;
    public Text LevelHard2Completion;
    
    void    Start()
    {
        Icons[0].text = Localization.Instance().GetText(Localization.TextID.TutorialsIcon);
        Icons[1].text = Localization.Instance().GetText(Localization.TextID.DailyIcon);
        Icons[2].text = Localization.Instance().GetText(Localization.TextID.NewsIcon);
        Icons[3].text = Localization.Instance().GetText(Localization.TextID.QuickIcon);
        Icons[4].text = Localization.Instance().GetText(Localization.TextID.HomeIcon);
        Icons[5].text = Localization.Instance().GetText(Localization.TextID.TimerIcon);
        Icons[6].text = Localization.Instance().GetText(Localization.TextID.EasyIcon);
        Icons[7].text = Localization.Instance().GetText(Localization.TextID.TopHardIcon);
        Icons[8].text = Localization.Instance().GetText(Localization.TextID.HardNoDeltaIcon);
    }

    private float textTimeUpdated;
        
    void    Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.GameModeTitle));
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            Main.Instance().OnMainMenu();
        }
        // With t = deltaTime × 2 the panel closes about 3% of the gap to the second color per
        // frame at 60 fps, about 87% of it after one second.
        Panel.color = Color.Lerp(Panel.color, Resources.Instance().PanelColors[1], Time.deltaTime * 2); 

        for (int i = 0; i < ButtonTransforms.Length; i++)
        {
            ButtonTransforms[i].transform.localScale = Vector3.Lerp(ButtonTransforms[i].transform.localScale, originalButtonScales[i], originalButtonScales[i].x * Time.deltaTime * 8);
        }        

        // Guide chain: only the first unmet step pulses. The order is tutorial (icon 0),
        // heartLevelTried (icon 6), daily and news (icons 1 and 2, each until tried),
        // levels500Tried (icons 7 and 8), then quickLevelsTried (icons 3 and 5).
        if (!Main.Persistent.Data.tutorialDone)
        {
            Icons[0].transform.localScale = Utilities.HelperClick();
        }
        else if (!Main.Persistent.Data.heartLevelTried)
        {
            if (!Main.Persistent.Data.heartLevelTried)
            {
                Icons[6].transform.localScale = Utilities.HelperClick();
            }        
        }
        else if (!Main.Persistent.Data.dailyLevelTried || !Main.Persistent.Data.newsLevelTried)
        {
            if (!Main.Persistent.Data.dailyLevelTried)
            {
                Icons[1].transform.localScale = Utilities.HelperClick();
            }
            if (!Main.Persistent.Data.newsLevelTried)
            {
                // GameNewsMenu sets newsLevelTried when it opens, which ends this pulse.
                Icons[2].transform.localScale = Utilities.HelperClick();
            }
        }
        else if (!Main.Persistent.Data.levels500Tried)
        {
            Icons[7].transform.localScale = Utilities.HelperClick();
            Icons[8].transform.localScale = Utilities.HelperClick();
        }
        else if (!Main.Persistent.Data.quickLevelsTried)
        {
            Icons[3].transform.localScale = Utilities.HelperClick();
            Icons[5].transform.localScale = Utilities.HelperClick();
        }
        
        // Same one-second video-button refresh as the in-game menu; the value of 1 set in OnEnable
        // forces a refresh on the first frame.
        textTimeUpdated += Time.deltaTime;
        if(textTimeUpdated >= 1)
        {
            textTimeUpdated--;
            System.TimeSpan timeSpan = System.DateTime.Now - Main.Persistent.Data.lastVideoPlayed;
            if(timeSpan.TotalHours >= 0)
            {              
                PlayVideo.text = Localization.Instance().GetText(Main.Instance().IsHeartLevelsCompleted() ? Localization.TextID.DevIcon : Localization.TextID.DrevIcon);
                ButtonImage.color = Resources.Instance().MessageColors[1];
            }
            else
            {
                // The span is negative here, so its parts are negated to print a positive
                // countdown: 30 min 5 s left gives 00:30:05.
                var seconds  = -timeSpan.Seconds;
                var minutes  = -timeSpan.Minutes;
                var hours    = -timeSpan.Hours;
                PlayVideo.text = Localization.Instance().GetText(Localization.TextID.NextUpdateIcon) + "  " +  string.Format ("{0:00}:{1:00}:{2:00}", hours, minutes, seconds) + "  " + Localization.Instance().GetText(Localization.TextID.MovieIcon);
                ButtonImage.color = Resources.Instance().MessageColors[0] * 0.5f;
            }
        }
    }
}
