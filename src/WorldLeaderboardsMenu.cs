/*
 * Builds a world-leaderboard screen with two switchable sections: achievement completion rates and
 * a high-score table, both read from one downloaded byte array. OnEnable clears the rows and
 * starts the download coroutine, and OnDisable stops it. Once Utilities reports loading complete,
 * Update adds both headers a single time, then adds a few rows per frame until both lists are
 * exhausted. It also animates a loading indicator while waiting and applies inertia scrolling from
 * mouse drags to both scroll views.
 */
using System.Collections;
using System;
using UnityEngine;  
using UnityEngine.UI;

public class WorldLeaderboardsMenu : MonoBehaviour
{
    public Text Title;
    public Text Back;
    public Text Current;
    public Text Toggle;
    public Text realUserCount;
    public GameObject ContentPanel;
    public GameObject Prefab0;
    public GameObject Prefab1;
    public GameObject PrefabHeader;    
    /// <summary>
    /// Scroll velocity per frame, set on mouse release and decayed in Update; lastY is the
    /// scrollbar value captured during the latest drag frame.
    /// </summary>
    private float deltaY;
    private float lastY;
    public ScrollRect scrollRect;
    public GameObject ContentPanelHighScore;
    public GameObject PrefabHighScore;
    public GameObject PrefabHighScoreHeader;
    public ScrollRect scrollRectHighScore;
    private float deltaYHighScore;
    private float lastYHighScore;
    /// <summary>
    /// Guards the one-time header setup after the download completes; OnEnable clears it so
    /// reopening rebuilds the headers.
    /// </summary>
    private bool leaderboardDownload;
    private bool completedSection;
    /// <summary>
    /// Index of the next high-score entry to add, from 0 to 256.
    /// </summary>
    private int highScorePos;
    /// <summary>
    /// Estimated zero-based rank of the local player, computed in AddHighScoresHeader and used by
    /// AddHighScores to insert the player's own row.
    /// </summary>
    private int playerPos;
    /// <summary>
    /// Next achievement to add; it counts up to StringId.COUNT, where AddAchievements stops.
    /// </summary>
    private AchievementsMenu.StringId achievementsPos;
    public GameObject AchievementsSection;
    public GameObject HighScoreSection;
    
    private void Awake()
    {
        completedSection = false;
    }

    private void Start()
    {
        Back.text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
        highScorePos = 0;
        achievementsPos = AchievementsMenu.StringId.TutorialCompleted;
    }    

    private void ResetContents() 
    {
        foreach (Transform child in ContentPanel.transform) 
        {
            Destroy(child.gameObject);
        }
        
        foreach (Transform child in ContentPanelHighScore.transform) 
        {
            Destroy(child.gameObject);
        }
        
        deltaY = 0.0f;
        deltaYHighScore = 0.0f;
        lastY = scrollRect.verticalScrollbar.value = 1.0f;
        lastYHighScore = scrollRectHighScore.verticalScrollbar.value = 1.0f;
        highScorePos = 0;
        achievementsPos = AchievementsMenu.StringId.TutorialCompleted;
    }

    private void AddAchievements()
    {
        // All achievements have been added, so later calls from Update do nothing.
        if (achievementsPos == AchievementsMenu.StringId.COUNT)
        {
            return;
        }
            
        byte[] leaderboard = Utilities.GetLeaderboard();
        if (leaderboard == null || leaderboard.Length == 0)
        {
            return;
        }
        
        // The first two bytes hold the player count, followed by one ushort completion count per
        // achievement.
        ushort playerCount = BitConverter.ToUInt16(leaderboard, 0);
        ushort completedCount = BitConverter.ToUInt16(leaderboard, 2 * (int)achievementsPos + 2);  
        // Avoids division by zero in the percentage below.
        if (playerCount == 0) 
        {
            playerCount = 1;
        }
        
        String name = AchievementsMenu.GetString(achievementsPos);
        // The post-increment advances to the next achievement after this one's completion state is
        // read.
        bool completed = AchievementsMenu.IsCompleted(achievementsPos++);

        GameObject go = Instantiate(completed ? Prefab1 : Prefab0);
        WorldStatsController wsc = go.GetComponent<WorldStatsController>();
        wsc.Id = 0;
        wsc.Name.text = name;
        wsc.Completed.text = Localization.Instance().GetText(completed ? Localization.TextID.Yes : Localization.TextID.No);
        // For example, 37 of 200 players gives 0.185, formatted as "18.5%".
        wsc.WorldCompleted.text = ((float)completedCount/(float)playerCount).ToString("#0.##%");
        go.transform.SetParent(ContentPanel.transform);
        go.transform.localScale = Vector3.one;
    }

