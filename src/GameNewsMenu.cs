/*
 * Runs the news-category menu: each opening shows the selected news language, resets the panel
 * color and sets the buttons to zero scale. Update then fades the panel and regrows the buttons,
 * as the other menus do. Opening it marks news as tried, which ends the news-icon pulse in the
 * game-mode menu. Escape returns to the game-mode menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameNewsMenu : MonoBehaviour
{
    public Text Title;
    public Image Panel;
    public Text[] Icons;
    public Transform[]   ButtonTransforms;
    private Vector3[]    originalButtonScales;
    public Image[] Buttons;
    private Sprite[]    originalImages;
    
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
    
    public Text Lang;

    void    OnEnable()
    {
        // The name is looked up in newsLang using the persisted language value, so that value must
        // be a valid index. The LanguageIcon text frames the name on both sides.
        Lang.text = Localization.Instance().GetText(Localization.TextID.LanguageIcon) + "  " + Localization.newsLang[(int)Main.Persistent.Data.lang] + "  " + Localization.Instance().GetText(Localization.TextID.LanguageIcon);
        Panel.color = Resources.Instance().PanelColors[0];
        for (int i = 0; i < ButtonTransforms.Length; i++)
        {
            ButtonTransforms[i].transform.localScale = Vector3.zero;
        }        
        UpdateColorMode();
        // Set on every opening; only the first one changes what GameModeMenu's guide shows.
        Main.Persistent.Data.newsLevelTried = true;
    }    
    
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
        // Categories follow the order of the news switch in the in-game menu, with the
        // back-to-mode label at index 4.
        Icons[0].text = Localization.Instance().GetText(Localization.TextID.WorldIcon);
        Icons[1].text = Localization.Instance().GetText(Localization.TextID.LocalIcon);
        Icons[2].text = Localization.Instance().GetText(Localization.TextID.BusinessIcon);
        Icons[3].text = Localization.Instance().GetText(Localization.TextID.TechnologyIcon);
        Icons[4].text = Localization.Instance().GetText(Localization.TextID.GameModeIcon);
        Icons[5].text = Localization.Instance().GetText(Localization.TextID.EntertainmentIcon);
        Icons[6].text = Localization.Instance().GetText(Localization.TextID.SportsIcon);
        Icons[7].text = Localization.Instance().GetText(Localization.TextID.ScienceIcon);
        Icons[8].text = Localization.Instance().GetText(Localization.TextID.HealthIcon);
    }
        
    void    Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.GameNewsTitle));
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            Main.Instance().OnGameModeMenu();
        }
        Panel.color = Color.Lerp(Panel.color, Resources.Instance().PanelColors[1], Time.deltaTime * 2); 

        for (int i = 0; i < ButtonTransforms.Length; i++)
        {
            // The blend factor is target x × deltaTime × 8, so larger buttons settle faster.
            ButtonTransforms[i].transform.localScale = Vector3.Lerp(ButtonTransforms[i].transform.localScale, originalButtonScales[i], originalButtonScales[i].x * Time.deltaTime * 8);
        }        
    }
}
