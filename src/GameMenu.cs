/*
 * Drives the in-game menu: each opening regrows the buttons from zero scale, labels the mode icon
 * from the current mode or news category, and shows the hint count. Each frame Update refreshes
 * the toggle labels and the no-color sprites. It also pulses the hint icon until a hint is tried,
 * and once per second shows the video button as ready or as a countdown. Escape returns to the
 * game, and closing the menu saves persistent data.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    public Text[] Icons;
    public Text Title;
    public Transform[]   ButtonTransforms;
    private Vector3[]    originalButtonScales;
    public Image[] Buttons;
    private Sprite[]     originalImages;
    public GameObject ButtonVideo;
    public Text PlayVideo;
    public Image ButtonImage;
    public Text NbrHints;
    
    /// <summary>
    /// Caches the inspector scales and sprites before the first OnEnable sets the scales to zero.
    /// Update lerps back toward these values, so caching after that would leave every button stuck
    /// at zero size.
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
    
    void    OnEnable()
    {
        for (int i = 0; i < ButtonTransforms.Length; i++)
        {
            // Starting from zero makes every button grow back in through the lerp in Update each
            // time the menu opens.
            ButtonTransforms[i].transform.localScale = Vector3.zero;
        }        
        UpdateColorMode();
        // Update may have left the hint icon mid-pulse when the menu last closed, so its scale is
        // restored. In tutorials it is drawn at half brightness, and multiplying by 0.5 also
        // halves its alpha.
        Icons[1].transform.localScale = Vector3.one;
        Icons[1].color = Main.Instance().IsTutorial() ? Color.white * 0.5f : Color.white;
        // Starting at 1 makes the first Update pass the one-second check at once, so the video
        // button text appears on the first frame rather than a second later.
        textTimeUpdated = 1;
        ButtonVideo.SetActive(false);
        // Written only here, so the count shown is the one at the moment the menu opens.
        NbrHints.text = Localization.Instance().GetText(Localization.TextID.HintIcon) + " x " + Main.Persistent.Data.NbrHints;
        // Tutorials, Quick and Timer share one label, News picks one per category, and any other
        // mode falls back to the back icon. The inner switch has no default, so an unlisted
        // category keeps the old text.
        switch(Main.Instance().GetMode())
        {
            case Main.Mode.Tutorials:
            case Main.Mode.Quick:
            case Main.Mode.Timer:
                Icons[3].text = Localization.Instance().GetText(Localization.TextID.GameModeIcon);
                break;
            case Main.Mode.Easy:
                Icons[3].text = Localization.Instance().GetText(Localization.TextID.EasyIcon);
                break;
            case Main.Mode.TopHard:
                Icons[3].text = Localization.Instance().GetText(Localization.TextID.TopHardIcon);
                break;
            case Main.Mode.HardNoDelta:
                Icons[3].text = Localization.Instance().GetText(Localization.TextID.HardNoDeltaIcon);
                break;
            case Main.Mode.Daily:
                Icons[3].text = Localization.Instance().GetText(Localization.TextID.DailyIcon);
                break;
            case Main.Mode.News:
                switch(Main.Instance().GetNews())
                {
                    case Main.News.World:
                        Icons[3].text = Localization.Instance().GetText(Localization.TextID.WorldIcon);
                        break;
                    case Main.News.Local:
                        Icons[3].text = Localization.Instance().GetText(Localization.TextID.LocalIcon);
                        break;
                    case Main.News.Business:
                        Icons[3].text = Localization.Instance().GetText(Localization.TextID.BusinessIcon);
                        break;
                    case Main.News.Technology:
                        Icons[3].text = Localization.Instance().GetText(Localization.TextID.TechnologyIcon);
                        break;
                    case Main.News.Entertainment:
                        Icons[3].text = Localization.Instance().GetText(Localization.TextID.EntertainmentIcon);
                        break;
                    case Main.News.Sports:
                        Icons[3].text = Localization.Instance().GetText(Localization.TextID.SportsIcon);
                        break;
                    case Main.News.Science:
                        Icons[3].text = Localization.Instance().GetText(Localization.TextID.ScienceIcon);
                        break;
                    case Main.News.Health:
                        Icons[3].text = Localization.Instance().GetText(Localization.TextID.HealthIcon);
                        break;
                }
                break;
            case Main.Mode.Message:
                Icons[3].text = Localization.Instance().GetText(Localization.TextID.MessagesIcon);
                break;
            default:
                Icons[3].text = Localization.Instance().GetText(Localization.TextID.BackIcon);
                break;
        }        
    }

    /// <summary>
    /// Every close writes the persistent data, so changes made while the menu was open are stored.
    /// </summary>
    void    OnDisable()
    {
        Main.Persistent.Save();
    }
    
    /// <summary>
    /// Runs from OnEnable and every Update, so toggling no-color mode swaps each button to the
    /// shared NoColor sprite, or back to its cached original, without reopening the menu.
    /// </summary>
    private void UpdateColorMode()
    {
        bool nocolor = Main.Instance().IsNoColor();

        for (int i = 0; i < originalImages.Length; i++)
        {
            Buttons[i].sprite = nocolor ? Resources.Instance().NoColor : originalImages[i];
        }
    }    
    
    void    Start()
    {
        // Static labels are set once. Index 3 is set per mode in OnEnable, and 5, 6 and 8 are set
        // again each frame because they follow toggles. Icons needs at least nine entries.
        Icons[0].text = Localization.Instance().GetText(Localization.TextID.HomeIcon);
        Icons[1].text = Localization.Instance().GetText(Localization.TextID.HintIcon);
        Icons[2].text = Localization.Instance().GetText(Localization.TextID.RefreshIcon);
        Icons[4].text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
        Icons[7].text = Localization.Instance().GetText(Localization.TextID.InfoIcon);      
        Icons[5].text = Localization.Instance().GetText(Main.Instance().IsNoColor()? Localization.TextID.ColorIconDisabled : Localization.TextID.ColorIconEnabled);
        Icons[6].text = Localization.Instance().GetText(Main.Instance().IsBatterySafeMode() ? Localization.TextID.SafeIconDisabled : Localization.TextID.SafeIconEnabled);
        Icons[8].text = Localization.Instance().GetText(Main.Instance().IsMuteVolume() ? Localization.TextID.MuteIconDisabled : Localization.TextID.MuteIconEnabled);
    }
    
    /// <summary>
    /// Seconds counted toward the next video-button refresh; reduced by 1 at each refresh.
    /// </summary>
    private float textTimeUpdated;
        
    void    Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.GameConfigTitle));
        // Outside tutorials, the hint icon pulses until hintTried is set, which MagicMenu does
        // when it opens.
        if (!Main.Instance().IsTutorial())
        {
            Main.Instance().CheckForAds();
            if (!Main.Persistent.Data.hintTried)
            {
                Icons[1].transform.localScale = Utilities.HelperClick();
            }
        }
        Icons[5].text = Localization.Instance().GetText(Main.Instance().IsNoColor()? Localization.TextID.ColorIconDisabled : Localization.TextID.ColorIconEnabled);
        Icons[6].text = Localization.Instance().GetText(Main.Instance().IsBatterySafeMode() ? Localization.TextID.SafeIconDisabled : Localization.TextID.SafeIconEnabled);
        Icons[8].text = Localization.Instance().GetText(Main.Instance().IsMuteVolume() ? Localization.TextID.MuteIconDisabled : Localization.TextID.MuteIconEnabled);
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            Main.Instance().OnBackToGame();
        }
        
        for (int i = 0; i < ButtonTransforms.Length; i++)
        {
            // The blend factor scales with the target's x size. For a scale of 1 at 60 fps it is
            // about 0.13, closing roughly 13% of the gap each frame. Lerp clamps it at 1, so a
            // long frame snaps straight to full size.
            ButtonTransforms[i].transform.localScale = Vector3.Lerp(ButtonTransforms[i].transform.localScale, originalButtonScales[i], originalButtonScales[i].x * Time.deltaTime * 8);
        }        

        UpdateColorMode();

        textTimeUpdated += Time.deltaTime;
        // Subtracting 1 instead of resetting keeps the leftover fraction, so refreshes stay about
        // a second apart even when frame times vary.
        if(textTimeUpdated >= 1)
        {
            textTimeUpdated--;
            System.TimeSpan timeSpan = System.DateTime.Now - Main.Persistent.Data.lastVideoPlayed;
            // A non-negative span means the stored time is now or past, so the ready label and
            // color show. A stored time still ahead gives a negative span and a countdown.
            if(timeSpan.TotalHours >= 0)
            {              
                PlayVideo.text = Localization.Instance().GetText(Main.Instance().IsHeartLevelsCompleted() ? Localization.TextID.DevIcon : Localization.TextID.DrevIcon);
                ButtonImage.color = Resources.Instance().MessageColors[1];
            }
            else
            {
                // The span is negative here, so hours, minutes and seconds are negated to print
                // positive, e.g. 1 h 5 min left gives 01:05:00.
                var seconds  = -timeSpan.Seconds;
                var minutes  = -timeSpan.Minutes;
                var hours    = -timeSpan.Hours;
                PlayVideo.text = Localization.Instance().GetText(Localization.TextID.NextUpdateIcon) + "  " +  string.Format ("{0:00}:{1:00}:{2:00}", hours, minutes, seconds) + "  " + Localization.Instance().GetText(Localization.TextID.MovieIcon);
                ButtonImage.color = Resources.Instance().MessageColors[0] * 0.5f;
            }
        }
    }
}