    private void AddAchievementHeader()
    {
        GameObject go = Instantiate(PrefabHeader);
        WorldStatsController wsc = go.GetComponent<WorldStatsController>();
        wsc.Id = 0;
        wsc.Name.text = Localization.Instance().GetText(Localization.TextID.TrophyIcon);
        wsc.Completed.text = Localization.Instance().GetText(Localization.TextID.StatsIcon);
        wsc.WorldCompleted.text = Localization.Instance().GetText(Localization.TextID.WorldIcon);
        go.transform.SetParent(ContentPanel.transform);
        go.transform.localScale = Vector3.one;
    }
    
    private void AddHighScoresHeader()
    {
        byte[] leaderboard = Utilities.GetLeaderboard();
        if (leaderboard == null || leaderboard.Length == 0)
        {
            return;
        }
        
        // The total and count fields are read from offsets after the 256-entry score table, which
        // starts at offset 402.
        int total = BitConverter.ToInt32(leaderboard, 2458);        
        int count = BitConverter.ToInt32(leaderboard, 2462);
        int currentDelta0Completed = Main.Persistent.Data.NbrDelta0Completed;      
        if (total == 0) 
        {
            total = 1;
        }

        // Shows the raw count plus one before the count is clamped below.
        realUserCount.text = Localization.Instance().GetText(Localization.TextID.UsersIcon) + "\n" + (count+1);        

        // A floor of 512 keeps the extrapolated rank between 256 and count whenever the player's
        // score is below total.
        if (count < 512) 
        {
            count = 512;
        }

        // extrapolate player position based on scaled scoreboard
        playerPos = count - (count-256) * currentDelta0Completed / total;
        if (playerPos <= 0)
        {
            playerPos = 0;
        }
        
        // When the score reaches total, the formula is replaced by a scan of the table for the
        // first entry whose low 28 score bits are at or below the player's score. If no entry
        // qualifies, the extrapolated rank stays.
        if (currentDelta0Completed >= total) 
        { 
            for (int i = 0; i < 256; i++)
            {
                if ((BitConverter.ToUInt32(leaderboard, 402 + 8 * i + 4) & ((1<<28)-1)) <= currentDelta0Completed)
                {
                    playerPos = i;
                    break;
                }
            }
        }

        // A rank of 0 adds no header row.
        if (playerPos != 0)
        {
            GameObject go = Instantiate(PrefabHighScoreHeader);
            HighScoreController hsc = go.GetComponent<HighScoreController>();
            hsc.Id = 0;
            hsc.User.text = "<b>" + Localization.Instance().GetText(Localization.TextID.StatsIcon) + "  " + Resources.Instance().GetPlayerName() + "</b>";
            hsc.Position.text = "#" + (playerPos+1);
            hsc.Platform.text = Resources.GetCurrentPlatformIcon();
            hsc.Score.text = currentDelta0Completed.ToString();
            go.transform.SetParent(ContentPanelHighScore.transform);
            go.transform.localScale = Vector3.one;
        }        
    }

