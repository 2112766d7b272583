/*
 * Fills the in-app store panel. Each offer slot i is matched against Main.products[i] among the
 * store controller's purchasable products, and its label shows the localized description with a
 * price. The price is prefixed by a currency symbol taken from the first slot's ISO code. Populate
 * runs whenever the panel is enabled, and again on the next Update after the static needToBeUpdate
 * flag is set. Update also refreshes the title and hint count every frame and sends Escape back
 * through Main.OnBackMenu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Purchasing;

public class CartMenu : MonoBehaviour
{
    public Text Title;
    public Text Back;
    public Text Hints;

    /// <summary>
    /// Offer labels and button images are parallel arrays: slot i in both refers to
    /// Main.products[i], so Buttons and Main.products need at least as many entries as Offers.
    /// </summary>
    public Text[] Offers;
    public Image[] Buttons;

    /// <summary>
    /// When true, the next Update calls Populate once and clears the flag, so offer labels can be
    /// rebuilt without disabling and re-enabling the panel.
    /// </summary>
    public static bool needToBeUpdate;

    void Start()
    {
        // The close icon is set once at Start; offers are rebuilt on every enable instead.
        Back.text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
    }

    /// <summary>
    /// Rebuilds every offer label from the current store metadata. If the store controller or its
    /// product list is absent, no offer label or button is touched, and the slots keep whatever
    /// text they held before.
    /// </summary>
    void Populate()
    {

        // The hint line reads as the hint icon, " x " and NbrHints, so 12 stored hints show as the
        // icon followed by x 12.
        Hints.text = Localization.Instance().GetText(Localization.TextID.HintIcon) + " x " + Main.Persistent.Data.NbrHints;

        // Declared outside the loop so the symbol found for slot 0 carries over to the later
        // slots. If slot 0 has no metadata it is skipped before the symbol is chosen, and every
        // price stays without a symbol.
        string cursign = "";
        for (int i = 0; i < Offers.Length; i++)
        {
          if (Main.m_StoreController != null && Main.m_StoreController.products != null && Main.m_StoreController.products.all != null)
            {
                ProductMetadata ms = null;
                // Scans all store products without breaking early, so if several purchasable
                // products share the id, the last one wins. ms stays null when none match or none
                // are available for purchase.
                for (int j = 0; j < Main.m_StoreController.products.all.Length; j++)
                {
                    Product p = Main.m_StoreController.products.all[j];
                    if (p != null && p.availableToPurchase && p.definition.id.Equals(Main.products[i]))
                    {
                        ms = p.metadata;
                    }
                }
                // An unmatched slot is blanked, and its button color is left as it was.
                if (ms == null)
                {
                    Offers[i].text = "";
                    continue;
                }
                // The symbol is chosen from slot 0's ISO code only. A code not in the table leaves
                // cursign empty, so the price shows as localizedPrice followed by the code in
                // italics.
                if (i == 0)
                {
                    switch (ms.isoCurrencyCode)
                    {
                        case "ALL": cursign = "Lek"; break;
                        case "AFN": cursign = "؋"; break;
                        case "ARS": cursign = "$"; break;
                        case "AWG": cursign = "ƒ"; break;
                        case "AUD": cursign = "$"; break;
                        case "AZN": cursign = "ман"; break;
                        case "BSD": cursign = "$"; break;
                        case "BBD": cursign = "$"; break;
                        case "BYN": cursign = "Br"; break;
                        case "BZD": cursign = "BZ$"; break;
                        case "BMD": cursign = "$"; break;
                        case "BOB": cursign = "$b"; break;
                        case "BAM": cursign = "KM"; break;
                        case "BWP": cursign = "P"; break;
                        case "BGN": cursign = "лв"; break;
                        case "BRL": cursign = "R$"; break;
                        case "BND": cursign = "$"; break;
                        case "KHR": cursign = "៛"; break;
                        case "CAD": cursign = "$"; break;
                        case "KYD": cursign = "$"; break;
                        case "CLP": cursign = "$"; break;
                        case "CNY": cursign = "¥"; break;
                        case "COP": cursign = "$"; break;
                        case "CRC": cursign = "₡"; break;
                        case "HRK": cursign = "kn"; break;
                        case "CUP": cursign = "₱"; break;
                        case "CZK": cursign = "Kč"; break;
                        case "DKK": cursign = "kr"; break;
                        case "DOP": cursign = "RD$"; break;
                        case "XCD": cursign = "$"; break;
                        case "EGP": cursign = "£"; break;
                        case "SVC": cursign = "$"; break;
                        case "EUR": cursign = "€"; break;
                        case "FKP": cursign = "£"; break;
                        case "FJD": cursign = "$"; break;
                        case "GHS": cursign = "¢"; break;
                        case "GIP": cursign = "£"; break;
                        case "GTQ": cursign = "Q"; break;
                        case "GGP": cursign = "£"; break;
                        case "GYD": cursign = "$"; break;
                        case "HNL": cursign = "L"; break;
                        case "HKD": cursign = "$"; break;
                        case "HUF": cursign = "Ft"; break;
                        case "ISK": cursign = "kr"; break;
                        case "IDR": cursign = "Rp"; break;
                        case "IRR": cursign = "﷼"; break;
                        case "IMP": cursign = "£"; break;
                        case "ILS": cursign = "₪"; break;
                        case "JMD": cursign = "J$"; break;
                        case "JPY": cursign = "¥"; break;
                        case "JEP": cursign = "£"; break;
                        case "KZT": cursign = "лв"; break;
                        case "KPW": cursign = "₩"; break;
                        case "KRW": cursign = "₩"; break;
                        case "KGS": cursign = "лв"; break;
                        case "LAK": cursign = "₭"; break;
                        case "LBP": cursign = "£"; break;
                        case "LRD": cursign = "$"; break;
                        case "MKD": cursign = "ден"; break;
                        case "MYR": cursign = "RM"; break;
                        case "MUR": cursign = "₨s"; break;
                        case "MXN": cursign = "$"; break;
                        case "MNT": cursign = "₮"; break;
                        case "MZN": cursign = "MT"; break;
                        case "NAD": cursign = "$"; break;
                        case "NPR": cursign = "₨s"; break;
                        case "ANG": cursign = "ƒ"; break;
                        case "NZD": cursign = "$"; break;
                        case "NIO": cursign = "C$"; break;
                        case "NGN": cursign = "₦"; break;
                        case "NOK": cursign = "kr"; break;
                        case "OMR": cursign = "﷼"; break;
                        case "PKR": cursign = "₨s"; break;
                        case "PAB": cursign = "B/."; break;
                        case "PYG": cursign = "Gs"; break;
                        case "PEN": cursign = "S/."; break;
                        case "PHP": cursign = "₱"; break;
                        case "PLN": cursign = "zł"; break;
                        case "QAR": cursign = "﷼"; break;
                        case "RON": cursign = "lei"; break;
                        case "RUB": cursign = "руб"; break;
                        case "SHP": cursign = "£"; break;
                        case "SAR": cursign = "﷼"; break;
                        case "RSD": cursign = "Дин."; break;
                        case "SCR": cursign = "€"; break;
                        case "SGD": cursign = "$"; break;
                        case "SBD": cursign = "$"; break;
                        case "SOS": cursign = "S"; break;
                        case "ZAR": cursign = "R"; break;
                        case "LKR": cursign = "₨s"; break;
                        case "SEK": cursign = "kr"; break;
                        case "CHF": cursign = "CHF"; break;
                        case "SRD": cursign = "$"; break;
                        case "SYP": cursign = "£"; break;
                        case "TWD": cursign = "NT$"; break;
                        case "THB": cursign = "฿"; break;
                        case "TTD": cursign = "TT$"; break;
                        case "TVD": cursign = "$"; break;
                        case "UAH": cursign = "₴"; break;
                        case "GBP": cursign = "£"; break;
                        case "USD": cursign = "$"; break;
                        case "UYU": cursign = "$U"; break;
                        case "UZS": cursign = "лв"; break;
                        case "VEF": cursign = "Bs"; break;
                        case "VND": cursign = "₫"; break;
                        case "YER": cursign = "﷼"; break;
                        case "ZWD": cursign = "Z$"; break;
                    }
                }

                // Every matched slot starts with the second message color; the ad slots may fade
                // it below.
                Buttons[i].color = Resources.Instance().MessageColors[1];

                // Slots 0 and 4 are ad offers and slots 1 to 3 are hint packs. Any other index
                // keeps only the color set above and its previous text.
                switch (i)
                {
                    case 0:
                    case 4:
                        // Unless NoAds holds exactly 2773, the ad slot gets a half-transparent
                        // button (the color lerped halfway to clear) and a check icon in place of
                        // the price. When NoAds is 2773, the price line is shown instead.
                        if (Main.Persistent.Data.NoAds != 2773)
                        {
                            Buttons[i].color = Color.Lerp(Resources.Instance().MessageColors[1], Color.clear, 0.5f);
                            Offers[i].text = Localization.Instance().GetText(Localization.TextID.AdsIcon) + "\n" + ms.localizedDescription + "\n" +  Localization.Instance().GetText(Localization.TextID.CheckIcon);
                        }
                        else
                        {
                            // With cursign "€", localizedPrice "0,99" and code EUR, the third line
                            // reads €0,99 followed by (EUR), the italics coming from rich-text
                            // tags.
                            Offers[i].text = Localization.Instance().GetText(Localization.TextID.AdsIcon) + "\n" + ms.localizedDescription + "\n" + cursign + ms.localizedPrice + " <i>(" + ms.isoCurrencyCode + ")</i>";
                        }
                        continue;

                    case 1:
                    case 2:
                    case 3:
                        Offers[i].text = Localization.Instance().GetText(Localization.TextID.HintIcon) + "\n" + ms.localizedDescription + "\n" + cursign + ms.localizedPrice + " <i>(" + ms.isoCurrencyCode + ")</i>";
                        continue;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the offers each time the panel becomes active, so prices and the ad slot state
    /// reflect the store and saved data at that moment.
    /// </summary>
    void OnEnable()
    {
        Populate();
    }

    /// <summary>
    /// The title passes through AchievementsMenu.CheckAndUpdateNotification every frame. The hint
    /// count is also rewritten every frame, so it follows changes made while the panel is open.
    /// </summary>
    void Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.CartTitle));

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Main.Instance().OnBackMenu();
        }
        Hints.text = Localization.Instance().GetText(Localization.TextID.HintIcon) + " x " + Main.Persistent.Data.NbrHints;

        if (needToBeUpdate)
        {
            needToBeUpdate = false;
            Populate();
        }
    }
}
