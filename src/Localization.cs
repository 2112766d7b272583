/*
 * Supplies the game's English strings and icon-font glyphs by TextID, the news edition codes, and
 * the addresses built on Server. GetText is one switch from TextID to a fixed string, with "" for
 * any id that has no case. newsLang turns each LangID name into a code at the same index, and
 * GetNewsUrl joins Server, the saved edition's code and the current news topic.
 * GetRecommendedLanguage picks an edition from the device language, and Instance finds the
 * Localization component and caches it.
 */
using System;
using UnityEngine;

/// <summary>
/// English texts and icon glyphs (code points of the scripts' icon font), the server links and the
/// news editions.
/// </summary>
public class Localization : MonoBehaviour
{
    /// <summary>
    /// GetText has one case per value; a value added here without a case there gives the empty
    /// string.
    /// </summary>
    public enum TextID
    {
        // Icons, one glyph each
        AdsIcon, BackIcon, BusinessIcon, CartIcon, CheckIcon, CheckSquareIcon, CloseIcon, DailyIcon,
        DevIcon, DrevIcon, EasyIcon, EmailIcon, EntertainmentIcon, EyeOnIcon, FilterIcon, FriendsIcon,
        GameModeIcon, HardNoDeltaIcon, HealthIcon, HelpIcon, HintIcon, HomeIcon, HourGlass, InfoIcon,
        LanguageIcon, LocalIcon, MenuIcon, MessagesIcon, MovieIcon, NewsIcon, NextUpdateIcon,
        OptionsIcon, PlayIcon, QuickIcon, QuitIcon, RefreshIcon, ScienceIcon, ShareIcon, SmileIcon,
        SportsIcon, StatsIcon, StoreIcon, TechnologyIcon, TimerIcon, TintIcon, TopHardIcon, TrophyIcon,
        TutorialsIcon, UsersIcon, WorldIcon, WorldStats, WriteTextIcon, XSquareIcon,
        /// <summary>
        /// The On/Off and Enabled/Disabled pairs each name two glyphs, one for each state of a
        /// toggle.
        /// </summary>
        EnvelopeOpen, EnvelopeClose, ToggleIconOn, ToggleIconOff, SpeakerOn, SpeakerOff,
        ColorOn, ColorOff, ColorIconEnabled, ColorIconDisabled, BatteryOn, BatteryOff,
        SafeIconEnabled, SafeIconDisabled, MuteIconEnabled, MuteIconDisabled,
        /// <summary>
        /// Three of these reuse the code points of other icons: the easy-levels one shares
        /// EasyIcon's, the hard-levels one TopHardIcon's and the Harcore one HardNoDeltaIcon's.
        /// </summary>
        AchievementBlockCompleted, AchievementEasyLevelsCompleted, AchievementHardLevelsCompleted,
        AchievementHarcoreLevelsCompleted,
        // Platforms
        AndroidIcon, AppleIcon, WindowsIcon, DesktopIcon, LinuxIcon, MacIcon, ____Available, SteamIcon,
        ChromeIcon, FirefoxIcon, EdgeIcon, SafariIcon, OperaIcon, AmazonIcon,
        // Titles
        GameTitle, AchievementsTitle, CartTitle, CreditsTitle, GameConfigTitle, GameLanguageTitle,
        GameModeTitle, GameModeDailyTitle, GameModeEasyTitle, GameModeHardTitle, GameModeHardcoreTitle,
        GameNewsTitle, GameNewsWorldTitle, GameNewsLocalTitle, GameNewsBusinessTitle,
        GameNewsTechnologyTitle, GameNewsEntertainmentTitle, GameNewsSportsTitle, GameNewsScienceTitle,
        /// <summary>
        /// HowToPlay is a title id even though it has no Title suffix.
        /// </summary>
        GameNewsHealthTitle, GameTintColorTitle, HowToPlay, OptionsTitle, SocialTitle, StatsTitle,
        WorldLeaderboardTitle, WriteMessageTitle,
        // Texts
        Yes, No, Start, Complete, CreditsInfo, Shareware0, Shareware1,
        HeartCompletedBonus, TopHardCompletedBonus, HardNoDeltaCompletedBonus,
        /// <summary>
        /// Ten consecutive values, TutorialLevel0 to TutorialLevel9, each with its own sentence in
        /// GetText.
        /// </summary>
        TutorialLevel0, TutorialLevel1, TutorialLevel2, TutorialLevel3, TutorialLevel4,
        TutorialLevel5, TutorialLevel6, TutorialLevel7, TutorialLevel8, TutorialLevel9,
        // Links
        ScoreLink, UserStatsLink, Website, Buy, ShareLink,
    }