    /// <summary>
    /// Adds the local player's row, either inline in the table or, when bottom is true, with the
    /// header prefab after the last table entry.
    /// </summary>
    private void AddPlayerHighScores(bool bottom) 
    {
        GameObject go = Instantiate(bottom ? PrefabHighScoreHeader : PrefabHighScore);
        HighScoreController hsc = go.GetComponent<HighScoreController>();
        hsc.Id = playerPos;
        hsc.User.text = "<b>" + Localization.Instance().GetText(Localization.TextID.StatsIcon) + "  " + Resources.Instance().GetPlayerName() + "</b>";
        hsc.Position.text = "#" + (playerPos+1);
        hsc.Platform.text = Resources.GetCurrentPlatformIcon();
        hsc.Score.text = Main.Persistent.Data.NbrDelta0Completed.ToString() + " ";
        go.transform.SetParent(ContentPanelHighScore.transform);
        go.transform.localScale = Vector3.one;
    }

    private void AddHighScores() 
    {
        if (highScorePos >= 256)
        {
            return;
        }
            
        byte[] leaderboard = Utilities.GetLeaderboard();
        if (leaderboard == null || leaderboard.Length == 0)
        {
            return;
        }
        
        // Inserts the player's row just before the table entry at the player's rank.
        if (highScorePos == playerPos)
        {
            AddPlayerHighScores(false);
        }
        
        // Each entry is 8 bytes: a uint identifier, then a uint whose top 4 bits hold the platform
        // id and whose low 28 bits hold the score.
        uint hash = BitConverter.ToUInt32(leaderboard, 402 + 8 * highScorePos);
        uint score = BitConverter.ToUInt32(leaderboard, 402 + 8 * highScorePos + 4);
        uint platformId = (score >> 28);
        score &= ((uint)1 << 28) - 1;
        
        // An entry whose identifier equals the local player's id has all its bits flipped before
        // the name lookup.
        if (hash == Resources.GetPlayerId()) 
        {
            hash ^= 0xFFFFFFFF;
        }

        int pos = highScorePos++;
        GameObject go = Instantiate(PrefabHighScore);
        HighScoreController hsc = go.GetComponent<HighScoreController>();
        hsc.Id = pos;
        hsc.User.text = Resources.Instance().GetNameFromId(hash);
        // Entries at or past the player's rank are shown one place lower, because the player's row
        // occupies the earlier place.
        hsc.Position.text = "#" + ((pos < playerPos) ? (pos + 1) : (pos + 2));
        hsc.Platform.text = Resources.GetPlatformIcon(platformId);
        hsc.Score.text = score.ToString() + " ";
        go.transform.SetParent(ContentPanelHighScore.transform);
        go.transform.localScale = Vector3.one;
        
        // After the 256th entry, the player's row is appended again at the bottom.
        if (highScorePos >= 256)
        {
            AddPlayerHighScores(true);
        }
    }

    void OnEnable() 
    {        
        downloadLeadeboardRoutine = null;
        leaderboardDownload = false;
        ResetContents();  
        deltaY = 0.0f;      
        deltaYHighScore = 0.0f;
        lastY = scrollRect.verticalScrollbar.value = 1.0f;
        lastYHighScore = scrollRectHighScore.verticalScrollbar.value = 1.0f;
        RefreshSection();
        Utilities.ResetDownload();
        // The stored enumerator lets OnDisable stop this download if the menu closes before it
        // finishes.
        downloadLeadeboardRoutine = Utilities.DownloadLeaderboard(Localization.Instance().GetText(Localization.TextID.ScoreLink));
        StartCoroutine(downloadLeadeboardRoutine);
    }
    
    private IEnumerator downloadLeadeboardRoutine;

    void OnDisable() 
    {        
        if (downloadLeadeboardRoutine != null)
        {
            StopCoroutine(downloadLeadeboardRoutine);
        }
    }

    /// <summary>
    /// Called every frame while dragging, so lastY keeps the latest scrollbar value and any
    /// leftover velocity is cleared.
    /// </summary>
    void OnMouseDrag()
    {
        deltaY = 0.0f;
        deltaYHighScore = 0.0f;
        lastY = scrollRect.verticalScrollbar.value;
        lastYHighScore = scrollRectHighScore.verticalScrollbar.value;
    }

