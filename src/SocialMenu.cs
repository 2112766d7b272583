/*
 * Runs the social hub screen. Awake saves button scales and sprites, OnEnable rebuilds the player
 * name line and collapses the buttons and mail badge, and Update grows them back, applies colour
 * mode and refreshes the badge every frame. Persistent data is saved on disable, and Escape
 * returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialMenu : MonoBehaviour
{
    #region Public member variables

    public Text[] Icons;
    public Text Title, PlayerName;
    public Text EnvelopCount;
    public Transform[] ButtonTransforms;
    private Vector3[] originalButtonScales;
    public Image[] Buttons;
    private Sprite[] originalImages;

    #endregion

    #region Private member methods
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
    

    void OnEnable()
    {
        // Built on every enable, not once, so a changed player name appears each time the menu
        // opens.
        PlayerName.text = 
            Localization.Instance().GetText(Localization.TextID.StatsIcon) + " "+
            Resources.Instance().GetPlayerName() + " " +
            Resources.GetCurrentPlatformIcon();
        
        for (int i = 0; i < ButtonTransforms.Length; i++)
            ButtonTransforms[i].transform.localScale = Vector3.zero;
        UpdateColorMode();

        // Starts at zero so Update can grow the badge in at t = deltaTime * 4.
        EnvelopCount.transform.localScale = Vector3.zero;
    }

    void OnDisable()
    {
        
        Main.Persistent.Save();
    }
    
    
    void UpdateColorMode()
    {
        bool nocolor = Main.Instance().IsNoColor();
        for (int i = 0; i < this.originalImages.Length; i++)
            Buttons[i].sprite = nocolor ? Resources.Instance().NoColor : this.originalImages[i];
    }
    

    void Start()
    {
        // Icons needs at least five entries, filled by index.
        Icons[0].text = Localization.Instance().GetText(Localization.TextID.StatsIcon);
        Icons[1].text = Localization.Instance().GetText(Localization.TextID.TrophyIcon);
        Icons[2].text = Localization.Instance().GetText(Localization.TextID.WorldStats);
        Icons[3].text = Localization.Instance().GetText(Localization.TextID.MessagesIcon);
        Icons[4].text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
    }

    void Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().
            GetText(Localization.TextID.SocialTitle));

        UpdateColorMode();

        if (Input.GetKeyUp(KeyCode.Escape))
            Main.Instance().OnMainMenu();

        // With an authored x scale of 1 at 60 fps the factor is about 0.13 per frame; Vector3.Lerp
        // clamps it at 1.
        float localScaleFactor = 8 * Time.deltaTime;
        for (int i = 0; i < ButtonTransforms.Length; i++)
            ButtonTransforms[i].transform.localScale = 
                Vector3.Lerp(ButtonTransforms[i].transform.localScale,
                    this.originalButtonScales[i],
                    originalButtonScales[i].x * localScaleFactor);
        EnvelopCount.transform.localScale = Vector3.Lerp(
            EnvelopCount.transform.localScale, Vector3.one, Time.deltaTime * 4f);

        CheckForMails();
    }
    #endregion    
}