    /// <summary>
    /// News editions (language and country); each value indexes newsLang. LocalizationMenu suggests
    /// them by index, so the order must not change.
    /// </summary>
    public enum LangID
    {
        /// <summary>
        /// There are 81 editions, values 0 to 80. newsLang is built from these names in the same
        /// order, so each value's code sits at its own index: en_US is 53, and newsLang[53] is
        /// "en-US".
        /// </summary>
        es_ES, en_AU, nl_BE, fr_BE, en_IE, pt_BR, en_CA, fr_FR, cs_CZ, es_MX,   //  0- 9
        es_AR, es_CO, de_DE, da_DK, es_CL, en_ZA, fr_CA, en_SG, en_PH, en_NG,   // 10-19
        en_IN, id_ID, it_IT, en_KE, lv_LV, lt_LT, hu_HU, ms_MY, fr_MA, es_PE,   // 20-29
        af_ZA, nl_NL, en_NZ, en_PK, no_NO, de_AT, hr_HR, es_US, fi_FI, pl_PL,   // 30-39
        pt_PT, ro_RO, de_CH, fr_SN, es_EC, sl_SI, sk_SK, af_NA, it_CH, sv_SE,   // 40-49
        et_EE, tr_TR, en_GB, en_US, pt_AO, es_VE, vi_VN, he_IL, el_GR, bg_BG,   // 50-59
        ru_RU, sr_RS, uk_UA, uk_PL, ru_KZ, hi_IN, ta_IN, bn_BD, ur_PK, ar_AE,   // 60-69
        ar_LB, ar_EG, ar_SA, ar_JO, fa_IR, th_TH, ko_KR, zh_CN, zh_HK, ja_JP,   // 70-79
        zh_TW,                                                                  // 80
    }

    /// <summary>
    /// The edition codes as shown in the language list and used in the news address, e.g. "en-US".
    /// </summary>
    public static string[] newsLang = Array.ConvertAll(Enum.GetNames(typeof(LangID)), n => n.Replace('_', '-'));

    /// <summary>
    /// Base address for the news feeds and the leaderboard and stats links; Host replaces it when a
    /// server is given. GetNewsUrl and GetText append paths that start with a slash, so the address
    /// goes without a trailing one.
    /// </summary>
    public string Server = "https://server.example";

    /// <summary>
    /// Cached component; Instance searches again whenever the cache compares false, that is, before
    /// the first lookup or after the component is destroyed.
    /// </summary>
    private static Localization singleton;
    public static Localization Instance()
    {
        // With no Localization in the scene the result is null, and the next call searches again.
        if (!singleton) { singleton = FindObjectOfType(typeof(Localization)) as Localization; }
        return singleton;
    }

