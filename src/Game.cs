/*
 * Drives the puzzle screen: it reads the board from Logic and mirrors it into sprites, corner
 * indicators and the info line, then animates completion. Awake captures the sprites' layout,
 * OnEnable resets the view and seeds lastRefresh, and Update redraws only when Logic's refresh
 * counter moves before running per-mode work such as the Timer countdown. colorsCorners is filled
 * here and read elsewhere through GetColorCorner. Generate and Shuffle reset the timer between
 * levels, and the message modes keep two character buffers that a Utilities routine updates on
 * every text refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    public Text Title;
    public SpriteRenderer[] SpriteObjects;
    public TextMesh[] TextObjects;
    public TextMesh[] TextShadowObjects;
    public GameObject[] Links;
    public Text[] Indicators;
    public Text Info;
    public Text InfoMsg;
    public Text Menu;
    public Hint HintScript;
    public Image ColorMessage;

    /// <summary>
    /// Last refresh counter seen from Logic; Update redraws indicators, objects, text and hints
    /// only when the counter differs from it.
    /// </summary>
    int lastRefresh;
    /// <summary>
    /// Set once a new high score has enlarged the Quick-mode text, so that pop happens at most once
    /// per OnEnable.
    /// </summary>
    bool newHighScore;
    /// <summary>
    /// Countdown shown in Timer mode; lastTimerLevel is the budget the countdown restarts from
    /// after a boost or a new level.
    /// </summary>
    float timerLevel;
    float lastTimerLevel;

    Color[] colorsCorners;
    Vector3[] originalPosObjects;
    Vector3[] originalScaleObjects;

    string message;
    /// <summary>
    /// Both buffers start as copies of the same text and are passed by ref to a Utilities routine
    /// on each text refresh; messageEncrypted is the one displayed and later scanned for a web
    /// address.
    /// </summary>
    char[] messageSource;
    char[] messageEncrypted;

    private static Game singleton;

    public GameObject[] HidingObjects;

    public static Game Instance()
    {
        if (!singleton) { singleton = FindObjectOfType(typeof(Game)) as Game; }
        return singleton;
    }

    public Vector3[] GetOriginalPosObjects()
    {
        return originalPosObjects;
    }

    public Vector3[] GetOriginalScaleObjects()
    {
        return originalScaleObjects;
    }

    void Awake()
    {
        // Captured in Awake, before OnEnable shrinks every sprite to zero, so these are the layout
        // values that the grow animations lerp back to.
        originalScaleObjects = new Vector3[SpriteObjects.Length];
        originalPosObjects = new Vector3[SpriteObjects.Length];
        for (int i = 0; i < SpriteObjects.Length; i++)
        {
            originalScaleObjects[i] = SpriteObjects[i].transform.localScale;
            originalPosObjects[i] = SpriteObjects[i].transform.position;
        }

        // Sized to Indicators, but OnEnable and Completed write four entries, so at least four
        // indicators are required.
        colorsCorners = new Color[Indicators.Length];
    }

    void OnEnable()
    {
        bool messageMode = (Main.Instance().GetMode() == Main.Mode.Message || Main.Instance().GetMode() == Main.Mode.News);
        Info.enabled = !messageMode;
        InfoMsg.enabled = messageMode;

        Menu.text = Localization.Instance().GetText(Localization.TextID.MenuIcon);

        ColorMessage.color = Resources.Instance().MessageColors[0];

        // The returned counter seeds lastRefresh, so Update only redraws once Logic reports a
        // change.
        lastRefresh = Logic.Instance().ResetLevel();

        colorsCorners[0] = colorsCorners[1] = colorsCorners[2] = colorsCorners[3] = Color.clear;

        for (int i = 0; i < SpriteObjects.Length; i++)
        {
            // Sprites start collapsed, and Update grows them back toward originalScaleObjects,
            // giving a pop-in on every enable.
            SpriteObjects[i].transform.localScale = Vector3.zero;
        }

        newHighScore = false;

        InfoMsg.transform.localScale = Info.transform.localScale = Vector3.one;

        if (Main.Instance().GetMode() == Main.Mode.News)
        {
            SetNewsMessage();
        }
        else if (Main.Instance().GetMode() == Main.Mode.Message)
        {
            // Two ToCharArray calls give two separate arrays, so changing one buffer leaves the
            // other intact. The level count must index a stored message.
            messageSource = Main.Persistent.Data.messages[Main.Instance().GetLevelCount()].text.ToCharArray();
            messageEncrypted = Main.Persistent.Data.messages[Main.Instance().GetLevelCount()].text.ToCharArray();
        }

        timerLevel = Logic.TimerLevel;
        lastTimerLevel = Logic.TimerLevel;
    }

    void OnDisable()
    {
        Title.text = "";
        // TextObjects and TextShadowObjects are indexed by the sprite count, so both must be at
        // least as long as SpriteObjects.
        for (int i = 0; i < SpriteObjects.Length; i++)
        {
            TextObjects[i].text = "";
            TextShadowObjects[i].text = "";
        }

        Main.Persistent.Save();
    }

    public void SetNewsMessage()
    {
        // Until loading finishes, the buffers keep their previous contents, which may still be
        // null; ExecuteWWWFromMessageIfNeeded checks for that.
        if (Utilities.IsLoadingCompleted())
        {
            message = Utilities.AllNews[Main.Instance().GetLevelCount()].title;
            messageSource = message.ToCharArray();
            messageEncrypted = message.ToCharArray();
        }
    }

    public Color GetColorCorner(int index)
    {
        return colorsCorners[index];
    }

    void UpdateIndicators()
    {
        // HardNoDelta hides the size of each difference and shows only one of two icons after the
        // target number.
        if (Main.Instance().GetMode() == Main.Mode.HardNoDelta)
        {
            for (int i = 0; i < Indicators.Length; i++)
            {
                int delta = Logic.Instance().GetCorner(i) - Logic.Instance().GetOriginalCorner(i);
                Indicators[i].text = (delta != 0 ? $"{Logic.Instance().GetOriginalCorner(i)} {{\uF00D}}" : $"{Logic.Instance().GetOriginalCorner(i)} {{\uF00C}}");
                // Colour index 0 marks a mismatched corner and 1 a matched one, unless no-colour
                // mode forces white.
                Indicators[i].color = (Main.Instance().IsNoColor() ? Color.white : Resources.Instance().IndicatorColors[delta != 0 ? 0 : 1]);
            }
        }
        else
        {
            for (int i = 0; i < Indicators.Length; i++)
            {
                int delta = Logic.Instance().GetCorner(i) - Logic.Instance().GetOriginalCorner(i);

                if (delta != 0)
                {
                    // Doubled braces are literal, so a target of 10 with a current value of 13
                    // prints "10 {+3}", and a current value of 8 prints "10 {-3}", the minus
                    // coming from the negative delta itself.
                    Indicators[i].text = (delta > 0 ? $"{Logic.Instance().GetOriginalCorner(i)} {{+{delta}}}" : $"{Logic.Instance().GetOriginalCorner(i)} {{{delta}}}");
                }
                else
                {
                    Indicators[i].text = $"{Logic.Instance().GetOriginalCorner(i)} {{\uF00C}}";
                }

                Indicators[i].color = (Main.Instance().IsNoColor() ? Color.white : Resources.Instance().IndicatorColors[delta != 0 ? 0 : 1]);
            }
        }
    }

    void UpdateObjects()
    {
        var t = Logic.Instance().GetTable();

        bool noColor = Main.Instance().IsNoColor();

        for (int i = 0; i < SpriteObjects.Length; i++)
        {
            // Table values index Resources.Sprites directly, so every value must be a valid sprite
            // index; no-colour mode swaps in one shared sprite.
            SpriteObjects[i].sprite = noColor ? Resources.Instance().NoColor : Resources.Instance().Sprites[t[i]];
            TextObjects[i].text = t[i].ToString();
            TextShadowObjects[i].text = t[i].ToString();
        }
    }

    void UpdateText()
    {
        // Shown one-based, so a level count of 0 prints as 1.
        int levelCount = Main.Instance().GetLevelCount() + 1;

        switch (Main.Instance().GetMode())
        {
            case Main.Mode.Quick:
                // Taken before UpdateHighscore. The enlarge below fires only when the
                // score-versus-stored-high-score comparison gives a different result after that
                // call, and newHighScore limits it to once.
                bool oldHigh = Logic.Instance().GetCurrentScore() > Main.Persistent.Data.highScore;

                Main.Instance().UpdateHighscore();

                Info.text = $"\n{Localization.Instance().GetText(Localization.TextID.TrophyIcon)} {Main.Instance().GetHighScore()}\n\n{Localization.Instance().GetText(Localization.TextID.QuickIcon)}  {Logic.Instance().GetCurrentScore()}  {Localization.Instance().GetText(Localization.TextID.QuickIcon)}\n";

                if (!newHighScore && Logic.Instance().GetCurrentScore() > Main.Persistent.Data.highScore != oldHigh)
                {
                    Info.transform.localScale = Vector3.one * 2f;
                    newHighScore = true;
                }

                break;

            case Main.Mode.Easy:
                Info.text = $"{Localization.Instance().GetText(Localization.TextID.EasyIcon)}  ({levelCount}/{Logic.NbrCustomLevels})  {Localization.Instance().GetText(Localization.TextID.EasyIcon)}";
                break;

            case Main.Mode.TopHard:
                Info.text = $"{Localization.Instance().GetText(Localization.TextID.TopHardIcon)}  ({levelCount}/{Logic.NbrCustomLevels})  {Localization.Instance().GetText(Localization.TextID.TopHardIcon)}";
                break;

            case Main.Mode.HardNoDelta:
                Info.text = $"{Localization.Instance().GetText(Localization.TextID.HardNoDeltaIcon)}  ({levelCount}/{Logic.NbrCustomLevels})  {Localization.Instance().GetText(Localization.TextID.HardNoDeltaIcon)}";
                break;

            case Main.Mode.Daily:
                Info.text = $"{Localization.Instance().GetText(Localization.TextID.DailyIcon)}  ({levelCount}/{Logic.NbrDailyLevels})  {Localization.Instance().GetText(Localization.TextID.DailyIcon)}";
                break;

            case Main.Mode.Timer:
                // The {0:00} format rounds to a whole number padded to two digits, so 7.6 seconds
                // shows as 08.
                Info.text = Localization.Instance().GetText(Localization.TextID.TimerIcon) + "  " + string.Format("{0:00}", timerLevel) + "  " + Localization.Instance().GetText(Localization.TextID.TimerIcon);
                break;

            case Main.Mode.News:
                // After completion, the menu button shows the play icon.
                Menu.text = Logic.Instance().IsCompleted() ? Localization.Instance().GetText(Localization.TextID.PlayIcon) : Localization.Instance().GetText(Localization.TextID.MenuIcon);

                Utilities.ObfuscateMessage(ref messageEncrypted, ref messageSource);
                InfoMsg.text = new string(messageEncrypted);
                break;

            case Main.Mode.Message:
                // Runs on every refresh, so the displayed buffer can change between refreshes; the
                // open or closed envelope icons then frame it depending on completion.
                Utilities.ObfuscateMessage(ref messageEncrypted, ref messageSource);
                if (Logic.Instance().IsCompleted())
                {
                    Menu.text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
                    InfoMsg.text = Localization.Instance().GetText(Localization.TextID.EnvelopeOpen) + " " + new string(messageEncrypted) + " " + Localization.Instance().GetText(Localization.TextID.EnvelopeOpen);
                }
                else
                {
                    Menu.text = Localization.Instance().GetText(Localization.TextID.MenuIcon);
                    InfoMsg.text = Localization.Instance().GetText(Localization.TextID.EnvelopeClose) + " " + new string(messageEncrypted) + " " + Localization.Instance().GetText(Localization.TextID.EnvelopeClose);
                }
                break;
        }
    }

    void Completed()
    {
        float time = Logic.Instance().GetCompletedTime();
        // A non-positive completion time keeps every sprite hidden.
        if (time <= 0f)
        {
            for (int i = 0; i < SpriteObjects.Length; i++)
            {
                SpriteObjects[i].transform.localScale = Vector3.zero;
            }
        }
        else
        {
            // Scales use the time capped at 1, and Lerp also clamps its factor, so the outer
            // sprites reach full size at time 0.125 and index 4 at 0.25.
            float t = (time > 1f ? 1f : time);

            for (int i = 0; i < SpriteObjects.Length; i++)
            {
                if (i == 4)
                {
                    SpriteObjects[i].transform.localScale = Vector3.Lerp(Vector3.zero, originalScaleObjects[i], t * 4f);
                }
                else
                {
                    SpriteObjects[i].transform.localScale = Vector3.Lerp(Vector3.zero, originalScaleObjects[i], t * 8f);
                }
            }

            // Uses the uncapped time to the fourth power, so brightness ramps slowly and then
            // fast: 0.5 gives about 0.16 and 1.0 gives 2.5, leaving the colour components above 1.
            Color c = Color.white * (time * time * time * time * 2.5f);
            colorsCorners[0] = c;
            colorsCorners[1] = c;
            colorsCorners[2] = c;
            colorsCorners[3] = c;
        }
    }

    public void Shuffle()
    {
        timerLevel = Logic.TimerLevel;
        lastTimerLevel = Logic.TimerLevel;
    }

    public void Generate()
    {
        Info.text = "";
        InfoMsg.text = "";
        HintScript.SetSprites();

        if (Main.Instance().GetMode() == Main.Mode.Timer)
        {
            // Early levels restart from 65, so the clamp below yields 60 when Logic.TimerLevel
            // allows it. Each later level takes 5 more off, down to a floor of 15 (60, 55 and so
            // on to 15).
            if (Main.Instance().GetLevelCount() <= 1) { lastTimerLevel = 65f; }
            lastTimerLevel = Mathf.Clamp(lastTimerLevel - 5f, 15f, Logic.TimerLevel);
            timerLevel = lastTimerLevel;

            // The persisted timerLevel keeps the smallest budget reached.
            if (timerLevel < Main.Persistent.Data.timerLevel)
            {
                Main.Persistent.Data.timerLevel = timerLevel;
            }
        }

        Main.Instance().CheckForAds();
    }

    public void Show() { for (int i = 0; i < HidingObjects.Length; i++) { HidingObjects[i].SetActive(true); } }
    public void Hide() { for (int i = 0; i < HidingObjects.Length; i++) { HidingObjects[i].SetActive(false); } }

    void Update()
    {
        // Runs every frame so that a pending achievement notification can replace the title.
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.GameTitle));

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape returns to the game from the Magic menu and opens the config menu from
            // anywhere else.
            if (Main.Instance().GetCurrentMenu() == Main.Menu.Magic)
            {
                Main.Instance().OnBackToGame();
            }
            else
            {
                Main.Instance().OnPlayConfigMenu();
            }
        }

        // Both counters grow only while this component is enabled.
        Main.Instance().AdsTime += Time.deltaTime;
        Main.Persistent.Data.TotalTimePlayedInSeconds += Time.deltaTime;

        // Check refresh
        int r = Logic.Instance().GetRefreshCounter();
        bool isCompleted = Logic.Instance().IsCompleted();

        // Redraw only on a counter change; HintScript also refreshes its sprites here.
        if (r != lastRefresh)
        {
            lastRefresh = r;
            UpdateIndicators();
            UpdateObjects();
            UpdateText();
            HintScript.SetSprites();
        }

        // Call method for played mode
        switch (Main.Instance().GetMode())
        {
            // Eases text enlarged by a new high score back to normal size; the factor of deltaTime
            // times 2 gives an exponential ease.
            case Main.Mode.Quick: Info.transform.localScale = Vector3.Lerp(Info.transform.localScale, Vector3.one, Time.deltaTime * 2f); break;
            // Fades the message backdrop toward colour 1 once completed and colour 0 before that.
            case Main.Mode.News: ColorMessage.color = Color.Lerp(ColorMessage.color, Resources.Instance().MessageColors[isCompleted ? 1 : 0], 4f * Time.deltaTime); break;
            case Main.Mode.Timer:
                if (!isCompleted)
                {
                    timerLevel -= Time.deltaTime;
                    // When time runs out, the code plays a sound, reshuffles the board and
                    // restarts with 5 more seconds, capped at Logic.TimerLevel, so repeated
                    // timeouts give more time each cycle.
                    if (timerLevel <= 0f) // Boost
                    {
                        Audio.Instance().OnSwitchItem();
                        Logic.Instance().Shuffle();
                        lastTimerLevel += 5f;
                        lastTimerLevel = Mathf.Min(lastTimerLevel, Logic.TimerLevel);
                        timerLevel = lastTimerLevel;

                        // Multiplying world positions by 1.25 pushes each sprite away from the
                        // origin; Item.Update then lerps them back home, producing a burst.
                        for (int i = 0; i < SpriteObjects.Length; i++) { SpriteObjects[i].transform.position *= 1.25f; } // break transform by scale 
                    }
                }
                else
                {
                    // Previews the next level's budget using the same formula that Generate
                    // applies to lastTimerLevel.
                    timerLevel = Mathf.Clamp(lastTimerLevel - 5f, 15f, Logic.TimerLevel);
                }
                UpdateText();
                break;
        }

        // Check Completed
        if (isCompleted)
        {
            Completed();
        }
        else
        {
            // User Input process, Scaling
            for (int i = 0; i < SpriteObjects.Length; i++)
            {
                // Eases each sprite back to its captured scale, undoing the zero scale set in
                // OnEnable or by a finished level.
                SpriteObjects[i].transform.localScale = Vector3.Lerp(SpriteObjects[i].transform.localScale, originalScaleObjects[i], Time.deltaTime * 16f);
            }

            for (int i = 0; i < Indicators.Length; i++)
            {
                // Each corner colour comes from LinksColors: index 1 when Logic reports that the
                // corner matches, and 0 otherwise.
                colorsCorners[i] = (Logic.Instance().SameCorner(i) ? Resources.Instance().LinksColors[1] : Resources.Instance().LinksColors[0]);
            }
        }
    }

    public void ExecuteWWWFromMessageIfNeeded()
    {
        if (messageEncrypted == null) { return; }

        string message = new string(messageEncrypted);
        string messageL = message.ToLower();
        if (messageL.Contains("www.") || messageL.Contains("http://") || messageL.Contains("https://"))
        {
            // IndexOf returns -1 for a missing prefix. ANDing with int.MaxValue turns -1 into
            // int.MaxValue so it cannot win the Min, while real indices pass through unchanged. If
            // the secure prefix starts at 12 and the others are absent, index is 12 and the text
            // from there is opened.
            int index = Mathf.Min(messageL.IndexOf("www.") & int.MaxValue, Mathf.Min(messageL.IndexOf("http://") & int.MaxValue, messageL.IndexOf("https://") & int.MaxValue));
            Utilities.OpenURL(message.Substring(index));
        }
    }
}
