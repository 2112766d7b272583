/*
 * Builds a scrolling list for choosing the news language. Each opening clears the list, adds a few
 * suggested Prefab1 entries picked by the device's system language, then one Prefab0 entry per
 * newsLang name. Every entry is wired to its LangItemController click handler with its index as
 * Id. Mouse callbacks record the last drag step, and Update keeps applying it as momentum while it
 * decays.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class LocalizationMenu : MonoBehaviour
{
    public Text Title;
    public Text Back;
    public Text Current;
    public GameObject ContentPanel;
    public GameObject   Prefab0;
    public GameObject   Prefab1;
    public ScrollRect scrollRect;
    public GameObject next;
    
    void    Start()
    {
        Back.text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
    }
    
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children can be enumerated while they
    /// are destroyed. Without this clear, every opening would append another copy of the list. A
    /// value of 1 puts a default bottom-to-top scrollbar at the top, and zeroing deltaY stops
    /// leftover momentum.
    /// </summary>
    private void ResetContent()
    {
        foreach (var item in ContentPanel.transform)
        { 
            Destroy(((Transform)item).gameObject);
        }
        deltaY = 0;
        lastY = scrollRect.verticalScrollbar.value = 1;
    }

    /// <summary>
    /// id indexes newsLang directly, so it must be in range or the call throws.
    /// </summary>
    private void Add(int id)
    {
        var go = GameObject.Instantiate(Prefab1);
        var item = go.GetComponent<LangItemController>();
        item.Id = id;
        item.Name.text = Localization.newsLang[id];
        // SetParent keeps world scale by default, so local scale is forced back to one to undo any
        // canvas scaling.
        go.transform.SetParent(ContentPanel.transform);
        go.transform.localScale = Vector3.one;
        var button = go.GetComponent<Button>();
        button.onClick.AddListener(item.TaskOnClick);
    }
    
    void    OnEnable()
    {
        ResetContent();
        // The next button appears only once a language has already been chosen.
        next.SetActive(Main.Persistent.Data.langSelected);
        Current.text = Localization.Instance().GetText(Localization.TextID.NewsIcon) + "  " + Localization.newsLang[(int)Main.Persistent.Data.lang] + "  " + Localization.Instance().GetText(Localization.TextID.NewsIcon);

        // Suggestions appear above the full list. Languages with no case here, and Unknown, add
        // none.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans:
                Add(30);
                Add(47);
                Add(30);
                break;
            case SystemLanguage.Arabic:
                Add(71);
                Add(28);
                Add(72);
                Add(69);
                Add(70);
                Add(72);
                Add(73);
                break;
            case SystemLanguage.Bulgarian:
                Add(59);
                break;
            case SystemLanguage.Chinese:
                Add(77);
                Add(80);
                break;
            case SystemLanguage.Czech:
                Add(8);
                break;
            case SystemLanguage.Dutch:
                Add(2);
                Add(3);
                Add(31);
                break;
            case SystemLanguage.English:
                Add(53);
                Add(52);
                Add(1);
                Add(6);
                Add(20);
                Add(32);
                break;
            case SystemLanguage.French:
                Add(7);
                Add(3);
                Add(16);
                Add(28);
                Add(42);
                Add(43);
                Add(48);
                break;
            case SystemLanguage.German:
                Add(2);
                Add(3);
                Add(12);
                Add(35);
                Add(42);
                Add(48);
                break;
            case SystemLanguage.Greek:
                Add(58);
                break;
            case SystemLanguage.Hungarian:
                Add(26);
                Add(35);
                break;
            case SystemLanguage.Italian:
                Add(22);
                Add(42);
                Add(48);
                break;
            case SystemLanguage.Japanese:
                Add(79);
                break;
            case SystemLanguage.Korean:
                Add(76);
                break;
            case SystemLanguage.Norwegian:
                Add(34);
                break;
            case SystemLanguage.Polish:
                Add(39);
                break;
            case SystemLanguage.Portuguese:
                Add(5);
                Add(40);
                break;
            case SystemLanguage.Romanian:
                Add(41);
                break;
            case SystemLanguage.Russian:
                Add(60);
                break;
            case SystemLanguage.SerboCroatian:
                Add(61);
                break;
            case SystemLanguage.Slovak:
                Add(46);
                break;
            case SystemLanguage.Slovenian:
                Add(35);
                Add(45);
                break;
            case SystemLanguage.Spanish:
                Add(0);
                Add(9);
                Add(10);
                Add(11);
                Add(14);
                Add(29);
                Add(37);
                Add(55);
                break;
            case SystemLanguage.Swedish:
                Add(49);
                break;
            case SystemLanguage.Thai:
                Add(75);
                break;
            case SystemLanguage.Turkish:
                Add(51);
                break;
            case SystemLanguage.Ukrainian:
                Add(62);
                Add(63);
                break;
            case SystemLanguage.ChineseSimplified:
                Add(77);
                break;
            case SystemLanguage.ChineseTraditional:
                Add(77);
                break;
            case SystemLanguage.Vietnamese:
                Add(56);
                break;
            case SystemLanguage.Unknown:
                break;
        }
        
        // Each entry's Id equals its newsLang index, so the click handler receives the position in
        // that array.
        for (int i = 0; i < Localization.newsLang.Length; i++)
        {
            var go = GameObject.Instantiate(Prefab0);
            var item = go.GetComponent<LangItemController>();
            item.Id = i;
            item.Name.text = Localization.newsLang[i];
            go.transform.SetParent(ContentPanel.transform);
            go.transform.localScale = Vector3.one;
            var button = go.GetComponent<Button>();
            button.onClick.AddListener(item.TaskOnClick);
        }
        
    }

    /// <summary>
    /// Unity calls this every frame while the mouse stays down after clicking this object's
    /// collider, so lastY ends as the scrollbar value of the last drag frame.
    /// </summary>
    private void OnMouseDrag()
    {
        deltaY = 0;
        lastY = scrollRect.verticalScrollbar.value;
    }
    
    private void OnMouseUp()
    {
        // The release stores the last frame's scroll step as momentum: a lastY of 0.50 and a value
        // of 0.52 give a deltaY of 0.02.
        deltaY = scrollRect.verticalScrollbar.value - lastY; 
    }
    
    private float deltaY;
    private float lastY;    
    
    void    Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.GameLanguageTitle));
        // Each frame the step is added, then shrunk by Lerp toward 0 with t = deltaTime, about
        // 1.7% per frame at 60 fps. Reaching either end of the bar stops it at once.
        scrollRect.verticalScrollbar.value += deltaY;
        deltaY = Mathf.Lerp(deltaY, 0, Time.deltaTime);
        if (scrollRect.verticalScrollbar.value <= 0 || scrollRect.verticalScrollbar.value >= 1)
        {
            deltaY = 0;
        }
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            // Until a language has been chosen, Escape goes to the main menu instead of the
            // options screen.
            if (Main.Persistent.Data.langSelected)
            {
                Main.Instance().OnOptions();            
            }
            else
            {
                Main.Instance().OnMainMenu();            
            }
        }
    }        
    
}
