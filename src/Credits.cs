/*
 * Shows the localized credits text with a reveal effect. On enable, letters, digits, commas,
 * hyphens and char code 233 are replaced by spaces. Each frame, 32 random positions then step
 * halfway toward their source character until the text matches. The first opening also grants one
 * hint through Main.RequestHint and records creditViewed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
    public Text Title;
    public Text Back;
    public Text CreditText;
    public Text Website;
    public Text Home;
    public Text Store;
    public Text Email;

    /// <summary>
    /// Any non-empty value replaces the animated credits text in Update.
    /// </summary>
    public static string _test = "";
    char[] text;
    char[] source;

    void Start()
    {
        Back.text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
        Home.text = Localization.Instance().GetText(Localization.TextID.HomeIcon);
        Store.text = Localization.Instance().GetText(Localization.TextID.StoreIcon);
        Email.text = Localization.Instance().GetText(Localization.TextID.EmailIcon);
        Website.text = Localization.Instance().GetText(Localization.TextID.Website);
    }

    void OnEnable()
    {
        if (!Main.Persistent.Data.creditViewed)
        {
            Main.Instance().RequestHint(1);
            Main.Persistent.Data.creditViewed = true;
        }

        text =Localization.Instance().GetText(Localization.TextID.CreditsInfo).ToCharArray();
        source = Localization.Instance().GetText(Localization.TextID.CreditsInfo).ToCharArray();
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == ',' || c == '-' || c == 233)
            {
                text[i] = ' ';
            }
        }
        CreditText.text = new string(text);
    }

    void Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.CreditsTitle));

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Main.Instance().OnBackMenu();
        }

        for (int i = 0; i < 32; i++)
        {
            int j = UnityEngine.Random.Range(0, text.Length);
            if (text[j] != source[j])
            {
                // Rounding up makes every step move at least one code point, so a space (32)
                // becoming 'A' (65) passes through 49, 57, 61, 63 and 64 before reaching 65.
                text[j] = (char)((text[j] + source[j] + 1) >> 1);
            }
        }
        CreditText.text = _test.Length > 0 ? _test : new string(text);
    }
}