    void OnMouseUp()
    {
        // The movement since the last drag frame becomes the velocity that Update keeps applying
        // after release.
        deltaY = scrollRect.verticalScrollbar.value - lastY;
        deltaYHighScore = scrollRectHighScore.verticalScrollbar.value - lastYHighScore;
    }

    private void UpdateSection()
    {
        int total = AchievementsMenu.GetTotalAchievements();
        int completed = AchievementsMenu.GetCompletedAchievements(); 

        if (completedSection) {
            // For example, 12 of 40 achievements gives "12 / 40 - 30%".
            Current.text = Localization.Instance().GetText(Localization.TextID.TrophyIcon) + "  " + completed + " / " + total + " - " + ((float)completed/(float)total).ToString("#0.##%");
        } else {
            Current.text = Localization.Instance().GetText(Localization.TextID.CheckIcon) + " x " + Main.Persistent.Data.NbrDelta0Completed;            
        }
    }

    private void RefreshSection()
    {
        // completedSection starts false, so the high-score section shows first, and each toggle
        // swaps which section is active.
        Toggle.text = Localization.Instance().GetText(completedSection ? Localization.TextID.ToggleIconOn : Localization.TextID.ToggleIconOff);
        AchievementsSection.SetActive(completedSection);
        HighScoreSection.SetActive(!completedSection);
        UpdateSection();
    }

    public void OnToggleSection() 
    {
        completedSection = !completedSection;
        RefreshSection();
    }

    void Update () 
    {                
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.WorldLeaderboardTitle));

        if (Utilities.IsLoadingCompleted())
        {
            if (!leaderboardDownload) 
            {
                AddAchievementHeader();
                AddHighScoresHeader();
                UpdateSection();                
                leaderboardDownload = true;
            }
            // Adds up to four rows of each list per frame, so building the lists is spread over
            // many frames.
            for (int i=0; i<4; i++) 
            {
                AddHighScores();
                AddAchievements();
            }
        } else {
            // Eight phases cycle each second, so the dot count rises from one to five and falls
            // back. For example, 0.6 seconds gives 4.8, which is phase 4, showing five dots.
            switch ((int)(Time.timeSinceLevelLoad*8.0f) & 7)
            {
                case 0:
                    Current.text = ".";
                    break;
                case 1:
                    Current.text = "..";
                    break;
                case 2:
                    Current.text = "...";
                    break;
                case 3:
                    Current.text = "....";
                    break;
                case 4:
                    Current.text = ".....";
                    break;
                case 5:
                    Current.text = "....";
                    break;
                case 6:
                    Current.text = "...";
                    break;
                case 7:
                default:
                    Current.text = "..";
                    break;
            }
        }

        scrollRect.verticalScrollbar.value += deltaY;
        scrollRectHighScore.verticalScrollbar.value += deltaYHighScore;
        // Shrinks the velocity by a fraction equal to the frame time, so the scroll slows
        // gradually, roughly 1/60 per frame at 60 frames per second.
        deltaY = Mathf.Lerp(deltaY, 0, Time.deltaTime);
        deltaYHighScore = Mathf.Lerp(deltaYHighScore, 0, Time.deltaTime);

        // Stops the motion once the scrollbar hits either end.
        if (scrollRect.verticalScrollbar.value <= 0.0f || scrollRect.verticalScrollbar.value >= 1.0f)
        {
            deltaY = 0.0f;
        }
        if (scrollRectHighScore.verticalScrollbar.value <= 0.0f || scrollRectHighScore.verticalScrollbar.value >= 1.0f)
        {
            deltaYHighScore = 0.0f;
        }

        if ( Input.GetKeyUp( KeyCode.Escape ) ) 
        {      
            Main.Instance().OnSocialMenu();            
        }
    }
}
