/*
 * Runs the app's top-level controller: one scene component that owns menu switching, play-mode
 * selection, the background colour, hint and ad bookkeeping, generated envelope messages and
 * in-app purchases. Player progress lives in the nested Persistent class. Its static Data instance
 * is loaded in Awake, compared field by field against a deep-copied Shadow whenever Save runs, and
 * written to disk only when something differs, with a checksum and a per-byte XOR mask. Button
 * handlers mostly just set nextMenu, and Update applies that on the next frame through SelectMenu,
 * which activates one GameObject from Menus and remembers the previous menu for back navigation. A
 * roughly once-per-second tick in Update creates new envelope messages, each Save that finds a
 * change triggers a throttled stats upload, and the IStoreListener callbacks grant hints or change
 * the NoAds value that CheckForAds tests.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Singleton MonoBehaviour that is also the Unity IAP store listener. Other code reaches it through
/// Instance(). Most On* methods only set nextMenu or mode and leave the actual menu switch to
/// Update.
/// </summary>
public class Main : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Cached by Instance(), which finds it lazily with FindObjectOfType rather than having it
    /// assigned here.
    /// </summary>
    private static Main singleton;

    /// <summary>
    /// Each value is an index into Menus, so the order must match that array. Count is a "no menu"
    /// value: Start sets all three menu fields to it, and SelectMenu treats it as "keep the pending
    /// nextMenu".
    /// </summary>
    public enum Menu
    {
        Main = 0,
        HowToPlay = 1,
        Play = 2,
        PlayConfig = 3,
        Tutorials = 4,
        GameMode = 5,
        Credits = 6,
        Options = 7,
        GameLevelSelection = 8,
        GameNews = 9,
        LocalizationMenu = 10,
        Logo = 11,
        Magic = 12,
        Cart = 13,
        Ads = 14,
        TintColorMenu = 15,
        WriteMessage = 16,
        Achievements = 17,
        Social = 18,
        Stats = 19,
        Adsense = 20,
        Leaderboards = 21,
        CartPlatformMenu = 22,
        MessageMenu = 23,
        Count = 24,
    };

    /// <summary>
    /// Set by the OnPlay* handlers. It decides which Logic generator OnClickCustomGames calls and
    /// which progress mask UpdateProgression writes.
    /// </summary>
    public enum Mode
    {
        Tutorials = 0,
        Quick = 1,
        Easy = 2,
        TopHard = 3,
        HardNoDelta = 4,
        Daily = 5,
        Timer = 6,
        News = 7,
        Message = 8,
    };

    /// <summary>
    /// Category chosen together with Mode.News. It selects which Persistent news record
    /// UpdateProgression marks and which handler OnGameMenuBack calls again.
    /// </summary>
    public enum News
    {
        World,
        Local,
        Business,
        Technology,
        Entertainment,
        Sports,
        Science,
        Health,
        Count,
    };

    /// <summary>
    /// Cached content per news category with its update time. OnSelectLanguage resets every
    /// UpdatedDate to FromOADate(0) when the language actually changes.
    /// </summary>
    public struct NewsContent
    {
        public DateTime UpdatedDate;
        public String UpdatedContent;
    };

    /// <summary>
    /// Menu that OnBackMenu returns to. SelectMenu leaves it unchanged while leaving the Ads or
    /// Adsense menus.
    /// </summary>
    private Menu previousMenu;
    private Menu currentMenu;
    /// <summary>
    /// Requested menu. Update calls SelectMenu whenever it differs from currentMenu, so setting it
    /// from any handler takes effect on the following frame.
    /// </summary>
    public Menu nextMenu;
    /// <summary>
    /// Indexed by Menu. SelectMenu activates only the entry at currentMenu and deactivates the
    /// rest.
    /// </summary>
    public GameObject[] Menus;
    public SpriteRenderer Background;
    public Material[] BackgroundMaterials;
    public Color BackgroundColor;
    /// <summary>
    /// Rebuilt in Awake with 67 colours, replacing whatever was serialized into it.
    /// </summary>
    public Color[] BackgroundColorsList;
    /// <summary>
    /// Compared with TimeToLaunchAds (300) in CheckForAds. Awake starts it at a random value from 0
    /// to 240, and the debug ad handlers reset it to 0.
    /// </summary>
    public float AdsTime;
    public GameObject HintBonusNotification;
    public Text HintBonusNotificationText;
    /// <summary>
    /// Drives the hint notification. RequestHint sets it to 1 and Update lowers it by 0.5 per
    /// second, so the notification lasts two seconds.
    /// </summary>
    private float HintBonusTime;
    /// <summary>
    /// Time of the last stats upload. It starts at FromOADate(0), far in the past, so the first
    /// UploadStats call is never throttled.
    /// </summary>
    private DateTime updateUserStats = DateTime.FromOADate(0);
    /// <summary>
    /// Starts true and is recomputed by Persistent.Load from the stored email and mask0. While it
    /// is true, News, Quick, Daily, Timer, message writing and envelope delivery are refused.
    /// </summary>
    public static bool shareware = true;
    /// <summary>
    /// Current level index inside the selected mode. It is also the bit position in the progress
    /// masks and the slot index in Message mode.
    /// </summary>
    private int levelCount;
    /// <summary>
    /// Screen size last handled by Update. Setting either dimension to 1 forces
    /// ComputeScreenResolution on the next frame.
    /// </summary>
    private int screenWidth;
    private int screenHeight;
    /// <summary>
    /// Width divided by height, passed to the background shader in the w component of _T.
    /// </summary>
    private float screenRatio;
    /// <summary>
    /// Accumulates smoothed frame time. It starts at 1, so the very first Update already runs the
    /// once-per-second menu tasks.
    /// </summary>
    private float slowUpdate = 1.0f;
    /// <summary>
    /// Running upload coroutine, kept so OnDisable can stop it.
    /// </summary>
    private IEnumerator userStatsRoutine;
    private const float TimeToLaunchAds = 300f;
    /// <summary>
    /// A negative BackgroundColorIndex selects the cycling multicolour background, and its
    /// magnitude sets the speed. At -2 the blend advances 0.1 per second, so a new target colour is
    /// drawn about every ten seconds.
    /// </summary>
    private const int DefaultBackgroundColor = -2;
    /// <summary>
    /// A NoAds value equal to this constant means ads are enabled. Purchases replace it with any
    /// other number.
    /// </summary>
    public const int AdsValue = 2773;
    /// <summary>
    /// Message slot to open once the main menu is showing; -1 means none. Update consumes it and
    /// resets it to -1.
    /// </summary>
    public int deeplinkIndex = -1;
    public const bool sharewarePlatform = true;

    // multicolor
    private Color currentMultiColor;
    /// <summary>
    /// Progress from 0 to 1 towards drawing a new currentMultiColor target. Awake and
    /// OnSelectBackgroundColor set it to 1 so a target is drawn on the next frame.
    /// </summary>
    private float multiColorTime;

    /// <summary>
    /// Cached content for each News category, one field per enum value.
    /// </summary>
    public NewsContent WorldNews;
    public NewsContent LocalNews;
    public NewsContent BusinessNews;
    public NewsContent TechnologyNews;
    public NewsContent EntertainmentNews;
    public NewsContent SportsNews;
    public NewsContent ScienceNews;
    public NewsContent HealthNews;
    /// <summary>
    /// Current play mode. OnEnable resets it to Tutorials.
    /// </summary>
    private Mode mode;
    private News news;
    /// <summary>
    /// Exponentially smoothed frame time, moving 10% of the way towards each new Time.deltaTime.
    /// </summary>
    private float deltaTime;
    public bool fromDeeplink;

    /// <summary>
    /// Holds all saved player state. The static Data instance is the live copy, and Shadow holds a
    /// deep copy of what was last written or loaded. Save compares the two so the file is rewritten
    /// only after a change. A new field must be added to the constructor, to Copy if it is a
    /// reference type, to the comparison in Save and, if it can come back null, to the fix-ups at
    /// the end of Load.
    /// </summary>
    [Serializable]
    public class Persistent
    {
        /// <summary>
        /// Gate for Save. It stays false until Load finishes and is cleared again by
        /// ResetLoadedFlag, so nothing is written while Data might still be the default profile.
        /// </summary>
        private static bool loaded = false;
        public bool muteVolume;
        public bool batterySafeMode;
        public bool noColor;
        public bool filter;
        public bool adsBit;
        public bool firstTime;
        public bool tutorialDone;
        public bool dailyLevelTried;
        public bool newsLevelTried;
        public bool heartLevelTried;
        public bool levels500Tried;
        public bool quickLevelsTried;
        public bool hintTried;
        public bool creditViewed;
        public bool messageViewRequested;
        public bool messageSoundsPlayed;
        public bool firstStats;
        public bool worldNewsCompleted;
        public bool localNewsCompleted;
        public bool businessNewsCompleted;
        public bool technologyNewsCompleted;
        public bool entertainmentNewsCompleted;
        public bool sportsNewsCompleted;
        public bool scienceNewsCompleted;
        public bool healthNewsCompleted;
        public bool langSelected;
        /// <summary>
        /// Load passes this to Utilities.GetMask and compares the result with mask0 to decide the
        /// shareware flag.
        /// </summary>
        public String email;

        public Localization.LangID lang;
        public int highScore;
        /// <summary>
        /// Seeded from the hash of the profile creation time.
        /// </summary>
        public UInt32 uuid;
        public int mask0;
        public float timerLevel;
        public System.DateTime lastPlayDate;
        public System.DateTime rewardCompleteDate;
        public System.DateTime lastVideoPlayed;
        /// <summary>
        /// CheckForMails counts whole six-hour periods since this time to decide how many envelopes
        /// to create.
        /// </summary>
        public System.DateTime lastMessageDate;
        public double TotalTimePlayedInSeconds;

        public int NbrHints;
        public int AccumulatedHints;
        public int NbrDailyCompleted;
        /// <summary>
        /// Ads flag: ads can be shown only while this equals AdsValue.
        /// </summary>
        public int NoAds;
        /// <summary>
        /// Either an index into BackgroundColorsList or, when negative, the speed of the cycling
        /// background.
        /// </summary>
        public int BackgroundColorIndex;
        public int NbrDelta0Completed;
        public int NbrMessageCompleted;
        // Corener Sum
        public int CornerSum0;
        /// <summary>
        /// CornerSum0 to CornerSum21 are tallies filled by IncreaseLevel. Each corner value
        /// returned by Logic.GetOriginalCorner increments the field with the same number.
        /// </summary>
        public int CornerSum1;
        public int CornerSum2;
        public int CornerSum3;
        public int CornerSum4;
        public int CornerSum5;
        public int CornerSum6;
        public int CornerSum7;
        public int CornerSum8;
        public int CornerSum9;
        public int CornerSum10;
        public int CornerSum11;
        public int CornerSum12;
        public int CornerSum13;
        public int CornerSum14;
        public int CornerSum15;
        public int CornerSum16;
        public int CornerSum17;
        public int CornerSum18;
        public int CornerSum19;
        public int CornerSum20;
        public int CornerSum21;

        /// <summary>
        /// Progress for one news category. Masks holds 32 level bits in four bytes, and Hashes has
        /// Logic.NbrNewsHashes entries with HashesPos as a position into it.
        /// </summary>
        [Serializable]
        public class News
        {
            public byte[] Masks;
            public int[] Hashes;
            public int HashesPos;

            /// <summary>
            /// Replaces all three members with fresh zeroed storage, discarding any existing
            /// progress in the record.
            /// </summary>
            public void Alloc()
            {
                Masks = new byte[4];
                Hashes = new int[Logic.NbrNewsHashes];
                HashesPos = 0;
            }

            /// <summary>
            /// Used after loading. A record with either array missing is reset entirely, not just
            /// the missing part.
            /// </summary>
            public void AllocIfNull()
            {
                if (Masks == null || Hashes == null)
                {
                    Alloc();
                }
            }

            /// <summary>
            /// Value comparison used by Save. Both records must have their arrays allocated,
            /// because SequenceEqual is called on them.
            /// </summary>
            public bool Equal(News rhs)
            {
                return rhs.HashesPos == HashesPos && rhs.Masks.SequenceEqual(Masks) && rhs.Hashes.SequenceEqual(Hashes);
            }

            /// <summary>
            /// Deep copy, so Shadow's record never shares arrays with Data's. Both arrays must be
            /// non-null.
            /// </summary>
            public News Clone()
            {
                return new News() { Masks = (byte[])Masks.Clone(), Hashes = (int[])Hashes.Clone(), HashesPos = HashesPos };
            }
        };

        /// <summary>
        /// Bit n of these arrays is set once level n of the mode is completed (see
        /// UpdateProgression). The 63 bytes hold 504 bits, and the *LevelsCompleted checks look at
        /// the first 500.
        /// </summary>
        public byte[] EasyLevelMasks;
        public byte[] HardLevelMasks;
        public byte[] HardcoreLevelMasks;
        /// <summary>
        /// Three bytes hold 24 daily level bits.
        /// </summary>
        public byte[] DailyLevelMasks;
        public News WorldNews;
        public News LocalNews;
        public News BusinessNews;
        public News TechnologyNews;
        public News EntertainmentNews;
        public News SportsNews;
        public News ScienceNews;
        public News HealthNews;

        /// <summary>
        /// One envelope slot. level and xLevel are two 27-bit packings of a nine-cell grid at three
        /// bits per cell, the second a rearrangement of the first. text and from hold the quote and
        /// its author.
        /// </summary>
        [Serializable]
        public class Message
        {
            public int level;
            public int xLevel;
            public String text;
            public String from;
            public bool completed;
            public bool thanksLevel;

            public DateTime date;

            /// <summary>
            /// Turns this slot into the built-in welcome message. xLevel rotates the packed value
            /// right by one three-bit cell: cells c0..c8 become c1..c8 followed by c0 in bits 24 to
            /// 26. The date is three seconds ahead, so the newest-first sort puts it on top.
            /// </summary>
            public void SetThanksLevel()
            {
                completed = false;
                thanksLevel = true;
                level = 0x0469A288;
                xLevel = (level >> 3) | ((level & 7) << 24);
                text = "Thank you for playing my game!!!\nDon't forget to send your encrypted messages to your friends ;)";
                from = "KM";
                date = DateTime.Now.AddSeconds(3);
            }

            /// <summary>
            /// Empty slot. A level of 0 marks it free for NewRandomMessage, and a date seven days
            /// back places it after newer messages when sorted.
            /// </summary>
            public Message()
            {
                level = 0;
                xLevel = 0;
                text = "";
                from = "";
                completed = false;
                thanksLevel = false;
                date = DateTime.Now.AddDays(-7);
            }
            /// <summary>
            /// Compares level, xLevel, text, from, completed and thanksLevel. text and from are
            /// compared character by character and must not be null.
            /// </summary>
            public bool Equal(Message rhs)
            {
                return rhs.level == level
                    && rhs.xLevel == xLevel
                    && rhs.text.SequenceEqual(text)
                    && rhs.from.SequenceEqual(from)
                    && rhs.completed == completed
                    && rhs.thanksLevel == thanksLevel;
            }
            /// <summary>
            /// Field-by-field copy used when Copy builds Shadow's message array.
            /// </summary>
            public Message Clone()
            {
                return new Message()
                {
                    level = level,
                    xLevel = xLevel,
                    text = (string)text.Clone(),
                    from = (string)from.Clone(),
                    date = date,
                    completed = completed,
                    thanksLevel = thanksLevel,
                };
            }
        };
        /// <summary>
        /// 256 fixed slots. SortMessages reorders them in place, so a slot index held across a sort
        /// can point at a different message.
        /// </summary>
        public Message[] messages = new Message[256];
        /// <summary>
        /// One bit per quote, set once that quote has been used in a message. (Quotes.Size + 7)
        /// &gt;&gt; 3 rounds up, so 100 quotes need 13 bytes.
        /// </summary>
        public byte[] messagesHistory;

        /// <summary>
        /// Random 32-bit values, one per daily level, drawn when the profile is created.
        /// </summary>
        public int[] dailyLevels;
        public int[] newsLevels;

        /// <summary>
        /// Builds a fresh profile. Load keeps this default when no file exists or the stored hash
        /// does not match.
        /// </summary>
        public Persistent()
        {
            DateTime dt = DateTime.Now;
            uuid = (uint)dt.GetHashCode();
            BackgroundColorIndex = DefaultBackgroundColor;
            highScore = 0;
            dt = DateTime.Now;
            uuid = (uint)dt.GetHashCode();
            mask0 = 0;
            timerLevel = 120f;
            lastPlayDate = dt = DateTime.Now;
            rewardCompleteDate = dt;
            lastMessageDate = dt;
            // lastPlayDate ends up 20 hours after the creation time.
            lastPlayDate = lastPlayDate.AddHours(20);
            lastVideoPlayed = DateTime.Now;
            TotalTimePlayedInSeconds = 0;
            NbrHints = 0;
            AccumulatedHints = 0;
            NbrDailyCompleted = 0;
            // New profiles start with ads enabled.
            NoAds = AdsValue;
            BackgroundColorIndex = DefaultBackgroundColor;
            NbrDelta0Completed = 0;
            NbrMessageCompleted = 0;
            CornerSum0 = 0;
            CornerSum1 = 0;
            CornerSum2 = 0;
            CornerSum3 = 0;
            CornerSum4 = 0;
            CornerSum5 = 0;
            CornerSum6 = 0;
            CornerSum7 = 0;
            CornerSum8 = 0;
            CornerSum9 = 0;
            CornerSum10 = 0;
            CornerSum11 = 0;
            CornerSum12 = 0;
            CornerSum13 = 0;
            CornerSum14 = 0;
            CornerSum15 = 0;
            CornerSum16 = 0;
            CornerSum17 = 0;
            CornerSum18 = 0;
            CornerSum19 = 0;
            CornerSum20 = 0;
            CornerSum21 = 0;
            EasyLevelMasks = new byte[63];
            HardLevelMasks = new byte[63];
            HardcoreLevelMasks = new byte[63];
            DailyLevelMasks = new byte[3];
            langSelected = false;
            email = "";
            firstTime = false;
            tutorialDone = false;
            dailyLevelTried = false;
            newsLevelTried = false;
            heartLevelTried = false;
            levels500Tried = false;
            quickLevelsTried = false;
            hintTried = false;
            creditViewed = false;
            messageViewRequested = false;
            messageSoundsPlayed = false;
            firstStats = false;
            worldNewsCompleted = false;
            localNewsCompleted = false;
            businessNewsCompleted = false;
            technologyNewsCompleted = false;
            entertainmentNewsCompleted = false;
            sportsNewsCompleted = false;
            scienceNewsCompleted = false;
            healthNewsCompleted = false;
            // Initial language comes from Localization's recommendation until the player picks
            // one.
            lang = Localization.GetRecommendedLanguage();

            WorldNews = new News();
            LocalNews = new News();
            BusinessNews = new News();
            TechnologyNews = new News();
            EntertainmentNews = new News();
            SportsNews = new News();
            ScienceNews = new News();
            HealthNews = new News();

            for (int i = 0; i < messages.Length; i++)
            {
                messages[i] = new Message();
            }

            // Slot 0 becomes the welcome message; all other slots stay empty.
            messages[0].SetThanksLevel();

            messagesHistory = new byte[((Quotes.Size + 7) >> 3)];

            WorldNews.Alloc();
            LocalNews.Alloc();
            BusinessNews.Alloc();
            TechnologyNews.Alloc();
            EntertainmentNews.Alloc();
            SportsNews.Alloc();
            ScienceNews.Alloc();
            HealthNews.Alloc();

            dailyLevels = new int[Logic.NbrDailyLevels];
            for (int i = 0; i < dailyLevels.Length; ++i)
            {
                // Each value joins four random draws, one per byte position, into a single int.
                dailyLevels[i] = (UnityEngine.Random.Range(0, 255) << 0)
                                     | (UnityEngine.Random.Range(0, 255) << 8)
                                     | (UnityEngine.Random.Range(0, 255) << 16)
                                     | (UnityEngine.Random.Range(0, 255) << 24);
            }

            newsLevels = new int[256];
            for (int i = 0; i < newsLevels.Length; ++i)
            {
                newsLevels[i] = (UnityEngine.Random.Range(0, 255) << 0)
                                                   | (UnityEngine.Random.Range(0, 255) << 8)
                                                   | (UnityEngine.Random.Range(0, 255) << 16)
                                                   | (UnityEngine.Random.Range(0, 255) << 24);
            }
        }

        /// <summary>
        /// Live state used by the rest of the game. Load replaces the whole object when it
        /// deserializes a valid file, so a reference to the old Data should not be kept across
        /// Load.
        /// </summary>
        public static Persistent Data = new Persistent();

        /// <summary>
        /// Snapshot of the last saved or loaded state. Only Copy and Save's failure path replace
        /// it.
        /// </summary>
        private static Persistent Shadow = new Persistent();

        /// <summary>
        /// Makes Shadow a deep copy of Data. MemberwiseClone copies the value fields and string
        /// references, and every array and nested object is then cloned by hand. If they were
        /// shared, Save would compare each container with itself and miss every change inside it.
        /// </summary>
        private static void Copy()
        {
            Shadow = (Persistent)Data.MemberwiseClone();
            // Important: all containers of Shadow need to be cloned to be differents

            // clones all array
            Shadow.EasyLevelMasks = (byte[])Data.EasyLevelMasks.Clone();
            Shadow.HardLevelMasks = (byte[])Data.HardLevelMasks.Clone();
            Shadow.HardcoreLevelMasks = (byte[])Data.HardcoreLevelMasks.Clone();
            Shadow.DailyLevelMasks = (byte[])Data.DailyLevelMasks.Clone();

            // clone etwork
            Shadow.WorldNews = Data.WorldNews.Clone();
            Shadow.LocalNews = Data.LocalNews.Clone();
            Shadow.BusinessNews = Data.BusinessNews.Clone();
            Shadow.TechnologyNews = Data.TechnologyNews.Clone();
            Shadow.EntertainmentNews = Data.EntertainmentNews.Clone();
            Shadow.SportsNews = Data.SportsNews.Clone();
            Shadow.ScienceNews = Data.ScienceNews.Clone();
            Shadow.HealthNews = Data.HealthNews.Clone();

            Shadow.dailyLevels = (int[])Data.dailyLevels.Clone();
            Shadow.newsLevels = (int[])Data.newsLevels.Clone();

            // Messages are cloned one by one, because cloning only the array would still share
            // each Message object.
            Shadow.messages = new Message[Data.messages.Length];
            for (int i = 0; i < Data.messages.Length; ++i)
                Shadow.messages[i] = Data.messages[i].Clone();

            Shadow.messagesHistory = (byte[])Data.messagesHistory.Clone();
        }

        public static bool IsLoaded()
        {
            return loaded;
        }

        /**
         * Only use this method for exceptional reasons !
         */
        public static void ResetLoadedFlag()
        {
            loaded = false;
        }

        /// <summary>
        /// Writes Data only when it differs from Shadow. The file starts with one random key byte
        /// and a four-byte little-endian hash of the plain serialized bytes. The BinaryFormatter
        /// output follows, with each byte at offset i XORed by (key * i) &amp; 255. Load reverses
        /// exactly this, so the two must change together.
        /// </summary>
        public static void Save()
        {
            // Before Load, or after DisableSaving, Data may be the default profile. Returning here
            // keeps it from overwriting the stored file.
            if (!loaded)
                return;

            // Every saved field is compared here. A field left out of this list would never cause
            // a save by itself changing.
            if (Shadow.muteVolume == Data.muteVolume
                 && Shadow.batterySafeMode == Data.batterySafeMode
                 && Shadow.noColor == Data.noColor
                 && Shadow.filter == Data.filter
                 && Shadow.adsBit == Data.adsBit
                 && Shadow.firstTime == Data.firstTime
                 && Shadow.tutorialDone == Data.tutorialDone
                 && Shadow.dailyLevelTried == Data.dailyLevelTried
                 && Shadow.newsLevelTried == Data.newsLevelTried
                 && Shadow.heartLevelTried == Data.heartLevelTried
                 && Shadow.levels500Tried == Data.levels500Tried
                 && Shadow.quickLevelsTried == Data.quickLevelsTried
                 && Shadow.hintTried == Data.hintTried
                 && Shadow.creditViewed == Data.creditViewed
                 && Shadow.messageViewRequested == Data.messageViewRequested
                 && Shadow.messageSoundsPlayed == Data.messageSoundsPlayed
                 && Shadow.firstStats == Data.firstStats
                 && Shadow.worldNewsCompleted == Data.worldNewsCompleted
                 && Shadow.localNewsCompleted == Data.localNewsCompleted
                 && Shadow.businessNewsCompleted == Data.businessNewsCompleted
                 && Shadow.technologyNewsCompleted == Data.technologyNewsCompleted
                 && Shadow.entertainmentNewsCompleted == Data.entertainmentNewsCompleted
                 && Shadow.sportsNewsCompleted == Data.sportsNewsCompleted
                 && Shadow.scienceNewsCompleted == Data.scienceNewsCompleted
                 && Shadow.healthNewsCompleted == Data.healthNewsCompleted
                 && Shadow.lastPlayDate == Data.lastPlayDate
                 && Shadow.rewardCompleteDate == Data.rewardCompleteDate
                 && Shadow.lastVideoPlayed == Data.lastVideoPlayed
                 && Shadow.lastMessageDate == Data.lastMessageDate
                 && Shadow.TotalTimePlayedInSeconds == Data.TotalTimePlayedInSeconds
                 && Shadow.NbrHints == Data.NbrHints
                 && Shadow.AccumulatedHints == Data.AccumulatedHints
                 && Shadow.NbrDailyCompleted == Data.NbrDailyCompleted
                 && Shadow.NoAds == Data.NoAds
                 && Shadow.BackgroundColorIndex == Data.BackgroundColorIndex
                 && Shadow.NbrDelta0Completed == Data.NbrDelta0Completed
                 && Shadow.NbrMessageCompleted == Data.NbrMessageCompleted
                 && Shadow.CornerSum0 == Data.CornerSum0
                 && Shadow.CornerSum1 == Data.CornerSum1
                 && Shadow.CornerSum2 == Data.CornerSum2
                 && Shadow.CornerSum3 == Data.CornerSum3
                 && Shadow.CornerSum4 == Data.CornerSum4
                 && Shadow.CornerSum5 == Data.CornerSum5
                 && Shadow.CornerSum6 == Data.CornerSum6
                 && Shadow.CornerSum7 == Data.CornerSum7
                 && Shadow.CornerSum8 == Data.CornerSum8
                 && Shadow.CornerSum9 == Data.CornerSum9
                 && Shadow.CornerSum10 == Data.CornerSum10
                 && Shadow.CornerSum11 == Data.CornerSum11
                 && Shadow.CornerSum12 == Data.CornerSum12
                 && Shadow.CornerSum13 == Data.CornerSum13
                 && Shadow.CornerSum14 == Data.CornerSum14
                 && Shadow.CornerSum15 == Data.CornerSum15
                 && Shadow.CornerSum16 == Data.CornerSum16
                 && Shadow.CornerSum17 == Data.CornerSum17
                 && Shadow.CornerSum18 == Data.CornerSum18
                 && Shadow.CornerSum19 == Data.CornerSum19
                 && Shadow.CornerSum20 == Data.CornerSum20
                 && Shadow.CornerSum21 == Data.CornerSum21
                 && Shadow.langSelected == Data.langSelected
                 && Shadow.email == Data.email
                 && Shadow.lang == Data.lang
                 && Shadow.timerLevel == Data.timerLevel
                 && Shadow.highScore == Data.highScore
                 && Shadow.uuid == Data.uuid
                 && Shadow.mask0 == Data.mask0
                 && Data.EasyLevelMasks.SequenceEqual(Shadow.EasyLevelMasks)
                && Data.HardLevelMasks.SequenceEqual(Shadow.HardLevelMasks)
                && Data.HardcoreLevelMasks.SequenceEqual(Shadow.HardcoreLevelMasks)
                && Data.DailyLevelMasks.SequenceEqual(Shadow.DailyLevelMasks)
                && Data.messagesHistory.SequenceEqual(Shadow.messagesHistory)
                && Data.WorldNews.Equal(Shadow.WorldNews)
                && Data.LocalNews.Equal(Shadow.LocalNews)
                && Data.BusinessNews.Equal(Shadow.BusinessNews)
                && Data.TechnologyNews.Equal(Shadow.TechnologyNews)
                && Data.EntertainmentNews.Equal(Shadow.EntertainmentNews)
                && Data.SportsNews.Equal(Shadow.SportsNews)
                && Data.ScienceNews.Equal(Shadow.ScienceNews)
                && Data.HealthNews.Equal(Shadow.HealthNews)
                && Data.dailyLevels.SequenceEqual(Shadow.dailyLevels)
                && Data.newsLevels.SequenceEqual(Shadow.newsLevels)
             )
            {
                bool equal = true;
                // Reached only when all other fields match. Any differing message slot falls
                // through to a write.
                for (int i = 0; i < Data.messages.Length; ++i)
                {
                    if (!Data.messages[i].Equal(Shadow.messages[i]))
                    {
                        equal = false;
                        break;
                    }
                }

                if (equal)
                    return;
            }

            // Shadow is refreshed before writing and is the object serialized, so the next Save
            // compares against exactly what went to disk.
            Copy();

            try
            {
                using (FileStream fileStream = System.IO.File.Create(Application.persistentDataPath + "/Delta0.dat"))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    MemoryStream memStream = new MemoryStream();

                    byte magic = (byte)UnityEngine.Random.Range(0, 255);
                    int hash = 0;
                    int i;
                    // Reserves five header bytes: the key now, and four zeros that receive the
                    // hash once the payload is known.
                    memStream.WriteByte(magic);
                    memStream.WriteByte(0);
                    memStream.WriteByte(0);
                    memStream.WriteByte(0);
                    memStream.WriteByte(0);
                    formatter.Serialize(memStream, Shadow);
                    // The loop starts at 5 to skip the header. The hash uses each plain byte
                    // before it is XORed, as hash = b + hash * 257 with int wraparound. For plain
                    // bytes 3 then 5 it goes 3, then 5 + 3 * 257 = 776. With key 10, the byte at
                    // offset 5 is XORed with 50 and the one at offset 6 with 60.
                    for (i = 5; i < memStream.Length; i++)
                    {
                        // GetBuffer returns the stream's own array, so the XOR happens in place.
                        // That array can be longer than Length, which is why the loop stops at
                        // Length.
                        hash = memStream.GetBuffer()[i] + hash * 257;
                        memStream.GetBuffer()[i] = (byte)(memStream.GetBuffer()[i] ^ ((magic * i) & 255));
                    }
                    // The hash is stored low byte first at offsets 1 to 4.
                    memStream.GetBuffer()[1] = (byte)(hash & 0xff);
                    memStream.GetBuffer()[2] = (byte)((hash >> 8) & 0xff);
                    memStream.GetBuffer()[3] = (byte)((hash >> 16) & 0xff);
                    memStream.GetBuffer()[4] = (byte)((hash >> 24) & 0xff);
                    // WriteTo copies only the first Length bytes of the stream to the file.
                    memStream.WriteTo(fileStream);
                    fileStream.Close();
                }
            }
            catch (Exception)
            {
                // Nothing was written: a fresh Shadow makes the next Save try again.
                Shadow = new Persistent();
            }

            // Runs after each Save that found a change, whether or not the write succeeded.
            // UploadStats throttles itself to one upload per hour.
            Main.Instance().UploadStats();
        }

        /// <summary>
        /// Reads and checks the file, replacing Data only when the stored hash matches. It then
        /// patches null containers, snapshots Shadow and enables saving. A read or deserialization
        /// error leaves Data as it was.
        /// </summary>
        public static void Load()
        {
            try
            {
                String path = Application.persistentDataPath + "/Delta0.dat";
                if (System.IO.File.Exists(path))
                {
                    using (FileStream fileStream = System.IO.File.Open(path, FileMode.Open))
                    {
                        byte[] buffer = new byte[fileStream.Length];
                        // Reads the whole file in one call: five header bytes followed by the
                        // masked payload.
                        fileStream.Read(buffer, 0, (int)fileStream.Length);

                        byte magic = buffer[0];
                        // Reassembles the little-endian hash written at offsets 1 to 4.
                        int hash = buffer[1] + (buffer[2] << 8) + (buffer[3] << 16) + (buffer[4] << 24);

                        int h = 0;
                        // Removes the mask first and then hashes the restored byte, mirroring the
                        // order Save used.
                        for (int i = 5; i < buffer.Length; i++)
                        {
                            buffer[i] = (byte)(buffer[i] ^ ((magic * i) & 255));
                            h = buffer[i] + h * 257;
                        }

                        MemoryStream memStream = new MemoryStream();
                        memStream.Write(buffer, 0, buffer.Length);
                        // Deserialization starts at offset 5, past the header.
                        memStream.Seek(5, SeekOrigin.Begin);

                        // On a mismatch the current Data stays, which at startup is the fresh
                        // profile from the static initializer.
                        if (h == hash)
                        {
                            BinaryFormatter formatter = new BinaryFormatter();
                            Data = (Persistent)formatter.Deserialize(memStream);
                        }
                        fileStream.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs after success, mismatch or error alike. Any container still null is
                // replaced with an empty one of the constructor's size, so later code can index it
                // without checks. Unlike the constructor, restored dailyLevels and newsLevels are
                // all zero, and a rebuilt messages array has no welcome message.
                if (Data.EasyLevelMasks == null)
                    Data.EasyLevelMasks = new byte[63];

                if (Data.HardLevelMasks == null)
                    Data.HardLevelMasks = new byte[63];

                if (Data.HardcoreLevelMasks == null)
                    Data.HardcoreLevelMasks = new byte[63];

                if (Data.DailyLevelMasks == null)
                    Data.DailyLevelMasks = new byte[3];

                if (Data.WorldNews == null)
                    Data.WorldNews = new News();

                if (Data.LocalNews == null)
                    Data.LocalNews = new News();

                if (Data.BusinessNews == null)
                    Data.BusinessNews = new News();

                if (Data.TechnologyNews == null)
                    Data.TechnologyNews = new News();

                if (Data.EntertainmentNews == null)
                    Data.EntertainmentNews = new News();

                if (Data.SportsNews == null)
                    Data.SportsNews = new News();

                if (Data.ScienceNews == null)
                    Data.ScienceNews = new News();

                if (Data.HealthNews == null)
                    Data.HealthNews = new News();

                if (Data.messages == null)
                {
                    Data.messages = new Message[256];
                    for (int i = 0; i < Data.messages.Length; ++i)
                        Data.messages[i] = new Persistent.Message();
                }

                if (Data.messagesHistory == null)
                    Data.messagesHistory = new byte[((Quotes.Size + 7) >> 3)];

                // News records that exist but lack their arrays are reset here as well.
                Data.WorldNews.AllocIfNull();
                Data.LocalNews.AllocIfNull();
                Data.BusinessNews.AllocIfNull();
                Data.TechnologyNews.AllocIfNull();
                Data.EntertainmentNews.AllocIfNull();
                Data.SportsNews.AllocIfNull();
                Data.ScienceNews.AllocIfNull();
                Data.HealthNews.AllocIfNull();

                if (Data.dailyLevels == null)
                    Data.dailyLevels = new int[Logic.NbrDailyLevels];
                if (Data.newsLevels == null)
                    Data.newsLevels = new int[256];
            }

            // The snapshot is taken after the fix-ups, so the patched defaults alone do not make
            // the first Save write anything.
            Copy();

            // Save is allowed only from this point on.
            loaded = true;

            // shareware stays true unless the mask derived from the stored email equals mask0.
            shareware = !(Utilities.GetMask(Data.email) == Data.mask0);
        }
    };

    //=============================================================================
    public static Main Instance()
    {
        // Unity's bool test on an object is false for both null and destroyed objects, so a
        // destroyed instance is looked up again. The method returns null if no Main exists in the
        // scene.
        if (!singleton)
        {
            singleton = FindObjectOfType(typeof(Main)) as Main;
        }

        return singleton;
    }

    //=============================================================================
    public void UploadStats()
    {
        // Builds a 40-byte packet and sends it as Base64 appended to the localized stats link.
        // Offsets 0 to 3 hold a random key and 4 to 5 a check value. Offset 6 holds the platform
        // id, 7 to 31 the achievement bits, 32 to 35 the player id and 36 to 39 the
        // completed-level count, multi-byte values low byte first.
        DateTime now = DateTime.Now;
        // At most one upload per hour: an earlier call returns before anything is built or
        // changed.
        if ((now - updateUserStats).TotalHours <= 1)
            return;
        updateUserStats = now;

        byte[] bytes = new byte[8 + 4 + 28];
        int i = 0;
        // Random 32-bit key used to mask the packet, made from two 16-bit draws.
        UInt32 uniq = (UInt32)(UnityEngine.Random.Range(0, 65535) | (UnityEngine.Random.Range(0, 65535) << 16));
        bytes[i++] = (byte)((uniq >> 0) & 255);
        bytes[i++] = (byte)((uniq >> 8) & 255);
        bytes[i++] = (byte)((uniq >> 16) & 255);
        bytes[i++] = (byte)((uniq >> 24) & 255);
        i += 2; //hash

        // firstStats is still false only before the first upload, so bit 7 marks that upload.
        // Setting it here changes Data after Save has taken its snapshot, so the next Save writes
        // the file again.
        bytes[i++] = (byte)(Resources.GetCurrentPlatformId() | (Persistent.Data.firstStats ? 0 : 128));
        Persistent.Data.firstStats = true;

        int j = 0;
        // One bit per achievement from TutorialCompleted up to COUNT, packed low bit first.
        // Achievement j goes to byte 7 + j / 8, bit j % 8, so j = 10 sets bit 2 of byte 8. The 25
        // reserved bytes hold 200 bits.
        for (AchievementsMenu.StringId stringId = AchievementsMenu.StringId.TutorialCompleted; stringId < AchievementsMenu.StringId.COUNT; ++stringId)
        {
            bytes[i + (j >> 3)] = (byte)(bytes[i + (j >> 3)] | ((AchievementsMenu.IsCompleted(stringId)) ? 1 << (j & 7) : 0));
            j += 1;
        }
        i += 25;

        uint player = Resources.GetPlayerId();
        uint delta0Completed = (uint)Persistent.Data.NbrDelta0Completed;

        bytes[i++] = (byte)((player >> 0) & 255);
        bytes[i++] = (byte)((player >> 8) & 255);
        bytes[i++] = (byte)((player >> 16) & 255);
        bytes[i++] = (byte)((player >> 24) & 255);
        bytes[i++] = (byte)((delta0Completed >> 0) & 255);
        bytes[i++] = (byte)((delta0Completed >> 8) & 255);
        bytes[i++] = (byte)((delta0Completed >> 16) & 255);
        bytes[i++] = (byte)((delta0Completed >> 24) & 255);

        ushort hash = 0;
        // 16-bit check over bytes 6 to 39 of the plain packet: each byte is shifted left by its
        // index mod 8 and XORed in.
        for (i = 0; i < (8 + 4 + 28 - 6); i++)
        {
            hash = (ushort)(hash ^ (bytes[i + 6] << (i & 7)));
        }
        bytes[4] = (byte)((hash >> 0) & 255);
        bytes[5] = (byte)((hash >> 8) & 255);
        // Bytes 6 to 39 are then masked with the key shifted right by index mod 16, leaving the
        // key and check value in bytes 0 to 5 readable.
        for (i = 0; i < (8 + 4 + 28 - 6); i++)
        {
            bytes[i + 6] = (byte)(bytes[i + 6] ^ ((uniq >> (i & 15)) & 255));
        }

        // The coroutine is kept in userStatsRoutine so OnDisable can stop it.
        userStatsRoutine = Utilities.UploadUserStats(Localization.Instance().GetText(Localization.TextID.UserStatsLink) + Convert.ToBase64String(bytes));
        StartCoroutine(userStatsRoutine);
    }

    public Mode GetMode()
    {
        return mode;
    }

    public News GetNews()
    {
        return news;
    }

    public GameObject GetMenu(Menu menu)
    {
        return Menus[(int)menu];
    }

    public int GetLevelCount()
    {
        return levelCount;
    }

    /// <summary>
    /// Advances to the next level and returns the new index. Outside tutorials, and only when Logic
    /// accepts levelCount, it also counts a completion and tallies each original corner value into
    /// CornerSum0 to CornerSum21. Values outside 0 to 21 are not tallied.
    /// </summary>
    public int IncreaseLevel()
    {
        if (!IsTutorial() && Logic.Instance().Valid(levelCount))
        {
            ++Persistent.Data.NbrDelta0Completed;
            Logic logic = Logic.Instance();
            for (int c = 0; c < Logic.NbrCorners; ++c)
            {
                int corner = logic.GetOriginalCorner(c);
                switch (corner)
                {
                    case 0: ++Persistent.Data.CornerSum0; break;
                    case 1: ++Persistent.Data.CornerSum1; break;
                    case 2: ++Persistent.Data.CornerSum2; break;
                    case 3: ++Persistent.Data.CornerSum3; break;
                    case 4: ++Persistent.Data.CornerSum4; break;
                    case 5: ++Persistent.Data.CornerSum5; break;
                    case 6: ++Persistent.Data.CornerSum6; break;
                    case 7: ++Persistent.Data.CornerSum7; break;
                    case 8: ++Persistent.Data.CornerSum8; break;
                    case 9: ++Persistent.Data.CornerSum9; break;
                    case 10: ++Persistent.Data.CornerSum10; break;
                    case 11: ++Persistent.Data.CornerSum11; break;
                    case 12: ++Persistent.Data.CornerSum12; break;
                    case 13: ++Persistent.Data.CornerSum13; break;
                    case 14: ++Persistent.Data.CornerSum14; break;
                    case 15: ++Persistent.Data.CornerSum15; break;
                    case 16: ++Persistent.Data.CornerSum16; break;
                    case 17: ++Persistent.Data.CornerSum17; break;
                    case 18: ++Persistent.Data.CornerSum18; break;
                    case 19: ++Persistent.Data.CornerSum19; break;
                    case 20: ++Persistent.Data.CornerSum20; break;
                    case 21: ++Persistent.Data.CornerSum21; break;
                }
            }
        }

        // levelCount advances even when nothing was counted.
        return ++levelCount;
    }

    /// <summary>
    /// True only in Tutorials mode while levelCount is below Logic.NbrTutorialLevels.
    /// </summary>
    public bool IsTutorial()
    {
        if (mode != Mode.Tutorials)
            return false;
        return (levelCount < Logic.NbrTutorialLevels);
    }

    /// <summary>
    /// True when either the play screen or the tutorial screen is the active menu object.
    /// </summary>
    public bool IsInGame()
    {
        if (Menus[(int)Menu.Play].activeSelf)
            return true;
        if (Menus[(int)Menu.Tutorials].activeSelf)
            return true;
        return false;
    }

    public bool IsMuteVolume()
    {
        return Persistent.Data.muteVolume;
    }

    public bool IsBatterySafeMode()
    {
        return Persistent.Data.batterySafeMode;
    }

    public bool IsNoColor()
    {
        return Persistent.Data.noColor;
    }

    public bool IsFilter()
    {
        return Persistent.Data.filter;
    }

    /// <summary>
    /// Marks the current level complete in the active mode's mask, at bit levelCount &amp; 7 of
    /// byte levelCount &gt;&gt; 3. Level 13, for instance, sets 0x20 in byte 1. Tutorials, Quick
    /// and Timer have no case and record nothing.
    /// </summary>
    public void UpdateProgression()
    {
        byte mask = (byte)(1 << (levelCount & 7));

        switch (mode)
        {
            case Mode.Easy:
                Persistent.Data.EasyLevelMasks[levelCount >> 3] |= mask;
                break;
            case Mode.TopHard:
                Persistent.Data.HardLevelMasks[levelCount >> 3] |= mask;
                break;
            case Mode.HardNoDelta:
                Persistent.Data.HardcoreLevelMasks[levelCount >> 3] |= mask;
                break;
            case Mode.Daily:
                Persistent.Data.DailyLevelMasks[levelCount >> 3] |= mask;
                break;
            case Mode.News:
                {
                    switch (news)
                    {
                        case News.World:    Persistent.Data.WorldNews.Masks[levelCount >> 3] |= mask; break;
                        case News.Local:    Persistent.Data.LocalNews.Masks[levelCount >> 3] |= mask; break;
                        case News.Business: Persistent.Data.BusinessNews.Masks[levelCount >> 3] |= mask; break;
                        case News.Technology: Persistent.Data.TechnologyNews.Masks[levelCount >> 3] |= mask; break;
                        case News.Entertainment: Persistent.Data.EntertainmentNews.Masks[levelCount >> 3] |= mask; break;
                        case News.Sports: Persistent.Data.SportsNews.Masks[levelCount >> 3] |= mask; break;
                        case News.Science: Persistent.Data.ScienceNews.Masks[levelCount >> 3] |= mask; break;
                        case News.Health: Persistent.Data.HealthNews.Masks[levelCount >> 3] |= mask; break;
                    }
                }
                break;
            case Mode.Message:
                // In Message mode levelCount is a slot index; larger values are ignored instead of
                // indexing past the 256 slots.
                if (levelCount < Persistent.Data.messages.Length)
                {
                    Persistent.Data.messages[levelCount].completed = true;
                }
                break;
        }
    }

    public int GetHighScore()
    {
        return Persistent.Data.highScore;
    }

    /// <summary>
    /// Keeps the larger of the stored high score and Logic's current score.
    /// </summary>
    public void UpdateHighscore()
    {
        if (Logic.Instance().GetCurrentScore() > Persistent.Data.highScore)
        {
            Persistent.Data.highScore = Logic.Instance().GetCurrentScore();
        }
    }

    /// <summary>
    /// Fits the orthographic camera and stretches the background sprite to fill it. The half-height
    /// stays 7 for screens at least as wide as 9:16 and grows for taller ones. At 1080x2400 the
    /// ratio is 0.45, giving 7 + (0.5625 - 0.45) * 16 = 8.8.
    /// </summary>
    void ComputeScreenResolution()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        screenRatio = ((float)screenWidth / (float)screenHeight);

        float screenBoxRatio = 7f;
        if (screenRatio < (9f / 16f))
        {
            screenBoxRatio += ((9f / 16f) - screenRatio) * 16;
        }
        Camera.main.orthographicSize = screenBoxRatio;

        float halfCameraHeight = Camera.main.orthographicSize;
        float yHeight = halfCameraHeight * 2;
        // Visible width in world units is the full height times the aspect ratio. Dividing by the
        // sprite's bounds gives the scale at which it exactly covers the view.
        float xSize = (yHeight) / Screen.height * Screen.width;
        Background.transform.localScale = new Vector3(xSize / Background.sprite.bounds.size.x, yHeight / Background.sprite.bounds.size.y, 1);
    }

    /// <summary>
    /// Applies the battery setting (30 or 60 fps) and restores the first background material.
    /// Resetting the cached size to 1 makes Update recompute the camera and background scale on the
    /// next frame.
    /// </summary>
    void UpdateBatteryMode()
    {
        Application.targetFrameRate = Persistent.Data.batterySafeMode ? 30 : 60;
        Background.material = BackgroundMaterials[0];
        screenWidth = 1;
        screenHeight = 1;
    }

    /// <summary>
    /// Does nothing once NoAds differs from AdsValue. Otherwise it shows an ad when AdsTime has
    /// reached 300.
    /// </summary>
    public void CheckForAds()
    {
        if (Persistent.Data.NoAds != AdsValue)
        {
            return;
        }

        if (Instance().AdsTime >= TimeToLaunchAds)
        {
            Instance().OnShowAds();
        }
    }

    void Awake()
    {
        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
        Screen.sleepTimeout = -1;
        // The profile is loaded before anything else in this component reads Persistent.Data.
        Persistent.Load();

        userStatsRoutine = null;
        screenRatio = 1;
        currentMultiColor = Color.black;
        multiColorTime = 1;
        AdsTime = UnityEngine.Random.value * 240;

        // 67 colours: a fixed tint, two greys, 32 evenly spaced hues at one saturation and value,
        // then each of those hues blended halfway to grey.
        int hueCount = 32;
        BackgroundColorsList = new Color[(2 * hueCount) + 3];
        int j = 0;
        {
            BackgroundColorsList[j++] = Color.HSVToRGB(5f / 9f, 62f / 64f, 71f / 128f);
            BackgroundColorsList[j++] = Color.gray * 0.5f;
            BackgroundColorsList[j++] = Color.gray * 0.25f;
            for (int c = 0; c < hueCount; c++) BackgroundColorsList[j++] = Color.HSVToRGB(c / (float)hueCount, 62f / 64f, 71f / 128f);
            // j - hueCount points at the matching hue from the previous loop; for j = 35 it reads
            // index 3, the first hue.
            for (int c = 0; c < hueCount; c++) { BackgroundColorsList[j] = Color.Lerp(BackgroundColorsList[j - hueCount], Color.gray, 0.5f); ++j; }
        }
        // In multicolour mode the starting colour and the first target are both random, so Update
        // starts blending at once.
        if (Persistent.Data.BackgroundColorIndex < 0)
        {
            currentMultiColor = (Instance().BackgroundColorsList[UnityEngine.Random.Range(0, Instance().BackgroundColorsList.Length)]);
            BackgroundColor = (Instance().BackgroundColorsList[UnityEngine.Random.Range(0, Instance().BackgroundColorsList.Length)]);
        }
    }

    /// <summary>
    /// Fills one envelope slot with a new puzzle and an unused quote, returning false if the
    /// profile is not loaded or no slot can be reused. The slots are sorted first, so scanning from
    /// the end finds the oldest empty slot (level 0), or failing that the oldest completed one.
    /// </summary>
    public bool NewRandomMessage()
    {
        if (!Persistent.IsLoaded())
            return false;

        SortMessages();
        int newIndex = -1;
        for (int i = Persistent.Data.messages.Length - 1; i >= 0; --i)
        {
            if (Persistent.Data.messages[i].level == 0)
            {
                newIndex = i;
                break;
            }
        }
        if (newIndex == -1)
        {
            for (int i = Persistent.Data.messages.Length - 1; i >= 0; --i)
            {
                if (Persistent.Data.messages[i].completed)
                {
                    newIndex = i;
                    break;
                }
            }
        }
        if (newIndex < 0)
            return false;

        // mod ranges from 2 to 8, so each cell value is 0 to mod - 1 and fits in three bits.
        int mod = UnityEngine.Random.Range(0, 7) + 2;
        if (mod < 2) mod = 2;
        else if (mod > 8) mod = 8;

        int[] solution = new int[9];
        int[] corners = new int[4];
        int[] xCorners = new int[4];

        int level = 0;
        int xLevel = 0;
        // Repeats until the scrambled grid has at least one corner sum different from the
        // original. OR-ing the four differences gives zero only when every difference is zero.
        do
        {
            for (int i = 0; i < 9; ++i) solution[i] = (UnityEngine.Random.Range(0, 255)) % mod;

            // Packs the nine cells three bits apart into 27 bits; cell k occupies bits 3k to 3k +
            // 2.
            level = solution[0] | (solution[1] << 3) | (solution[2] << 6) | (solution[3] << 9) | (solution[4] << 12) | (solution[5] << 15) | (solution[6] << 18) | (solution[7] << 21) | (solution[8] << 24);
            // Four corner sums, each over three cells of the 3x3 grid. For cells 1,0,2,1,0,1,2,0,1
            // they are 1+0+1 = 2, 0+2+1 = 3, 1+2+0 = 3 and 1+0+1 = 2.
            corners[0] = solution[0] + solution[1] + solution[3];
            corners[1] = solution[1] + solution[2] + solution[5];
            corners[2] = solution[3] + solution[6] + solution[7];
            corners[3] = solution[5] + solution[7] + solution[8];

            // Four passes of random swaps scramble the cells; the scrambled grid is then packed
            // into xLevel the same way.
            for (int x = 0; x < 4; ++x)
            {
                for (int i = 0; i < 9; ++i)
                {
                    var r = UnityEngine.Random.Range(0, 255) % 9;
                    Utilities.Swap(ref solution[r], ref solution[i]);
                }
            }
            xLevel = solution[0] | (solution[1] << 3) | (solution[2] << 6) | (solution[3] << 9) | (solution[4] << 12) | (solution[5] << 15) | (solution[6] << 18) | (solution[7] << 21) | (solution[8] << 24);
            xCorners[0] = solution[0] + solution[1] + solution[3];
            xCorners[1] = solution[1] + solution[2] + solution[5];
            xCorners[2] = solution[3] + solution[6] + solution[7];
            xCorners[3] = solution[5] + solution[7] + solution[8];

        }
        while (((xCorners[0] - corners[0]) | (xCorners[1] - corners[1]) | (xCorners[2] - corners[2]) | (xCorners[3] - corners[3])) == 0);

        // The slot is reset before the new puzzle is stored. The current time makes it the newest
        // entry after sorting.
        Persistent.Data.messages[newIndex].completed = false;
        Persistent.Data.messages[newIndex].thanksLevel = false;
        Persistent.Data.messages[newIndex].date = DateTime.Now;

        Persistent.Data.messages[newIndex].level = level;
        Persistent.Data.messages[newIndex].xLevel = xLevel;

        // message text
        int quoteIndex = UnityEngine.Random.Range(0, Quotes.Size);
        // Uses the random quote if its history bit is clear. Otherwise it takes the first unused
        // quote, and if every quote is used, another random one. Quote 13, for instance, is bit 5
        // of byte 1.
        int historyIndex = quoteIndex >> 3;
        int localFlag = 1 << (quoteIndex & 7);

        if ((Persistent.Data.messagesHistory[historyIndex] & localFlag) != 0)
        {
            quoteIndex = 0;
            for (; quoteIndex < Quotes.Size; ++quoteIndex)
            {
                historyIndex = quoteIndex >> 3;
                localFlag = 1 << (quoteIndex & 7);
                if ((Persistent.Data.messagesHistory[historyIndex] & localFlag) == 0)
                    break;
            }
            if (quoteIndex >= Quotes.Size)
            {
                quoteIndex = UnityEngine.Random.Range(0, Quotes.Size);
            }
        }

        Persistent.Data.messagesHistory[historyIndex] = (byte)(Persistent.Data.messagesHistory[historyIndex] | localFlag);
        // Quotes.Data holds pairs, with the text at 2 * q and the author at 2 * q + 1.
        Persistent.Data.messages[newIndex].text = Quotes.Data[quoteIndex * 2 + 0];
        Persistent.Data.messages[newIndex].from = Quotes.Data[quoteIndex * 2 + 1];

        // An empty author is replaced by a random name from Resources.
        if (Persistent.Data.messages[newIndex].from.Length == 0)
            Persistent.Data.messages[newIndex].from = Resources.Instance().GetRandomName();

        // Sorting again puts the new message first.
        SortMessages();
        return true;
    }

    /// <summary>
    /// Sorts the slots in place by date, newest first. Array.Sort is not stable, so slots with
    /// equal dates keep no particular order.
    /// </summary>
    public void SortMessages()
    {
        Array.Sort(Persistent.Data.messages,
            Comparer<Persistent.Message>.Create((x, y) => { return x.date > y.date ? -1 : x.date == y.date ? 0 : 1; })
            );
    }

    /// <summary>
    /// Each time the component is enabled, this resets the mode, applies the battery frame rate and
    /// prefetches both ad kinds.
    /// </summary>
    void OnEnable()
    {
        mode = Mode.Tutorials;
        UpdateBatteryMode();

        Ads2Menu.PrefetchInterstitial();
        Ads2Menu.PrefetchRewardedAd();
    }

    /// <summary>
    /// Saves first, then stops any running stats upload and releases the interstitial.
    /// </summary>
    void OnDisable()
    {
        Persistent.Save();
        if (userStatsRoutine != null)
            StopCoroutine(userStatsRoutine);

        Ads2Menu.ReleaseInterstitial();
    }

    /// <summary>
    /// Saves on application pause events, subject to the same loaded and change checks as any Save.
    /// </summary>
    void OnApplicationPause()
    {
        Persistent.Save();
    }

    /// <summary>
    /// After this call, Save does nothing until Load runs again.
    /// </summary>
    public void DisableSaving()
    {
        Persistent.ResetLoadedFlag();
    }

    void Start()
    {
        // All three menu fields start at Count, so the first SelectMenu call always sees a change.
        previousMenu = currentMenu = nextMenu = Menu.Count;
        levelCount = 0;
        screenWidth = 1;
        screenHeight = 1;
        // Players who have not chosen a language yet see the language menu first.
        SelectMenu((Persistent.Data.langSelected == true) ? Menu.Main : Menu.LocalizationMenu);
        InitializePurchasing();

        HintBonusNotificationText.text = Localization.Instance().GetText(Localization.TextID.HintIcon);
        HintBonusNotification.SetActive(false);
        HintBonusTime = 0;
    }

    /// <summary>
    /// Per-frame driver. It refits the camera when the screen size changes, updates the background
    /// colour, and applies a pending nextMenu by calling SelectMenu with Count. It also animates
    /// the hint notification and runs menu-specific tasks about once per second.
    /// </summary>
    void Update()
    {
        // ScreenResolution
        if ((screenWidth != Screen.width) || (screenHeight != Screen.height))
        {
            ComputeScreenResolution();
        }
        // A negative index blends towards a random target at |index| * 0.05 per second and draws a
        // new target whenever multiColorTime passes 1. A non-negative index picks a fixed colour,
        // wrapped by modulo, so 70 selects entry 3 of 67.
        if (Persistent.Data.BackgroundColorIndex < 0)
        {
            float multiColorDelta = Math.Abs(Persistent.Data.BackgroundColorIndex) * 0.05f * Time.deltaTime;
            multiColorTime += multiColorDelta;
            if (multiColorTime >= 1)
            {
                multiColorTime -= 1;
                currentMultiColor = (Instance().BackgroundColorsList[UnityEngine.Random.Range(0, Instance().BackgroundColorsList.Length)]);
            }
            BackgroundColor = Color.Lerp(BackgroundColor, currentMultiColor, multiColorDelta);
        }
        else
        {
            int colorIndex = Math.Abs(Persistent.Data.BackgroundColorIndex) % BackgroundColorsList.Length;
            BackgroundColor = BackgroundColorsList[colorIndex];
        }

        {
            // The shader receives the colour in xyz and the screen aspect ratio in w through _T.
            Vector4 BackgroundMaterialParams = new Vector4(BackgroundColor.r, BackgroundColor.g, BackgroundColor.b, screenRatio);
            Background.material.SetVector("_T", BackgroundMaterialParams);
        }
        // Next Menu
        if (nextMenu != currentMenu)
            SelectMenu(Menu.Count);

        // Hint bonus
        if (HintBonusTime > 0)
        {
            // The timer falls at half speed, so the notification lasts two seconds after
            // RequestHint.
            HintBonusTime -= Time.deltaTime * 0.5f;
            HintBonusNotificationText.text = Localization.Instance().GetText(Localization.TextID.HintIcon);
            // The icon text doubles for each completed level set (1, 2, 4 or 8 copies), matching
            // the count << bonus multiplier in RequestHint.
            if (IsHeartLevelsCompleted())
            {
                HintBonusNotificationText.text += HintBonusNotificationText.text;
            }
            if (IsHardNoDeltaLevelsCompleted())
            {
                HintBonusNotificationText.text += HintBonusNotificationText.text;
            }
            if (IsTopHardLevelsCompleted())
            {
                HintBonusNotificationText.text += HintBonusNotificationText.text;
            }
            // Lerp from one to zero by the remaining time, so the icon grows from nothing to full
            // size while its colour and alpha fade to zero.
            HintBonusNotificationText.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, HintBonusTime);
            HintBonusNotificationText.color = HintBonusTime * Color.white;
            HintBonusNotification.SetActive(HintBonusTime > 0);
        }

        // deltaTime moves 10% towards each frame time, so slowUpdate crosses 1 about once per
        // second of play.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        slowUpdate += deltaTime;
        if (slowUpdate >= 1.0f)
        {
            slowUpdate -= 1.0f;
            // Most menus check for new envelopes once per second. How-to-play, play, tutorial,
            // logo, magic, ad and message screens skip the check.
            switch (currentMenu)
            {
                case Menu.Main:
                    CheckForMails();
                    // On the main menu, a pending deep link switches to Message mode and starts
                    // the requested slot. The index is then cleared so the link runs only once.
                    if(deeplinkIndex != -1) {
                        OnMessageMenu();
                        OnClickCustomGames(deeplinkIndex);
                        deeplinkIndex = -1;
                    }
                    break;
                case Menu.HowToPlay:
                    break;
                case Menu.Play:
                    break;
                case Menu.PlayConfig:
                    CheckForMails();
                    break;
                case Menu.Tutorials:
                    break;
                case Menu.GameMode:
                    CheckForMails();
                    break;
                case Menu.Credits:
                    CheckForMails();
                    break;
                case Menu.Options:
                    CheckForMails();
                    break;
                case Menu.GameLevelSelection:
                    CheckForMails();
                    break;
                case Menu.GameNews:
                    CheckForMails();
                    break;
                case Menu.LocalizationMenu:
                    CheckForMails();
                    break;
                case Menu.Logo:
                    break;
                case Menu.Magic:
                    break;
                case Menu.Cart:
                    CheckForMails();
                    break;
                case Menu.Ads:
                    break;
                case Menu.Adsense:
                    break;
                case Menu.TintColorMenu:
                    CheckForMails();
                    break;
                case Menu.WriteMessage:
                    CheckForMails();
                    break;
                case Menu.Achievements:
                    CheckForMails();
                    break;
                case Menu.Social:
                    CheckForMails();
                    break;
                case Menu.Stats:
                    CheckForMails();
                    break;
                case Menu.Leaderboards:
                    CheckForMails();
                    break;
                case Menu.CartPlatformMenu:
                    CheckForMails();
                    break;
                case Menu.MessageMenu:
                    break;
            }
        }
    }

    /// <summary>
    /// Switches to menu, or to the pending nextMenu when called with Count. previousMenu keeps its
    /// value when leaving Ads or Adsense, so backing out after an ad skips the ad screen. Every
    /// entry of Menus is toggled so only currentMenu stays active.
    /// </summary>
    public void SelectMenu(Menu menu = Menu.Count)
    {
        if (menu != Menu.Count)
            nextMenu = menu;
        if ((currentMenu != Menu.Ads) && (currentMenu != Menu.Adsense))
            previousMenu = currentMenu;

        currentMenu = nextMenu;

        for (int i = 0; i < Menus.Length; ++i)
        {
            Menus[i].SetActive(i == (int)currentMenu);
        }
    }

    public void SetPrevMenu(Menu menu = Menu.Main)
    {
        previousMenu = menu;
    }

    public Menu GetPreviousMenu()
    {
        return previousMenu;
    }

    public Menu GetCurrentMenu()
    {
        return currentMenu;
    }

    //=============================
    public void OnMainMenu()
    {
        nextMenu = Menu.Main;
    }

    public void OnGameModeMenu()
    {
        nextMenu = Menu.GameMode;
    }

    public void OnGameNewsMenu()
    {
        // Refused in shareware mode, like the other gated entries.
        if (Main.shareware)
            return;

        nextMenu = Menu.GameNews;
    }

    public void OnCredits()
    {
        nextMenu = Menu.Credits;
    }

    public void OnOptions()
    {
        nextMenu = Menu.Options;
    }

    public void OnHowToPlay()
    {
        nextMenu = Menu.HowToPlay;
    }

    /// <summary>
    /// While the level is unsolved this opens the config menu. Once it is solved, News and Message
    /// modes ask Logic for the next level, and other modes do nothing.
    /// </summary>
    public void OnPlayConfigMenu()
    {
        if (!Logic.Instance().IsCompleted())
        {
            nextMenu = Menu.PlayConfig;
            return;
        }
        if (mode == Mode.News || mode == Mode.Message)
        {
            Logic.Instance().RequestNext();
        }
    }

    public void OnLocalizationMenu()
    {
        nextMenu = Menu.LocalizationMenu;
    }

    /// <summary>
    /// Indices inside the list choose a fixed colour. Larger ones are shifted down by the list
    /// length plus TintColorMenu.RandomColorCount, which gives a negative value (multicolour mode,
    /// with speed from its magnitude) for indices below that sum. In that case the blend restarts
    /// with random colours.
    /// </summary>
    public void OnSelectBackgroundColor(int colorIndex)
    {
        // Negative inputs are folded to their absolute value first.
        colorIndex = Math.Abs(colorIndex);
        if (colorIndex >= BackgroundColorsList.Length)
        {
            colorIndex = colorIndex - BackgroundColorsList.Length - TintColorMenu.RandomColorCount;
            multiColorTime = 1;
            currentMultiColor = (Instance().BackgroundColorsList[UnityEngine.Random.Range(0, Instance().BackgroundColorsList.Length)]);
            BackgroundColor = (Instance().BackgroundColorsList[UnityEngine.Random.Range(0, Instance().BackgroundColorsList.Length)]);
        }
        Persistent.Data.BackgroundColorIndex = colorIndex;
    }

    /// <summary>
    /// A real language change resets each cached news date to FromOADate(0). The first selection
    /// ends the language prompt and opens the main menu directly; later ones return to Options.
    /// </summary>
    public void OnSelectLanguage(int choice)
    {
        if (Persistent.Data.lang != (Localization.LangID)choice)
        {
            WorldNews.UpdatedDate = DateTime.FromOADate(0);
            LocalNews.UpdatedDate = DateTime.FromOADate(0);
            BusinessNews.UpdatedDate = DateTime.FromOADate(0);
            TechnologyNews.UpdatedDate = DateTime.FromOADate(0);
            EntertainmentNews.UpdatedDate = DateTime.FromOADate(0);
            SportsNews.UpdatedDate = DateTime.FromOADate(0);
            ScienceNews.UpdatedDate = DateTime.FromOADate(0);
            HealthNews.UpdatedDate = DateTime.FromOADate(0);
        }

        Persistent.Data.lang = (Localization.LangID)choice;
        if (Persistent.Data.langSelected == false)
        {
            Persistent.Data.langSelected = true;
            SelectMenu(Menu.Main);
        }
        else
        {
            OnOptions();
        }
    }

    //=============================
    public void OnMagicMenu()
    {
        // The magic menu is refused during tutorial levels.
        if (Instance().IsTutorial())
            return;
        nextMenu = Menu.Magic;
    }

    //=============================
    public void OnWorldLeaderboardsMenu()
    {
        nextMenu = Menu.Leaderboards;
    }

    //=================
    public void OnHint(int quarter)
    {
        // Spends one hint to unlock the given quarter in Logic and hides that quarter's button.
        // With no hints left, only the click sound plays.
        if (Persistent.Data.NbrHints > 0)
        {
            Audio.Instance().OnUnlocks();
            --Persistent.Data.NbrHints;
            Logic.Instance().UnlockHint(quarter);
            MagicMenu.Instance().HintButtons[quarter].SetActive(false);
        }
        else
        {
            Audio.Instance().OnClickButton();
        }
    }

    /// <summary>
    /// Adds count hints, doubled once per completed level set: with two sets done, 4 becomes 4
    /// &lt;&lt; 2 = 16. AccumulatedHints grows by the same amount and is not reduced when hints are
    /// spent.
    /// </summary>
    public void RequestHint(int count = 1)
    {
        HintBonusTime = 1.0f;
        int bonus = ((IsHeartLevelsCompleted()) ? 1 : 0) + ((IsTopHardLevelsCompleted()) ? 1 : 0) + ((IsHardNoDeltaLevelsCompleted()) ? 1 : 0);
        Persistent.Data.NbrHints += (count << bonus);
        Persistent.Data.AccumulatedHints += (count << bonus);
        Audio.Instance().OnUnlocks();
    }

    //=============================
    public void OnCartMenu()
    {
        nextMenu = Menu.CartPlatformMenu;
    }

    //=============================
    public void OnShowAds()
    {
    }

    public void OnShowAdsReward()
    {
    }

    /// <summary>
    /// Counts the set bits in EasyLevelMasks, adding each bit of every byte; a byte of 0x0B adds 3.
    /// </summary>
    public static int GetHeartLevelsCount()
    {
        int count = 0;
        for (int i = 0; i < Persistent.Data.EasyLevelMasks.Length; ++i)
        {
            byte mask = Persistent.Data.EasyLevelMasks[i];
            count += (mask & 1) + ((mask >> 1) & 1) + ((mask >> 2) & 1) + ((mask >> 3) & 1) + ((mask >> 4) & 1) + ((mask >> 5) & 1) + ((mask >> 6) & 1) + ((mask >> 7) & 1);
        }
        return count;
    }

    /// <summary>
    /// Same bit count over HardLevelMasks.
    /// </summary>
    public static int GetHardLevelsCount()
    {
        int count = 0;
        for (int i = 0; i < Persistent.Data.HardLevelMasks.Length; ++i)
        {
            byte mask = Persistent.Data.HardLevelMasks[i];
            count += (mask & 1) + ((mask >> 1) & 1) + ((mask >> 2) & 1) + ((mask >> 3) & 1) + ((mask >> 4) & 1) + ((mask >> 5) & 1) + ((mask >> 6) & 1) + ((mask >> 7) & 1);
        }
        return count;
    }

    /// <summary>
    /// Same bit count over HardcoreLevelMasks.
    /// </summary>
    public static int GetHardcoreLevelsCount()
    {
        int count = 0;
        for (int i = 0; i < Persistent.Data.HardcoreLevelMasks.Length; ++i)
        {
            byte mask = Persistent.Data.HardcoreLevelMasks[i];
            count += (mask & 1) + ((mask >> 1) & 1) + ((mask >> 2) & 1) + ((mask >> 3) & 1) + ((mask >> 4) & 1) + ((mask >> 5) & 1) + ((mask >> 6) & 1) + ((mask >> 7) & 1);
        }
        return count;
    }

    /// <summary>
    /// Sums byte values rather than bits. The target 0xff * 62 + 0x0F = 15825 is the sum when the
    /// first 62 bytes are 0xFF and the last is 0x0F, which means levels 0 to 499 are all done (62 *
    /// 8 + 4 = 500).
    /// </summary>
    public bool IsHeartLevelsCompleted()
    {
        int count = 0;
        for (int i = 0; i < Persistent.Data.EasyLevelMasks.Length; ++i)
        {
            count += Persistent.Data.EasyLevelMasks[i];
        }
        return count == 0xff * 62 + 0x0F;
    }

    /// <summary>
    /// Same sum test over HardLevelMasks.
    /// </summary>
    public bool IsTopHardLevelsCompleted()
    {
        int count = 0;
        for (int i = 0; i < Persistent.Data.HardLevelMasks.Length; ++i)
        {
            count += Persistent.Data.HardLevelMasks[i];
        }
        return count == 0xff * 62 + 0x0F;
    }

    /// <summary>
    /// Same sum test over HardcoreLevelMasks.
    /// </summary>
    public bool IsHardNoDeltaLevelsCompleted()
    {
        int count = 0;
        for (int i = 0; i < Persistent.Data.HardcoreLevelMasks.Length; ++i)
        {
            count += Persistent.Data.HardcoreLevelMasks[i];
        }
        return count == 0xff * 62 + 0x0F;
    }

    /// <summary>
    /// Counts slots that hold a message, meaning both packed values are non-zero.
    /// </summary>
    public int GetTotalEnvelopeCount()
    {
        int Total = 0;
        for (int i = 0; i < Persistent.Data.messages.Length; ++i)
        {
            if (Persistent.Data.messages[i].level == 0)
                continue;
            if (Persistent.Data.messages[i].xLevel == 0)
                continue;
            ++Total;
        }
        return Total;
    }

    /// <summary>
    /// Like GetTotalEnvelopeCount, but skips completed messages.
    /// </summary>
    public int GetEnvelopeCount()
    {
        int Unopened = 0;
        for (int i = 0; i < Persistent.Data.messages.Length; ++i)
        {
            if (Persistent.Data.messages[i].level == 0)
                continue;
            if (Persistent.Data.messages[i].xLevel == 0)
                continue;
            if (Persistent.Data.messages[i].completed)
                continue;
            ++Unopened;
        }
        return Unopened;
    }

    /// <summary>
    /// Grants new envelopes based on time since lastMessageDate: one per full six hours, capped at
    /// 4. A random count from 1 to n - 1 of them is then kept, with n = 1 still giving 1. After 13
    /// hours, 13 / 6 = 2 and Range(1, 2) returns 1.
    /// </summary>
    public void CheckForMails()
    {
        if (!Persistent.IsLoaded())
            return;

        DateTime now = DateTime.Now;
        double hours = (now - Persistent.Data.lastMessageDate).TotalHours;
        int nbrForceEnvelopes = (int)(hours / 6);
        if (nbrForceEnvelopes > 4)
            nbrForceEnvelopes = 4;

        int Unopened = GetEnvelopeCount();

        if (nbrForceEnvelopes > 0)
        {
            nbrForceEnvelopes = UnityEngine.Random.Range(1, nbrForceEnvelopes);
            // The next six-hour window starts 0 to 127 minutes from now. It moves even when the
            // check below stops delivery, so those envelopes are not carried over.
            Persistent.Data.lastMessageDate = now.AddMinutes(UnityEngine.Random.Range(0, 128));

            // No envelopes are added in shareware mode or while more than four are unopened.
            if (shareware || Unopened > 4)
                return;

            // The mail sound is skipped during the first five seconds after the scene loads.
            if (Time.timeSinceLevelLoad >= 5)
            {
                Audio.Instance().OnEmail();
            }

            while (nbrForceEnvelopes-- > 0)
            {
                NewRandomMessage();
            }
        }
    }

    //=============================
    public void OnPlayWithTutorial()
    {
        // Starts the tutorial at level 0 and has Logic build the first level before the how-to
        // screen opens.
        nextMenu = Menu.HowToPlay;
        levelCount = 0;
        mode = Mode.Tutorials;
        Logic.Instance().GenerateFirstLevel();
    }

    public void OnPlayQuick()
    {
        // Random start level 0 to 2 and GenerateQuick with 2 or 3, since Range's upper bound is
        // exclusive. Timer mode below sets up the same way.
        if (Main.shareware)
            return;

        nextMenu = Menu.HowToPlay;
        levelCount = UnityEngine.Random.Range(0, 3);
        mode = Mode.Quick;
        Logic.Instance().GenerateQuick(UnityEngine.Random.Range(2, 4));
        Persistent.Data.quickLevelsTried = true;
    }

    public void OnPlayEasy()
    {
        // Level sets go through the selection screen; the level itself is chosen later by
        // OnClickCustomGames.
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.Easy;
    }

    public void OnPlayTopHard()
    {
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.TopHard;
    }

    public void OnPlayHardNoDelta()
    {
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.HardNoDelta;
    }

    public void OnPlayDaily()
    {
        if (Main.shareware)
            return;

        nextMenu = Menu.GameLevelSelection;
        mode = Mode.Daily;
    }

    public void OnPlayTimer()
    {
        if (Main.shareware)
            return;

        nextMenu = Menu.HowToPlay;
        levelCount = UnityEngine.Random.Range(0, 3);
        mode = Mode.Timer;
        Logic.Instance().GenerateQuick(UnityEngine.Random.Range(2, 4));
        Persistent.Data.quickLevelsTried = true;
    }

    public void OnPlayNewsWorlds()
    {
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.News;
        news = News.World;
    }

    public void OnPlayNewsLocal()
    {
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.News;
        news = News.Local;
    }

    public void OnPlayNewsBusiness()
    {
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.News;
        news = News.Business;
    }

    public void OnPlayNewsTechnology()
    {
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.News;
        news = News.Technology;
    }

    public void OnPlayNewsEntertainment()
    {
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.News;
        news = News.Entertainment;
    }

    public void OnPlayNewsSports()
    {
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.News;
        news = News.Sports;
    }

    public void OnPlayNewsScience()
    {
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.News;
        news = News.Science;
    }

    public void OnPlayNewsHealth()
    {
        nextMenu = Menu.GameLevelSelection;
        mode = Mode.News;
        news = News.Health;
    }

    public void OnMessageMenu()
    {
        mode = Mode.Message;
        nextMenu = Menu.MessageMenu;
    }

    public void OnWriteMessageMenu()
    {
        // Reading messages is open to everyone, but writing one is refused in shareware mode.
        if (Main.shareware)
            return;
        mode = Mode.Message;
        nextMenu = Menu.WriteMessage;
    }

    //===========
    public void OnRefreshGame()
    {
        // Tutorial levels reload unchanged and other levels are reshuffled. If the refresh came
        // from an ad menu play resumes, otherwise the previous menu returns.
        if (!IsTutorial())
        {
            Logic.Instance().Shuffle();
        }
        else
        {
            Logic.Instance().Reload();
        }

        if (previousMenu != Menu.Ads && previousMenu != Menu.Adsense)
            OnBackMenu();
        else
            OnBackToGame();
    }

    //=============
    public void OnClickNews()
    {
        // Only after the level is solved: News mode opens the article at AllNews[levelCount], and
        // Message mode lets Game act on the message.
        if (Logic.Instance().IsCompleted())
        {
            if (mode == Mode.News)
                Utilities.OpenURL(Utilities.AllNews[Instance().GetLevelCount()].link);
            else if (mode == Mode.Message)
                Game.Instance().ExecuteWWWFromMessageIfNeeded();
        }
    }

    //=============
    public void OnClickCustomGames(int level)
    {
        // Level 0, and every Message-mode level, shows the how-to screen first. levelCount is set
        // before the mode's generator runs.
        levelCount = level;
        nextMenu = (level == 0) ? Menu.HowToPlay : Menu.Play;
        switch (mode)
        {
            case Mode.Easy: Logic.Instance().GenerateEasy(); break;
            case Mode.TopHard: Logic.Instance().GenerateHard(); break;
            case Mode.HardNoDelta: Logic.Instance().GenerateHardcore(); break;
            case Mode.Daily: Logic.Instance().GenerateDaily(); break;
            case Mode.News: Logic.Instance().GenerateNews(); break;
            case Mode.Message:
                nextMenu = Menu.HowToPlay;
                Logic.Instance().GenerateForMessage();
                break;
        }
    }

    public void OnDebugAds()
    {
        // Opens the ad menu directly, restarts the ad timer and sets AdsMenu.RewardAds to false;
        // the next handler sets it to true.
        AdsTime = 0f;
        nextMenu = Menu.Ads;
        AdsMenu.RewardAds = false;
    }

    public void OnDebugAdsReward()
    {
        AdsTime = 0f;
        nextMenu = Menu.Ads;
        AdsMenu.RewardAds = true;
    }

    public void OnDebugAdsenseReward()
    {
        // Same for the Adsense menu, with the flag on Ads2Menu instead.
        AdsTime = 0f;
        nextMenu = Menu.Adsense;
        Ads2Menu.RewardAds = true;
    }

    public void OnDebugAdsenseInter()
    {
        AdsTime = 0f;
        nextMenu = Menu.Adsense;
        Ads2Menu.RewardAds = false;
    }

    public void OnToggleSounds()
    {
        Persistent.Data.muteVolume = !(Persistent.Data.muteVolume);
    }

    public void OnToggleBattery()
    {
        // Also reapplies the frame rate and forces a camera refresh through UpdateBatteryMode.
        Persistent.Data.batterySafeMode = !(Persistent.Data.batterySafeMode);
        UpdateBatteryMode();
    }

    public void OnSelectTintColorMenu()
    {
        SelectMenu(Menu.TintColorMenu);
    }

    public void OnToggleColor()
    {
        Persistent.Data.noColor = !(Persistent.Data.noColor);
    }

    public void OnToggleFilter()
    {
        Persistent.Data.filter = !(Persistent.Data.filter);
    }

    public void OnBackToGame()
    {
        // Returns to Options if the game menu was opened from there, otherwise to the tutorial or
        // play screen depending on IsTutorial.
        if (previousMenu == Menu.Options)
        {
            nextMenu = Menu.Options;
        }
        else
        {
            nextMenu = (IsTutorial()) ? Menu.Tutorials : Menu.Play;
        }
    }

    public void OnBackMenu()
    {
        nextMenu = previousMenu;
    }

    public void OnAfterTintColorMenu()
    {
        nextMenu = Menu.Options;
    }

    public void OnGameMenuBack()
    {
        // Re-enters the current mode's level selection by calling its handler again, which also
        // reapplies the shareware gate for Daily. Tutorials, Quick and Timer go to the mode menu.
        switch (mode)
        {
            case Mode.Easy: OnPlayEasy(); break;
            case Mode.TopHard: OnPlayTopHard(); break;
            case Mode.HardNoDelta: OnPlayHardNoDelta(); break;
            case Mode.Daily: OnPlayDaily(); break;
            case Mode.Message: OnMessageMenu(); break;
            case Mode.News:
                {
                    switch (news)
                    {
                        case News.World: OnPlayNewsWorlds(); break;
                        case News.Local: OnPlayNewsLocal(); break;
                        case News.Business: OnPlayNewsBusiness(); break;
                        case News.Technology: OnPlayNewsTechnology(); break;
                        case News.Entertainment: OnPlayNewsEntertainment(); break;
                        case News.Sports: OnPlayNewsSports(); break;
                        case News.Science: OnPlayNewsScience(); break;
                        case News.Health: OnPlayNewsHealth(); break;
                    }
                }
                break;
            default: OnGameModeMenu(); break;
        }
    }

    public void OnBackMenuSelection()
    {
        // Leaves level selection. Level sets and Daily return to the mode menu, News to the
        // category menu, Message to the message menu, and anything else to previousMenu.
        switch (mode)
        {
            case Mode.Easy:
            case Mode.TopHard:
            case Mode.HardNoDelta: OnGameModeMenu(); break;
            case Mode.Daily: OnGameModeMenu(); break;
            case Mode.News: OnGameNewsMenu(); break;
            case Mode.Message: OnMessageMenu(); break;
            default:
                nextMenu = previousMenu;
                break;
        }
    }

    //=============================
    public void OnWebsite()
    {
        Utilities.OpenURL("https://" + Localization.Instance().GetText(Localization.TextID.Website));
    }

    public void OnBuy()
    {
        Utilities.OpenURL("https://" + Localization.Instance().GetText(Localization.TextID.Buy));
    }

    public void OnEmail()
    {
        // Builds a mailto link whose subject carries the credits title, platform, engine version
        // and frame rate, escaped for a URL; the body is empty.
        string recipient = "delta0@support.example";
        string subject = Utilities.EscapeURL("[" + Localization.Instance().GetText(Localization.TextID.CreditsTitle) + " - " + Application.platform + " - " + Application.unityVersion + "/" + Application.targetFrameRate + "]");
        string body = Utilities.EscapeURL("");
        Application.OpenURL("mailto:" + recipient + "?subject=" + subject + "&body=" + body);
    }

    public void OnStore()
    {
        Utilities.OpenURL(Localization.Instance().GetText(Localization.TextID.Website));
    }

    public void OnShare()
    {
        Utilities.OpenURL(Localization.Instance().GetText(Localization.TextID.ShareLink));
    }

    public void OnShareMessage(string url)
    {
        Utilities.OpenURL(url);
    }

    public void OnUpdateMatrixForMessage()
    {
    }

    public void OnShareMessage()
    {
    }

    //=============================
    public void OnLeaderboard()
    {
        nextMenu = Menu.Achievements;
    }

    public void OnSocialMenu()
    {
        nextMenu = Menu.Social;
    }

    public void OnStatsMenu()
    {
        nextMenu = Menu.Stats;
    }

    IEnumerator ShareAndroid()
    {
        // Only waits for the end of the frame.
        yield return new WaitForEndOfFrame();
    }

    IEnumerator ShareAndroidUrl(String url)
    {
        yield return new WaitForEndOfFrame();
    }

    public void OnQuit()
    {
        Application.Quit();
    }
    //============== In app purchasing

    private static string kProductIDConsumable0 = "com.delta0.4hints";
    /// <summary>
    /// products lists the first no-ads id, then the three hint packs, then the second no-ads id.
    /// </summary>
    private static string kProductIDConsumable1 = "com.delta0.16hints";
    private static string kProductIDConsumable2 = "com.delta0.256hints";
    private static string kProductIDNonConsumable0 = "com.delta0.noads";
    private static string kProductIDNonConsumable1 = "com.delta0.noads2";
    public static String[] products =
    {
        kProductIDNonConsumable0,
        kProductIDConsumable0,
        kProductIDConsumable1,
        kProductIDConsumable2,
        kProductIDNonConsumable1
    };

    public static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Registers three consumable hint packs and two non-consumable products with Unity IAP, once.
    /// The outcome arrives in OnInitialized or OnInitializeFailed.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductIDConsumable0, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable1, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable2, ProductType.Consumable);
        builder.AddProduct(kProductIDNonConsumable0, ProductType.NonConsumable);
        builder.AddProduct(kProductIDNonConsumable1, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both references are set only in OnInitialized, so purchases and restores do nothing
        // before it runs.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable0()
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through IStoreListener.OnPurchaseSucceeded or IStoreListener.OnPurchaseFailed.
        BuyProductID(kProductIDConsumable0);
    }

    public void BuyConsumable1()
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through IStoreListener.OnPurchaseSucceeded or IStoreListener.OnPurchaseFailed.
        BuyProductID(kProductIDConsumable1);
    }

    public void BuyConsumable2()
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through IStoreListener.OnPurchaseSucceeded or IStoreListener.OnPurchaseFailed.
        BuyProductID(kProductIDConsumable2);
    }

    public void BuyNonConsumable0()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either
        // through IStoreListener.OnPurchaseSucceeded or IStoreListener.OnPurchaseFailed.
        BuyProductID(kProductIDNonConsumable0);
    }

    public void BuyNonConsumable1()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either
        // through IStoreListener.OnPurchaseSucceeded or IStoreListener.OnPurchaseFailed.
        BuyProductID(kProductIDNonConsumable1);
    }

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... stop restoring.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
            });
        }
    }

    // Store Listener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // On each initialization, an owned no-ads product (one with a receipt) turns ads off
        // again. The flag is therefore restored even when the saved profile was reset.
        if (m_StoreController != null && m_StoreController.products != null && m_StoreController.products.all != null)
        {
            for (int i = 0; i < m_StoreController.products.all.Length; ++i)
            {
                var p = m_StoreController.products.all[i];
                if (p != null && p.availableToPurchase && p.receipt != null)
                {
                    if (p.definition.id.Equals(kProductIDNonConsumable0) || p.definition.id.Equals(kProductIDNonConsumable1))
                    {
                        // Any value other than AdsValue disables ads; a random draw that happens
                        // to equal it is replaced with 0.
                        Persistent.Data.NoAds = UnityEngine.Random.Range(0, int.MaxValue);
                        if (Persistent.Data.NoAds == Main.AdsValue)
                            Persistent.Data.NoAds = 0;
                    }
                }
            }
        }
    }

    // Store Listener
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
    }

    // Store Listener
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable0, StringComparison.Ordinal))
        {
            // Hint packs grant 4, 16 or 256 hints, each multiplied by RequestHint's completion
            // bonus.
            RequestHint(4);
        }
        // Or ... a consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1, StringComparison.Ordinal))
        {
            RequestHint(16);
        }
        // Or ... a consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2, StringComparison.Ordinal))
        {
            RequestHint(256);
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable0, StringComparison.Ordinal))
        {
            // Disables ads and asks the cart menu to refresh.
            Persistent.Data.NoAds = UnityEngine.Random.Range(0, int.MaxValue);
            if (Persistent.Data.NoAds == Main.AdsValue)
                Persistent.Data.NoAds = 0;
            CartMenu.needToBeUpdate = true;
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable1, StringComparison.Ordinal))
        {
            // The second no-ads product also grants 20 hints, multiplied by the same bonus.
            RequestHint(20);
            Persistent.Data.NoAds = UnityEngine.Random.Range(0, int.MaxValue);
            if (Persistent.Data.NoAds == Main.AdsValue)
                Persistent.Data.NoAds = 0;
            CartMenu.needToBeUpdate = true;
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
    }
}
