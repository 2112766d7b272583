/*
 * Drives a Scene through the registration screen, the store and the gated modes with scripted
 * click, type and wait commands. Each test then checks Main.Persistent.Data and the last screen
 * dump in scene.Last. Purchases are tried both through the store buttons and by calling
 * ProcessPurchase directly.
 */
using System;
using UnityEngine.Purchasing;
using Xunit;

// Registration, the in-app store and the modes gated by the licence.
public class LicenceTests
{
    /// <summary>
    /// Newlines are escaped as backslash-n so localized text matches the screen dump, where
    /// multi-line values sit on one line.
    /// </summary>
    static string Text(Localization.TextID id) { return Localization.Instance().GetText(id).Replace("\n", "\\n"); }

    [Fact]
    public void WrongOrEmptyCodeKeepsTheGameUnregistered()
    {
        using (var scene = new Scene())
        {
            Main.Persistent.Data.langSelected = true;
            scene.Run("click Main.OnCartMenu", "type ye player@example.com", "type yc 1.2.3.4", "wait 2");
            // A made-up code keeps shareware mode on and shows the Shareware0 message after the
            // two-second wait.
            Assert.True(Main.shareware);
            Assert.Contains("message: " + Text(Localization.TextID.Shareware0), scene.Last);
            scene.Run("type yc", "wait 2");
            Assert.True(Main.shareware);
            Assert.Contains("message: " + Text(Localization.TextID.Shareware0), scene.Last);
            // The empty code fails the same way, while the e-mail typed earlier stays saved.
            Assert.Equal("player@example.com", Main.Persistent.Data.email);
        }
    }

    [Fact]
    public void CodeIsPackedFromFourDottedFieldsAndTheMaskIgnoresCaseAndSpaces()
    {
        using (var scene = new Scene())
        {
            // GetMask drops whitespace and ignores case, so both inputs give one mask.
            Assert.Equal(Utilities.GetMask("ab"), Utilities.GetMask(" A\tb\n"));
            scene.Run("click Main.OnCartMenu", "type yc 1.2.3.4");
            Assert.Equal(0x04030201, Main.Persistent.Data.mask0);
            scene.Run("type yc x.2.3.4.5");
            // A non-numeric field gives a zero byte and a fifth field is dropped: x.2.3.4.5 packs
            // to 0x04030200.
            Assert.Equal(0x04030200, Main.Persistent.Data.mask0);
            scene.Run("type yc 1.2.3");
            // Three fields give a mask of 0.
            Assert.Equal(0, Main.Persistent.Data.mask0);
        }
    }

    [Fact]
    public void StoreListsItsOffersAndDeclinesPurchases()
    {
        using (var scene = new Scene())
        {
            Main.Persistent.Data.langSelected = true;
            scene.Run("click Main.SelectMenu 13", "wait 0.5");
            Assert.Contains("Offers1: " + Text(Localization.TextID.HintIcon) + "\\ncom.delta0.4hints\\n$0.99 <i>(USD)</i>", scene.Last);
            Assert.Contains("Offers4: " + Text(Localization.TextID.AdsIcon) + "\\ncom.delta0.noads2\\n$0.99", scene.Last);
            // Buying through the buttons is declined: hints stay 0 and NoAds keeps AdsValue.
            scene.Run("click Main.BuyConsumable0", "click Main.BuyConsumable2", "click Main.BuyNonConsumable0", "click Main.BuyNonConsumable1", "wait 0.5");
            Assert.Equal(0, Main.Persistent.Data.NbrHints);
            Assert.Equal(Main.AdsValue, Main.Persistent.Data.NoAds);
        }
    }

    [Fact]
    public void ProcessPurchaseGrantsHintsOrRemovesAds()
    {
        using (var scene = new Scene())
        {
            Main.Persistent.Data.langSelected = true;
            scene.Run("click Main.SelectMenu 13");
            // Calls ProcessPurchase directly with a product from the store controller, bypassing
            // the buttons.
            Func<string, PurchaseProcessingResult> buy = id => scene.Host.Main.ProcessPurchase(new PurchaseEventArgs(Main.m_StoreController.products.WithID(id)));
            // Hints accumulate across purchases: 4, then 4 + 16 = 20, then 20 + 256 = 276.
            foreach (var (id, hints) in new[] { ("com.delta0.4hints", 4), ("com.delta0.16hints", 20), ("com.delta0.256hints", 276) })
            {
                Assert.Equal(PurchaseProcessingResult.Complete, buy(id));
                Assert.Equal(hints, Main.Persistent.Data.NbrHints);
            }
            buy("com.delta0.noads");
            Assert.NotEqual(Main.AdsValue, Main.Persistent.Data.NoAds);
            Assert.Contains("Offers0: " + Text(Localization.TextID.AdsIcon) + "\\ncom.delta0.noads\\n" + Text(Localization.TextID.CheckIcon), scene.Run("wait 0.1"));
            buy("com.delta0.noads2");
            // noads2 adds 20 hints: 276 + 20 = 296.
            Assert.Equal(296, Main.Persistent.Data.NbrHints);
        }
    }

    [Fact]
    public void GatedModesAndNewMailStopWhileUnregistered()
    {
        using (var scene = new Scene())
        {
            Main.Persistent.Data.langSelected = true;
            scene.Run("click Main.OnGameModeMenu");
            foreach (var gated in new[] { "OnPlayQuick", "OnPlayTimer", "OnPlayDaily", "OnGameNewsMenu", "OnWriteMessageMenu" })
                Assert.StartsWith("== GameMode ==", scene.Run("click Main." + gated, "wait 0.2"));

            // A last message two days old makes the main menu move the date to now and count one
            // envelope.
            Main.Persistent.Data.lastMessageDate = DateTime.Now.AddDays(-2);
            scene.Run("click Main.OnMainMenu", "wait 2");
            Assert.True(Main.Persistent.Data.lastMessageDate > DateTime.Now.AddHours(-1));
            Assert.Equal(1, scene.Host.Main.GetTotalEnvelopeCount());
        }
    }
}
