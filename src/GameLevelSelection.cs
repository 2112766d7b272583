/*
 * Drives the level list for the chosen game mode. OnEnable picks the completion bit mask and level
 * count for the mode, counts completed levels and, in News mode, starts the news download
 * coroutine. Update then instantiates one list item per valid level, honoring the completed-level
 * filter, and keeps the counter text current. In Daily mode that counter is a countdown; in News
 * mode it is a loading animation, followed by reconciling the downloaded stories. Completion is
 * one bit per level: level i lives in levelMask[i >> 3] at bit i & 7.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameLevelSelection : MonoBehaviour
{
    public Text Title;
    public Text Back;
    public Text Counter;
    public Text Play;
    public Text Filter;

    public GameObject FitlerButton;
    public GameObject ContentPanel;
    public GameObject PrefabLevel0;
    public GameObject PrefabLevel1;

    public ScrollRect scrollRect;

    /// <summary>
    /// counter is the number of completed levels shown. ofs is the next level index Update will try
    /// to add to the list, and resetting it to 0 makes Update rebuild the whole list.
    /// </summary>
    int counter = 0;
    int ofs = 0;

    /// <summary>
    /// One of the persisted mask arrays of the current mode, chosen in OnEnable and read bit by bit
    /// here.
    /// </summary>
    byte[] levelMask = null;

    /// <summary>
    /// Number of levels in the current mode. In News mode it stays 0 until the download completes,
    /// then becomes the story count.
    /// </summary>
    int nbr;

    bool newsInitialized = false;
    /// <summary>
    /// Seconds accumulated toward the next Daily countdown refresh; starting at 1 makes the first
    /// Update draw it.
    /// </summary>
    float textTimeUpdated;

    System.Collections.IEnumerator newsRoutine = null;

    /// <summary>
    /// deltaY is the per-frame scrollbar velocity added in Update; lastY is the scrollbar value at
    /// the latest drag frame.
    /// </summary>
    float deltaY = 0;
    float lastY = 0;

    string titleText;

    void Start()
    {
        Back.text = Localization.Instance().GetText(Localization.TextID.GameModeIcon);
        Play.text = Localization.Instance().GetText(Localization.TextID.PlayIcon);
        Filter.text = Localization.Instance().GetText(Localization.TextID.FilterIcon);
    }

    void OnEnable()
    {
        Main.Persistent.Save();
        counter = 0;
        ofs = 0;
        newsRoutine = null;
        textTimeUpdated = 1;

        deltaY = 0;
        // Scrollbar value 1 is the top of a vertical scroll view, so each enable starts at the top
        // with no inertia.
        lastY = scrollRect.verticalScrollbar.value = 1;

        // Default count for the first three modes; Daily and News override it below.
        nbr = Logic.NbrCustomLevels;
        switch (Main.Instance().GetMode())
        {
            case Main.Mode.Easy:
                levelMask = Main.Persistent.Data.EasyLevelMasks;
                Main.Persistent.Data.heartLevelTried = true;
                break;

            case Main.Mode.TopHard:
                levelMask = Main.Persistent.Data.HardLevelMasks;
                Main.Persistent.Data.levels500Tried = true;
                break;

            case Main.Mode.HardNoDelta:
                levelMask = Main.Persistent.Data.HardcoreLevelMasks;
                Main.Persistent.Data.levels500Tried = true;
                break;
            case Main.Mode.Daily:
                    nbr = Logic.NbrDailyLevels;
                levelMask = Main.Persistent.Data.DailyLevelMasks;
                Main.Persistent.Data.dailyLevelTried = true;
                break;
            case Main.Mode.News:
                // News has no levels until the download finishes, so the counting loop below runs
                // zero times and counter stays 0.
                nbr = 0;
                newsInitialized = false;
                switch (Main.Instance().GetNews())
                {
                    case Main.News.World: levelMask = Main.Persistent.Data.WorldNews.Masks; break;
                    case Main.News.Local: levelMask = Main.Persistent.Data.LocalNews.Masks; break;
                    case Main.News.Business: levelMask = Main.Persistent.Data.BusinessNews.Masks; break;
                    case Main.News.Technology: levelMask = Main.Persistent.Data.TechnologyNews.Masks; break;
                    case Main.News.Entertainment: levelMask = Main.Persistent.Data.EntertainmentNews.Masks; break;
                    case Main.News.Sports: levelMask = Main.Persistent.Data.SportsNews.Masks; break;
                    case Main.News.Science: levelMask = Main.Persistent.Data.ScienceNews.Masks; break;
                    case Main.News.Health: levelMask = Main.Persistent.Data.HealthNews.Masks; break;
                }
                break;
        }

        // For example, level 10 is bit 2 of byte 1, since 10 >> 3 = 1 and 10 & 7 = 2.
        for (int i = 0; i < nbr; i++)
        {
            if ((levelMask[i >> 3] & (1 << (i & 7))) != 0)
            {
                counter++;
            }
        }
        Counter.text = Localization.Instance().GetText(Localization.TextID.TrophyIcon) + "  " + counter + "/" + nbr + "  " + Localization.Instance().GetText(Localization.TextID.TrophyIcon);
        switch (Main.Instance().GetMode())
        {
            case Main.Mode.Easy:
                // The percentage divides Main's heart-level count by 500 and formats it with up to
                // two decimals, so a count of 123 shows as 24.6%.
                Counter.text = Localization.Instance().GetText(Localization.TextID.TrophyIcon) + "  " + counter + "/" + nbr + " - " + (Main.GetHeartLevelsCount() / 500.0f).ToString("#0.##%") + " " + Localization.Instance().GetText(Localization.TextID.TrophyIcon);
                if (Main.Instance().IsHeartLevelsCompleted())
                {
                    Counter.text += Localization.Instance().GetText(Localization.TextID.HeartCompletedBonus);
                }
                titleText = Localization.Instance().GetText(Localization.TextID.GameModeEasyTitle);
                break;

            case Main.Mode.TopHard:
                Counter.text = Localization.Instance().GetText(Localization.TextID.TrophyIcon) + "  " + counter + "/" + nbr + " - " + (Main.GetHardLevelsCount() / 500.0f).ToString("#0.##%") + " " + Localization.Instance().GetText(Localization.TextID.TrophyIcon);
                if (Main.Instance().IsTopHardLevelsCompleted())
                {
                    Counter.text += Localization.Instance().GetText(Localization.TextID.TopHardCompletedBonus);
                }
                titleText = Localization.Instance().GetText(Localization.TextID.GameModeHardTitle);
                break;

            case Main.Mode.HardNoDelta:
                Counter.text = Localization.Instance().GetText(Localization.TextID.TrophyIcon) + "  " + counter + "/" + nbr + " - " + (Main.GetHardcoreLevelsCount() / 500.0f).ToString("#0.##%") + " " + Localization.Instance().GetText(Localization.TextID.TrophyIcon);
                if (Main.Instance().IsHardNoDeltaLevelsCompleted())
                {
                    Counter.text += Localization.Instance().GetText(Localization.TextID.HardNoDeltaCompletedBonus);
                }
                titleText = Localization.Instance().GetText(Localization.TextID.GameModeHardcoreTitle);
                break;
            case Main.Mode.Daily:
                titleText = Localization.Instance().GetText(Localization.TextID.GameModeDailyTitle);
                // Daily clears the counter here because Update rewrites it with the countdown
                // every second.
                Counter.text = "";
                break;
            case Main.Mode.News:

                // Resets the download state before starting a new coroutine; OnDisable stops that
                // coroutine if the panel closes first.
                Utilities.ResetDownload();
                newsRoutine = Utilities.DownloadNews(Localization.Instance().GetNewsUrl());
                switch (Main.Instance().GetNews())
                {
                    case Main.News.World: titleText = Localization.Instance().GetText(Localization.TextID.GameNewsWorldTitle); break;
                    case Main.News.Local: titleText = Localization.Instance().GetText(Localization.TextID.GameNewsLocalTitle); break;
                    case Main.News.Business: titleText = Localization.Instance().GetText(Localization.TextID.GameNewsBusinessTitle); break;
                    case Main.News.Technology: titleText = Localization.Instance().GetText(Localization.TextID.GameNewsTechnologyTitle); break;
                    case Main.News.Entertainment: titleText = Localization.Instance().GetText(Localization.TextID.GameNewsEntertainmentTitle); break;
                    case Main.News.Sports: titleText = Localization.Instance().GetText(Localization.TextID.GameNewsSportsTitle); break;
                    case Main.News.Science: titleText = Localization.Instance().GetText(Localization.TextID.GameNewsScienceTitle); break;
                    case Main.News.Health: titleText = Localization.Instance().GetText(Localization.TextID.GameNewsHealthTitle); break;
                }
                StartCoroutine(newsRoutine);
                break;
        }

        // The filter button only appears when at least one level is completed. In News mode
        // counter is still 0 at this point, so the button stays hidden.
        FitlerButton.SetActive(counter != 0);
    }

    /// <summary>
    /// Destroys all list items and rewinds ofs, so the next Update rebuilds the list from level 0,
    /// for example after the filter changes or the daily set is renewed.
    /// </summary>
    void ResetContent()
    {
        ofs = 0;
        foreach (Transform child in ContentPanel.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        deltaY = 0;
        lastY = scrollRect.verticalScrollbar.value = 1;
    }

    public void OnReset()
    {
        // Toggling the filter changes which levels Update instantiates, hence the rebuild that
        // follows.
        Main.Instance().OnToggleFilter();
        ResetContent();
    }

    /// <summary>
    /// Starts the first valid level whose completion bit is clear. If every level is completed or
    /// invalid, level 0 is started. In News mode nothing happens until the download is done.
    /// </summary>
    public void OnFindAndPlay()
    {
        if (Main.Instance().GetMode() == Main.Mode.News && !Utilities.IsLoadingCompleted())
        {
            return;
        }

        for (int i = 0; i < nbr; i++)
        {
            if ((levelMask[i >> 3] & (1 << (i & 7))) == 0)
            {
                if (Logic.Instance().Valid(i))
                {
                    Main.Instance().OnClickCustomGames(i);
                    return;
                }
            }
        }
        Main.Instance().OnClickCustomGames(0);
    }

    /// <summary>
    /// Each drag frame cancels inertia and records the current value, so on release deltaY is the
    /// change since the last drag frame.
    /// </summary>
    void OnMouseDrag()
    {
        deltaY = 0;
        lastY = scrollRect.verticalScrollbar.value;
    }

    void OnMouseUp()
    {
        deltaY = scrollRect.verticalScrollbar.value - lastY;
    }

    void OnDisable()
    {
        // Only News mode starts a coroutine, so only then is one stopped; list items are destroyed
        // in every mode.
        if (Main.Instance().GetMode() == Main.Mode.News)
        {
            if (newsRoutine != null)
            {
                StopCoroutine(newsRoutine);
            }
        }

        foreach (Transform child in ContentPanel.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    void Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(titleText);

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Main.Instance().OnBackMenuSelection();
        }
        // Inertia: deltaY shrinks by a factor of (1 - deltaTime) per frame, about 0.983 at 60 fps,
        // and drops to zero at either end of the scrollbar.
        scrollRect.verticalScrollbar.value += deltaY;
        deltaY = Mathf.Lerp(deltaY, 0, Time.deltaTime);
        if (scrollRect.verticalScrollbar.value <= 0 || scrollRect.verticalScrollbar.value >= 1)
        {
            deltaY = 0;
        }

        // Adds every remaining level in a single frame. Invalid levels, and completed levels while
        // the filter is on, are skipped but still consume an index.
        while (ofs < nbr)
        {
            int level = ofs++;
            if (Logic.Instance().Valid(level))
            {
                bool levelCompleted = (levelMask[level >> 3] & (1 << (level & 7))) != 0;
                if (!Main.Instance().IsFilter() || !levelCompleted)
                {
                    // Completed levels use PrefabLevel1 and others PrefabLevel0. The label shows
                    // the one-based number, so level 0 appears as 1.
                    GameObject b = levelCompleted ? Instantiate(PrefabLevel1) : Instantiate(PrefabLevel0);
                    ListItemController sc = b.GetComponent<ListItemController>();
                    sc.Id = level;
                    sc.Name.text = "" + (level + 1);

                    b.transform.SetParent(ContentPanel.transform);
                    // SetParent keeps the world transform by default, which can change the local
                    // scale, so it is set back to one.
                    b.transform.localScale = Vector3.one;
                    Button btn = b.GetComponent<Button>();
                    btn.onClick.AddListener(sc.TaskOnClick);
                }
            }
        }

        if (Main.Instance().GetMode() == Main.Mode.Daily)
        {
            textTimeUpdated = textTimeUpdated + Time.deltaTime;
            if (textTimeUpdated >= 1)
            {
                textTimeUpdated -= 1;

                // Seconds, Minutes and Hours are components of the span, each within its own
                // unit's range. With 1h 5m 30s still to go, they are -1, -5 and -30, and the
                // display after negation reads 01:05:30.
                TimeSpan delta = DateTime.Now - Main.Persistent.Data.lastPlayDate;
                int s = delta.Seconds;
                int m = delta.Minutes;
                int h = delta.Hours;

                // Once lastPlayDate is reached or passed, the daily set is regenerated and the
                // list and counter are reset. Before that, delta is negative, so the hours, minutes
                // and seconds are negated for display.
                if (delta.TotalHours >= 0)
                {
                    Logic.Instance().UpdateDaily();
                    ResetContent();
                    // After renewal the counter is zeroed rather than recounted from the mask.
                    counter = 0;
                    s = m = h = 0;
                }
                Counter.text = Localization.Instance().GetText(Localization.TextID.TrophyIcon) + "  " + counter + "/" + nbr + "  " + Localization.Instance().GetText(Localization.TextID.TrophyIcon) + 
                    "        " + Localization.Instance().GetText(Localization.TextID.NextUpdateIcon) + "  " + string.Format("{0:00}:{1:00}:{2:00}", -h, -m, -s) + "  " + Localization.Instance().GetText(Localization.TextID.RefreshIcon);
            }
        }
        else if (Main.Instance().GetMode() == Main.Mode.News)
        {
            if (Utilities.IsLoadingCompleted())
            {
                // Reconciliation runs once per enable, on the first frame the download reports
                // completion.
                if (!newsInitialized)
                {
                    newsInitialized = true;

                    Main.Persistent.News news;
                    switch (Main.Instance().GetNews())
                    {
                        case Main.News.World: news = Main.Persistent.Data.WorldNews; break;
                        case Main.News.Local: news = Main.Persistent.Data.LocalNews; break;
                        case Main.News.Business: news = Main.Persistent.Data.BusinessNews; break;
                        case Main.News.Technology: news = Main.Persistent.Data.TechnologyNews; break;
                        case Main.News.Entertainment: news = Main.Persistent.Data.EntertainmentNews; break;
                        case Main.News.Sports: news = Main.Persistent.Data.SportsNews; break;
                        case Main.News.Science: news = Main.Persistent.Data.ScienceNews; break;
                        case Main.News.Health: news = Main.Persistent.Data.HealthNews; break;
                        default: news = Main.Persistent.Data.WorldNews; break;
                    }

                    int newLevel = 0;
                    // Each downloaded story takes level index newLevel in list order and is
                    // identified by the hash code of its timestamp.
                    foreach (Utilities.News n in Utilities.AllNews)
                    {
                        int v = n.timestamp.GetHashCode();
                        bool isKnownNews = false;
                        // Hashes holds remembered stories; a story whose hash is absent is treated
                        // as new.
                        for (int i = 0; i < news.Hashes.Length; i++)
                        {
                            if (news.Hashes[i] == v)
                            {
                                isKnownNews = true;
                                break;
                            }
                        }
                        if (!isKnownNews)
                        {
                            // A new story at this index clears its completion bit and gets a fresh
                            // random seed in newsLevels, at offset category * NbrNewsLevels.
                            // Random.Range with int bounds excludes 255, so each byte is 0 to 254.
                            news.Masks[newLevel >> 3] &= (byte)~(1 << (newLevel & 7));
                            Main.Persistent.Data.newsLevels[newLevel + (int)Main.Instance().GetNews() * Logic.NbrNewsLevels] = UnityEngine.Random.Range(0, 255) | (UnityEngine.Random.Range(0, 255) << 8) | (UnityEngine.Random.Range(0, 255) << 16) | (UnityEngine.Random.Range(0, 255) << 24);
                            news.Hashes[news.HashesPos] = v;
                            // The write position wraps at 64, so the oldest remembered hash is
                            // overwritten; position 63 is followed by 0.
                            news.HashesPos = (news.HashesPos + 1) & 0x3f;
                        }
                        newLevel++;
                    }

                    // nbr switches from 0 to the story count, which lets the list loop at the top
                    // of Update start adding items on the next frame.
                    nbr = Utilities.AllNews.Count;
                    for (int i = 0; i < nbr; i++)
                    {
                        if ((levelMask[i >> 3] & (1 << (i & 7))) != 0)
                        {
                            counter++;
                        }
                    }
                    Counter.text = Localization.Instance().GetText(Localization.TextID.TrophyIcon) + "  " + counter + "/" + nbr + "  " + Localization.Instance().GetText(Localization.TextID.TrophyIcon);
                }
            }
            else
            {
                // Eight phases per second cycle the dots from one up to five and back down,
                // repeating every second.
                switch (((int)(Time.timeSinceLevelLoad * 8)) & 7)
                {
                    case 0: Counter.text = "."; break;
                    case 1: Counter.text = ".."; break;
                    case 2: Counter.text = "..."; break;
                    case 3: Counter.text = "...."; break;
                    case 4: Counter.text = "....."; break;
                    case 5: Counter.text = "...."; break;
                    case 6: Counter.text = "..."; break;
                    default: Counter.text = ".."; break;
                }
            }
        }
    }
}
