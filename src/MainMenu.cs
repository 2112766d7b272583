/*
 * Drives the main menu screen. Awake records each button's authored scale and sprite, OnEnable
 * resets the title, panel colour, button scales and mail badge, and Update animates them back
 * every frame. The title is revealed character by character from the localized game title and is
 * shown in full once Audio.Instance().GetTime() reaches 1.2. Update also plays one intro sound per
 * enable, pulses a hint icon chosen from persistent flags, and refreshes the badge and colour
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class MainMenu : MonoBehaviour
{
    #region Public member variables

    public Text Title, PlayerName;
    public Image Panel;
    public Button ExitButton;
    public Text[] Icons;
    public Text EnvelopCount;
    public Transform[] ButtonTransforms;
    /// <summary>
    /// Authored scales captured in Awake; Update eases each button back to these after OnEnable
    /// collapses them to zero.
    /// </summary>
    private Vector3[] originalButtonScales;
    /// <summary>
    /// intro is the partly revealed title shown each frame; refIntro holds the full localized title
    /// it converges to.
    /// </summary>
    private char[] intro, refIntro;
    public Image[] Buttons;
    private Sprite[] originalImages;
    /// <summary>
    /// Cleared in OnEnable so the intro sound branch in Update runs once each time the menu is
    /// shown.
    /// </summary>
    private bool introSoundLaunched;

    #endregion

    #region Private member methods

    /// <summary>
    /// Unity calls Awake before OnEnable, so both snapshot arrays exist before OnEnable and
    /// UpdateColorMode read them.
    /// </summary>
    void Awake()
    {
        this.originalButtonScales = new Vector3[ButtonTransforms.Length];
        for (int i = 0; i < ButtonTransforms.Length; i++)
            this.originalButtonScales[i] = ButtonTransforms[i].transform.localScale;

        this.originalImages = new Sprite[Buttons.Length];
        for (int i = 0; i < this.originalImages.Length; i++)
            this.originalImages[i] = Buttons[i].sprite;

        EnvelopCount.text = "";
    }
    

    /// <summary>
    /// The badge shows the envelope count only when it is positive and firstTime is set; otherwise
    /// its text is empty.
    /// </summary>
    private void CheckForMails()
    {
        int mailsCount = Main.Instance().GetEnvelopeCount();
        if (mailsCount > 0)
            EnvelopCount.text = mailsCount.ToString();
        else
            EnvelopCount.text = "";

        if (!Main.Persistent.Data.firstTime)
            EnvelopCount.text = "";
    }
    

    void OnEnable()
    {
        introSoundLaunched = false;
        refIntro = Localization.Instance().GetText(
            Localization.TextID.GameTitle).ToCharArray();
        // A fresh zero-filled array on each enable restarts the reveal, and every slot starts at
        // or below its target, which the averaging in Update needs.
        intro = new char[refIntro.Length];
        Title.text = "";
        Panel.color = Resources.Instance().PanelColors[0];
        for (int i = 0; i < ButtonTransforms.Length; i++)
            ButtonTransforms[i].transform.localScale = Vector3.zero;

        Color col = Main.shareware ? Color.gray : Color.white;
        Icons[1].color = col;
        Buttons[1].color = col;

        if (Main.shareware)
            Icons[3].text = Localization.Instance().GetText(Localization.TextID.CartIcon);
        else
            Icons[3].text = Localization.Instance().GetText(Localization.TextID.SmileIcon);
        
        
        UpdateColorMode();
        CheckForMails();
        EnvelopCount.transform.localScale = Vector3.zero;
    }
    

    void UpdateColorMode()
    {
        // With no-colour mode on, every button shows the single NoColor sprite; turning it off
        // restores the sprites saved in Awake.
        bool nocolor = Main.Instance().IsNoColor();
        for (int i = 0; i < originalImages.Length; i++)
            Buttons[i].sprite = nocolor ? Resources.Instance().NoColor : originalImages[i];
    }
    

    void Start()
    {
        Title.text = "";
        PlayerName.text = Localization.Instance().GetText(Localization.TextID.StatsIcon) + " "+
                          Resources.Instance().GetPlayerName() + " " +
                          Resources.GetCurrentPlatformIcon();
        Icons[0].text = Localization.Instance().GetText(Localization.TextID.PlayIcon);
        Icons[1].text = Localization.Instance().GetText(Localization.TextID.QuickIcon);
        Icons[2].text = Localization.Instance().GetText(Localization.TextID.MessagesIcon);
        Icons[3].text = Localization.Instance().GetText(Localization.TextID.CartIcon);
        Icons[4].text = Localization.Instance().GetText(Localization.TextID.QuitIcon);
        Icons[5].text = Localization.Instance().GetText(Localization.TextID.FriendsIcon);
        Icons[6].text = Localization.Instance().GetText(Localization.TextID.OptionsIcon);
        Icons[7].text = Localization.Instance().GetText(Localization.TextID.HelpIcon);
        Icons[8].text = Localization.Instance().GetText(Localization.TextID.ShareIcon);

        Icons[0].transform.localScale = Vector3.one;
        // This check decides the final Icons[3] text, replacing the CartIcon assigned a few lines
        // above.
        if (Main.shareware)
            Icons[3].text = Localization.Instance().GetText(Localization.TextID.CartIcon);
        else
            Icons[3].text = Localization.Instance().GetText(Localization.TextID.SmileIcon);
    }

    void Update()
    {
        UpdateColorMode();
        // Runs once per enable. A deep-link arrival only clears its flag and plays nothing;
        // otherwise a pending message view whose sound has not played yet plays the email cue and
        // pops the badge to 1.5 scale, and any other case plays the main menu sound.
        if (!this.introSoundLaunched)
        {
            this.introSoundLaunched = true;
            if (Main.Instance().fromDeeplink)
                Main.Instance().fromDeeplink = false;
            else
            {
                if (Main.Persistent.Data.messageViewRequested &&
                    !Main.Persistent.Data.messageSoundsPlayed)
                {
                    Main.Persistent.Data.messageSoundsPlayed = true;
                    EnvelopCount.transform.localScale = Vector3.one * 1.5f;
                    Audio.Instance().OnEmail();
                }
                else
                    Audio.Instance().OnMainMenu();
            }
        }

        // Pulses one hint icon: Play when firstTime is false, otherwise Messages if a view is
        // pending, else the shop icon in shareware.
        if (!Main.Persistent.Data.firstTime)
        {
            Icons[0].transform.localScale = Utilities.HelperClick();
        }
        else
        {
            if (Main.Persistent.Data.messageViewRequested)
            {
                Icons[2].transform.localScale = Utilities.HelperClick();
            }
            else if (Main.shareware)
                Icons[3].transform.localScale = Utilities.HelperClick();
        }

        // Before 1.2, two random slots per frame move halfway toward their target, rounded up: 0
        // toward 'A' (65) goes 33, 49, 57, 61, 63, 64, 65. The +1 lets a slot one below its target
        // reach it.
        if (Audio.Instance().GetTime() >= 1.2f)
            this.intro = this.refIntro;
        else
        {
            for (int i = 0; i < 2; i++)
            {
                int index = UnityEngine.Random.Range(0, refIntro.Length);
                if (intro[index] != refIntro[index])
                    intro[index] = (char)((intro[index] + refIntro[index] + 1) >> 1);
            }
        }
        Title.text = AchievementsMenu.CheckAndUpdateNotification(new string(intro));
        Panel.color = Color.Lerp(Panel.color, 
            Resources.Instance().PanelColors[1], 
            Time.deltaTime * 2.0f);        
        // The lerp factor grows with the button's authored x scale; with x = 1 at 60 fps it is
        // about 0.13 per frame, and Vector3.Lerp clamps it at 1.
        float localScaleFactor = 8 * Time.deltaTime;
        for (int i = 0; i < ButtonTransforms.Length; i++)
            ButtonTransforms[i].transform.localScale = 
                Vector3.Lerp(ButtonTransforms[i].transform.localScale,
                    this.originalButtonScales[i],
                    originalButtonScales[i].x * localScaleFactor);
        // Eases the badge toward unit scale, up from zero after OnEnable or down from the 1.5 pop.
        EnvelopCount.transform.localScale = Vector3.Lerp(
            EnvelopCount.transform.localScale, Vector3.one, Time.deltaTime * 4f);

        CheckForMails();

    }
    
    #endregion
}