    /// <summary>
    /// The first suggestion of LocalizationMenu for the device language; en-US otherwise.
    /// </summary>
    public static LangID GetRecommendedLanguage()
    {
        // Only the languages listed get their own edition; English and every other language fall
        // through to en_US, Danish included even though da_DK exists. Chinese, ChineseSimplified
        // and ChineseTraditional all give zh_CN.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans: return LangID.af_ZA;
            case SystemLanguage.Arabic: return LangID.ar_EG;
            case SystemLanguage.Bulgarian: return LangID.bg_BG;
            case SystemLanguage.Chinese: return LangID.zh_CN;
            case SystemLanguage.ChineseSimplified: return LangID.zh_CN;
            case SystemLanguage.ChineseTraditional: return LangID.zh_CN;
            case SystemLanguage.Czech: return LangID.cs_CZ;
            case SystemLanguage.Dutch: return LangID.nl_BE;
            case SystemLanguage.French: return LangID.fr_FR;
            case SystemLanguage.German: return LangID.nl_BE;
            case SystemLanguage.Greek: return LangID.el_GR;
            case SystemLanguage.Hungarian: return LangID.hu_HU;
            case SystemLanguage.Italian: return LangID.it_IT;
            case SystemLanguage.Japanese: return LangID.ja_JP;
            case SystemLanguage.Korean: return LangID.ko_KR;
            case SystemLanguage.Norwegian: return LangID.no_NO;
            case SystemLanguage.Polish: return LangID.pl_PL;
            case SystemLanguage.Portuguese: return LangID.pt_BR;
            case SystemLanguage.Romanian: return LangID.ro_RO;
            case SystemLanguage.Russian: return LangID.ru_RU;
            case SystemLanguage.SerboCroatian: return LangID.sr_RS;
            case SystemLanguage.Slovak: return LangID.sk_SK;
            case SystemLanguage.Slovenian: return LangID.de_AT;
            case SystemLanguage.Spanish: return LangID.es_ES;
            case SystemLanguage.Swedish: return LangID.sv_SE;
            case SystemLanguage.Thai: return LangID.th_TH;
            case SystemLanguage.Turkish: return LangID.tr_TR;
            case SystemLanguage.Ukrainian: return LangID.uk_UA;
            case SystemLanguage.Vietnamese: return LangID.vi_VN;
        }
        // The fallback, which also covers a device language of Unknown.
        return LangID.en_US;
    }

    /// <summary>
    /// RSS feed of the saved edition and the chosen topic, e.g. Server/news/en-US/world.rss.
    /// </summary>
    public string GetNewsUrl()
    {
        return Server + "/news/" + newsLang[(int)Main.Persistent.Data.lang] + "/" +
            Main.Instance().GetNews().ToString().ToLowerInvariant() + ".rss";
    }

    /// <summary>
    /// Each icon id returns one code point in the Unicode private use area, which shows as an icon
    /// only in the game's icon font. Titles and texts return English, and links return addresses,
    /// some of them built on Server.
    /// </summary>
    public string GetText(TextID id)
    {
        switch (id)
        {
            case TextID.AdsIcon: return "\uF05E";
            case TextID.BackIcon: return "\uF060";
            case TextID.BusinessIcon: return "\uF0B1";
            case TextID.CartIcon: return "\uF07A";
            case TextID.CheckIcon: return "\uF00C";
            case TextID.CheckSquareIcon: return "\uF14A";
            case TextID.CloseIcon: return "\uF00D";
            case TextID.DailyIcon: return "\uF073";
            case TextID.DevIcon: return "\uF03D";
            case TextID.DrevIcon: return "\uF144";
            case TextID.EasyIcon: return "\uF004";
            case TextID.EmailIcon: return "\uF1FA";
            case TextID.EntertainmentIcon: return "\uF001";
            case TextID.EyeOnIcon: return "\uF06E";
            case TextID.FilterIcon: return "\uF0B0";
            case TextID.FriendsIcon: return "\uF2B5";
            case TextID.GameModeIcon: return "\uF11B";
            case TextID.HardNoDeltaIcon: return "\uF06D";
            case TextID.HealthIcon: return "\uF21E";
            case TextID.HelpIcon: return "\uF059";
            case TextID.HintIcon: return "\uF0EB";
            case TextID.HomeIcon: return "\uF015";
            case TextID.HourGlass: return "\uF254";
            case TextID.InfoIcon: return "\uF05A";
            case TextID.LanguageIcon: return "\uF1AB";
            case TextID.LocalIcon: return "\uF041";
            case TextID.MenuIcon: return "\uF0C9";
            case TextID.MessagesIcon: return "\uF086";
            case TextID.MovieIcon: return "\uF008";
            case TextID.NewsIcon: return "\uF1EA";
            case TextID.NextUpdateIcon: return "\uF252";
            case TextID.OptionsIcon: return "\uF013";
            case TextID.PlayIcon: return "\uF04B";
            case TextID.QuickIcon: return "\uF0E7";
            case TextID.QuitIcon: return "\uF011";
            case TextID.RefreshIcon: return "\uF021";
            case TextID.ScienceIcon: return "\uF0C3";
            case TextID.ShareIcon: return "\uF1E0";
            case TextID.SmileIcon: return "\uF118";
            case TextID.SportsIcon: return "\uF1E3";
            case TextID.StatsIcon: return "\uF007";
            case TextID.StoreIcon: return "\uF290";
            case TextID.TechnologyIcon: return "\uF109";
            case TextID.TimerIcon: return "\uF017";
            case TextID.TintIcon: return "\uF1FB";
            case TextID.TopHardIcon: return "\uF132";
            case TextID.TrophyIcon: return "\uF091";
            case TextID.TutorialsIcon: return "\uF19D";
            case TextID.UsersIcon: return "\uF0C0";
            case TextID.WorldIcon: return "\uF0AC";
            case TextID.WorldStats: return "\uF080";
            case TextID.WriteTextIcon: return "\uF040";
            case TextID.XSquareIcon: return "\uF2D3";
            case TextID.EnvelopeOpen: return "\uF2B6";
            case TextID.EnvelopeClose: return "\uF0E0";
            case TextID.ToggleIconOn: return "\uF205";
            case TextID.ToggleIconOff: return "\uF204";
            case TextID.SpeakerOn: return "\uF028";
            case TextID.SpeakerOff: return "\uF026";
            // ColorOn and ColorIconEnabled share a glyph, as do ColorOff and ColorIconDisabled.
            case TextID.ColorOn: return "\uF1FC";
            case TextID.ColorOff: return "\uF042";
            case TextID.ColorIconEnabled: return "\uF1FC";
            case TextID.ColorIconDisabled: return "\uF042";
            case TextID.BatteryOn: return "\uF240";
            case TextID.BatteryOff: return "\uF243";
            // SafeIconEnabled shows the BatteryOff glyph, and SafeIconDisabled shows the BatteryOn
            // one.
            case TextID.SafeIconEnabled: return "\uF243";
            case TextID.SafeIconDisabled: return "\uF240";
            // MuteIconEnabled shows the SpeakerOff glyph, and MuteIconDisabled shows the SpeakerOn
            // one.
            case TextID.MuteIconEnabled: return "\uF026";
            case TextID.MuteIconDisabled: return "\uF028";
            case TextID.AchievementBlockCompleted: return "\uF005";
            case TextID.AchievementEasyLevelsCompleted: return "\uF004";
            case TextID.AchievementHardLevelsCompleted: return "\uF132";
            case TextID.AchievementHarcoreLevelsCompleted: return "\uF06D";

            // Platform icons; AppleIcon and MacIcon return the same glyph.
            case TextID.AndroidIcon: return "\uF17B";
            case TextID.AppleIcon: return "\uF179";
            case TextID.WindowsIcon: return "\uF17A";
            case TextID.DesktopIcon: return "\uF108";
            case TextID.LinuxIcon: return "\uF17C";
            case TextID.MacIcon: return "\uF179";
            case TextID.____Available: return "\uF10C";
            case TextID.SteamIcon: return "\uF1B6";
            case TextID.ChromeIcon: return "\uF268";
            case TextID.FirefoxIcon: return "\uF269";
            case TextID.EdgeIcon: return "\uF282";
            case TextID.SafariIcon: return "\uF267";
            case TextID.OperaIcon: return "\uF26A";
            case TextID.AmazonIcon: return "\uF270";

            case TextID.GameTitle: return "Corners";
            case TextID.AchievementsTitle: return "Achievements";
            case TextID.CartTitle: return "Store";
            case TextID.CreditsTitle: return "Credits";
            case TextID.GameConfigTitle: return "Game Menu";
            // The language screen is titled News Edition: its choice sets the edition in the news
            // address, while every text here stays English.
            case TextID.GameLanguageTitle: return "News Edition";
            case TextID.GameModeTitle: return "Game Modes";
            case TextID.GameModeDailyTitle: return "Daily";
            case TextID.GameModeEasyTitle: return "Easy";
            case TextID.GameModeHardTitle: return "Hard";
            case TextID.GameModeHardcoreTitle: return "Hardcore";
            case TextID.GameNewsTitle: return "News";
            case TextID.GameNewsWorldTitle: return "World";
            case TextID.GameNewsLocalTitle: return "Local";
            case TextID.GameNewsBusinessTitle: return "Business";
            case TextID.GameNewsTechnologyTitle: return "Technology";
            case TextID.GameNewsEntertainmentTitle: return "Entertainment";
            case TextID.GameNewsSportsTitle: return "Sports";
            case TextID.GameNewsScienceTitle: return "Science";
            case TextID.GameNewsHealthTitle: return "Health";
            case TextID.GameTintColorTitle: return "Background Tint";
            case TextID.HowToPlay: return "How to Play";
            case TextID.OptionsTitle: return "Options";
            case TextID.SocialTitle: return "Social";
            case TextID.StatsTitle: return "Stats";
            case TextID.WorldLeaderboardTitle: return "World Leaderboard";
            case TextID.WriteMessageTitle: return "Messages";

            case TextID.Yes: return "Yes";
            case TextID.No: return "No";
            case TextID.Start: return "Start";
            case TextID.Complete: return "Completed";
            // Line breaks are \n; Host's screen printout shows them as a literal \n.
            case TextID.CreditsInfo: return "Corners\n\nDesign, code and art\nthe Corners team\n\nMusic and sounds\nthe Corners team\n\nIcons\nan open icon font\n\nThank you for playing!";
            case TextID.Shareware0: return "This copy is not registered.\nRegister to unlock the full game.";
            case TextID.Shareware1: return "This copy is registered.\nThank you for your support!";
            // The three bonus texts are identical: two spaces, the HintIcon glyph, then " x 2".
            case TextID.HeartCompletedBonus: return "  \uF0EB x 2";
            case TextID.TopHardCompletedBonus: return "  \uF0EB x 2";
            case TextID.HardNoDeltaCompletedBonus: return "  \uF0EB x 2";
            case TextID.TutorialLevel0: return "Watch: a tile is dragged onto another to swap them.";
            case TextID.TutorialLevel1: return "Your turn: swap two tiles to reach the target.";
            case TextID.TutorialLevel2: return "A corner's cells must add up to its target.";
            case TextID.TutorialLevel3: return "Two corners now share cells.";
            case TextID.TutorialLevel4: return "Solve both corners at once.";
            case TextID.TutorialLevel5: return "The full board: four corners to solve.";
            case TextID.TutorialLevel6: return "Think before you swap.";
            case TextID.TutorialLevel7: return "Look at every corner before you swap.";
            case TextID.TutorialLevel8: return "Almost there.";
            case TextID.TutorialLevel9: return "Last one, then on to the real game!";

            // ScoreLink and UserStatsLink follow Server; UserStatsLink ends in "?d=", so its
            // caller appends the value.
            case TextID.ScoreLink: return Server + "/leaderboard";
            case TextID.UserStatsLink: return Server + "/stats?d=";
            // Website and Buy carry no scheme, unlike ShareLink, and none of these three follows
            // Server.
            case TextID.Website: return "corners.example";
            case TextID.Buy: return "corners.example/buy";
            case TextID.ShareLink: return "https://corners.example/share";
        }
        // Reached only for an id that has no case above.
        return "";
    }
}
