/*
 * Runs the hint menu over the play screen: each opening hides the game, copies its indicator texts
 * and shows only the hint buttons whose hint flag is unset. It also sets hintTried, and closing
 * the menu shows the game again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicMenu : MonoBehaviour
{
    private static MagicMenu   singleton;
    public Text Title;
    public Text Back;
    public Text[] Hints;
    public Text[] Indicators;
    public GameObject[] HintButtons;
    
    
    /// <summary>
    /// Finds the scene's MagicMenu on first use and caches it. Unity's destroyed-object check makes
    /// it search again after destruction, and it returns null if none exists.
    /// </summary>
    public static MagicMenu    Instance()
    {
        if (!singleton)
        {
            singleton = FindObjectOfType(typeof (MagicMenu)) as MagicMenu;
        }

        return singleton;
    }
    
    void    Start()
    {
        Back.text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
        for (int i = 0; i < Hints.Length; i++)
        {
            Hints[i].text = Localization.Instance().GetText(Localization.TextID.HintIcon);
        }
    }

    void    OnEnable()
    {
        Main.Instance().GetMenu(Main.Menu.Play).SetActive(true);
        Game.Instance().Hide(); 
        for (int i = 0; i < Indicators.Length; i++)
        {
            Indicators[i].text = Game.Instance().Indicators[i].text;
            HintButtons[i].SetActive(!Logic.Instance().IsHintsFlags(i));
        }
        Main.Persistent.Data.hintTried = true;
    }

    void    OnDisable()
    {
        Game.Instance().Show();
    }

    private int count;
    
    void    Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.HintIcon) + " x " + Main.Persistent.Data.NbrHints);
        for (int i = 0; i < Hints.Length; i++)
        {
            // count & 3 cycles from 0 to 3, so one hint pulses per frame in turn. Hints from index
            // 4 on never pulse, and with no hints left the selected one stays at normal size.
            if((count & 3) == i)
            {
                if(Main.Persistent.Data.NbrHints > 0)
                {
                    Hints[i].text = Localization.Instance().GetText(Localization.TextID.HintIcon);
                    Hints[i].transform.localScale = Utilities.HelperClick();
                }
                else
                {
                    Hints[i].transform.localScale = Vector3.one;
                }
            }
        }
        count++;
    }     
}
