/*
 * Runs the options screen. Awake snapshots button scales and sprites, OnEnable collapses the
 * buttons, and Update grows them back while refreshing the title and the colour, battery and mute
 * labels from Main's current settings every frame. Persistent data is saved whenever the menu is
 * disabled, and Escape returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour
{
    #region Public member variables

    public Text[] Icons;
    public Text Title;
    public Transform[] ButtonTransforms;
    private Vector3[] originalButtonScales;
    public Image[] Buttons;
    private Sprite[] originalImages;
    public Button LocalizationButton;
    
    #endregion
    
    #region Private member methods

    void Awake()
    {
        this.originalButtonScales = new Vector3[ButtonTransforms.Length];
        for (int i = 0; i < ButtonTransforms.Length; i++)
            this.originalButtonScales[i] = ButtonTransforms[i].transform.localScale;

        this.originalImages = new Sprite[Buttons.Length];
        for (int i = 0; i < this.originalImages.Length; i++)
            this.originalImages[i] = Buttons[i].sprite;
    }

    void OnEnable()
    {
        for (int i = 0; i < ButtonTransforms.Length; i++)
            ButtonTransforms[i].transform.localScale = Vector3.zero;

        UpdateColorMode();
    }

    /// <summary>
    /// Saving on disable keeps any setting changed here, whichever way the menu is left.
    /// </summary>
    void OnDisable()
    {
        Main.Persistent.Save();
    }

    
    /// <summary>
    /// With no-colour mode on, every button shows the shared NoColor sprite; turning it off
    /// restores the sprites saved in Awake.
    /// </summary>
    void UpdateColorMode()
    {
        bool nocolor = Main.Instance().IsNoColor();
        for (int i = 0; i < this.originalImages.Length; i++)
            Buttons[i].sprite = nocolor ? Resources.Instance().NoColor : this.originalImages[i];
    }


    void Start()
    {
        Icons[0].text = Localization.Instance().GetText(Localization.TextID.StoreIcon);
        Icons[1].text = Localization.Instance().GetText(Localization.TextID.LanguageIcon);
        Icons[2].text = Localization.Instance().GetText(Localization.TextID.EmailIcon);
        Icons[3].text = Localization.Instance().GetText(Localization.TextID.TintIcon);
        Icons[4].text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
        
        // Icons needs at least nine entries; indexes 5, 6 and 8 are toggle labels that Update also
        // refreshes.
        Icons[5].text = Localization.Instance().GetText(Main.Instance().IsNoColor() ? 
            Localization.TextID.ColorOff : Localization.TextID.ColorOn);
        
        Icons[6].text = Localization.Instance().GetText(Main.Instance().IsBatterySafeMode() ? 
            Localization.TextID.BatteryOn : Localization.TextID.BatteryOff);

        Icons[7].text = Localization.Instance().GetText(Localization.TextID.InfoIcon);
        Icons[8].text = Localization.Instance().GetText(Main.Instance().IsMuteVolume() ? 
            Localization.TextID.SpeakerOn : Localization.TextID.SpeakerOff);
    }

    void Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(
            Localization.Instance().GetText(
            Localization.TextID.OptionsTitle));

        // Re-reading the settings each frame lets a label flip as soon as a button changes its
        // setting, with no callback into this menu.
        Icons[5].text = Localization.Instance().GetText(Main.Instance().IsNoColor() ? 
            Localization.TextID.ColorOff : Localization.TextID.ColorOn);
        
        Icons[6].text = Localization.Instance().GetText(Main.Instance().IsBatterySafeMode() ? 
            Localization.TextID.BatteryOn : Localization.TextID.BatteryOff);

        Icons[8].text = Localization.Instance().GetText(Main.Instance().IsMuteVolume() ? 
            Localization.TextID.SpeakerOn : Localization.TextID.SpeakerOff);

        if (Input.GetKeyUp(KeyCode.Escape))
            Main.Instance().OnMainMenu();

        // Same easing as the main menu: the button's authored x scale times 8 * deltaTime, clamped
        // by Vector3.Lerp.
        float localScaleFactor = 8 * Time.deltaTime;
        for (int i = 0; i < ButtonTransforms.Length; i++)
            ButtonTransforms[i].transform.localScale = 
                Vector3.Lerp(ButtonTransforms[i].transform.localScale,
                    this.originalButtonScales[i],
                    originalButtonScales[i].x * localScaleFactor);
        
        UpdateColorMode();
    }
    #endregion    
}
