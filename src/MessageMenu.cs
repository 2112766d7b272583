/*
 * Rebuilds the message list each time the menu is enabled: it clears the content panel, adds one
 * entry per message with nonzero level and xLevel, unsolved ones first, then solved, and shows
 * both counts in a header. Completed entries show their full text, while unsolved ones show a
 * processed copy and get a start button unless shareware locks them. Mouse drag and release give
 * the scroll bar a decaying momentum applied in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MessageMenu : MonoBehaviour
{
    #region Public member variables
    public Text Title, Back, Write;
    public Image WriteButton;
    public Text Current;
    public GameObject ContentPanel;
    public GameObject Prefab0, Prefab1;
    public ScrollRect scrollRect;
    float deltaY, lastY;
    /// <summary>
    /// Where closing returns to; kept unchanged across visits to the write screen.
    /// </summary>
    Main.Menu previousMenu;

    #endregion

    #region Private member methods  
    void Start()
    {
        Write.enabled = false;
        WriteButton.enabled = false;

        Back.text = Localization.Instance().GetText(
            Localization.TextID.CloseIcon);
        Write.text = Localization.Instance().GetText(
            Localization.TextID.WriteTextIcon);
    }

    private void ResetContent()
    {
        foreach (Transform t in ContentPanel.transform)
            GameObject.Destroy(t.gameObject);
        deltaY = 0.0f;
        // A scroll bar value of 1 is the top of the list.
        lastY = scrollRect.verticalScrollbar.value = 1f;
    }
        

    private void Add(int id)
    {
        bool completed = Main.Persistent.Data.messages[id].completed;
        GameObject go = Instantiate(completed ? Prefab1 : Prefab0);
        MessageController mc = go.GetComponent<MessageController>();
        mc.Id = id;
        mc.From.text = " " + Localization.Instance().GetText(Localization.TextID.StatsIcon) + 
        "  " + Main.Persistent.Data.messages[id].from;
        mc.Date.text = Main.Persistent.Data.messages[id].date.ToString();
        char[] source = Main.Persistent.Data.messages[id].text.ToCharArray();
        char[] result = Main.Persistent.Data.messages[id].text.ToCharArray();
        // result and source start as identical copies of the text; the helper gets both by ref
        // with the message's level and xLevel, and result is what an unsolved entry displays.
        Utilities.ObfuscateMessage(
            ref result, 
            ref source, 
            Main.Persistent.Data.messages[id].level, 
            Main.Persistent.Data.messages[id].xLevel);
        mc.ButtonText.text = Localization.Instance().
            GetText(completed ? Localization.TextID.Complete : Localization.TextID.Start);
        mc.Message.text = completed ? Main.Persistent.Data.messages[id].text : new string(result);
        go.transform.SetParent(ContentPanel.transform);
        go.transform.localScale = Vector3.one;
        if (completed == false)
        {
            // In shareware, an unsolved message without thanksLevel is greyed and gets no click
            // listener, so its button does nothing.
            if(Main.shareware && !Main.Persistent.Data.messages[id].thanksLevel)
            {
                mc.ButtonText.color = Color.gray;
                mc.ButtonAction.image.color = Color.gray;
            }
            else
                mc.ButtonAction.onClick.AddListener(mc.TaskOnClick);
        }

    }

    void OnEnable()
    {
        // Opening the list clears the pending-view flag the main menu uses for its hint icon and
        // email sound.
        Main.Persistent.Data.messageViewRequested = false;
        Color col = Main.shareware ? Color.gray : Color.white;
        Write.color = col;
        WriteButton.color = col;

        Main.Menu previous = Main.Instance().GetPreviousMenu();
        // Returning from the write screen leaves previousMenu as it was, so closing still goes
        // back to the menu that first opened the list.
        if(previous != Main.Menu.WriteMessage)
            previousMenu = previous;

        ResetContent();
        deltaY = 0.0f;
        lastY = scrollRect.verticalScrollbar.value = 1f;

        int unsolvedCount = 0, solvedCount = 0;
        // Two passes keep all unsolved entries above all solved ones, each group in array order.
        for (int i = 0; i < Main.Persistent.Data.messages.Length; i++)
            if (
                Main.Persistent.Data.messages[i].level != 0 && 
                Main.Persistent.Data.messages[i].xLevel != 0 && 
                Main.Persistent.Data.messages[i].completed == false)
            {
                Add(i);
                unsolvedCount++;
            }
        for (int i = 0; i < Main.Persistent.Data.messages.Length; i++)
            if (
                Main.Persistent.Data.messages[i].level != 0 && 
                Main.Persistent.Data.messages[i].xLevel != 0 && 
                Main.Persistent.Data.messages[i].completed == true)
            {
                Add(i);
                solvedCount++;
            }

        Current.text = 
            Localization.Instance().GetText(Localization.TextID.EnvelopeClose) + " x " + unsolvedCount
            + " | " +
            Localization.Instance().GetText(Localization.TextID.EnvelopeOpen) + " x " + solvedCount;
    }
    /// <summary>
    /// Each drag frame zeroes momentum and records the position, so on release deltaY holds only
    /// the movement since the last drag frame.
    /// </summary>
    private void OnMouseDrag()
    {
        deltaY = 0;
        lastY = scrollRect.verticalScrollbar.value;
    }
    private void OnMouseUp()
    {
        deltaY = scrollRect.verticalScrollbar.value - lastY;
    }
    void Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.
            Instance().GetText(Localization.TextID.WriteMessageTitle));
        // Momentum shrinks by a deltaTime fraction each frame and is cut to zero once the bar
        // reaches either end.
        scrollRect.verticalScrollbar.value += deltaY;
        deltaY = Mathf.Lerp(deltaY, 0.0f, Time.deltaTime);
        if(scrollRect.verticalScrollbar.value <= 0.0f || 
            scrollRect.verticalScrollbar.value >= 1.0f)
            deltaY = 0.0f;

        if (Input.GetKeyUp(KeyCode.Escape))
            OnPreviousMenu();
    }    
    #endregion

    #region Public member methods
    /// <summary>
    /// Goes back to the social menu only if that is where the list was opened from; every other
    /// origin leads to the main menu.
    /// </summary>
    public void OnPreviousMenu()
    {
        if(previousMenu == Main.Menu.Social)
        {
            Main.Instance().OnSocialMenu();
            return;
        }
        Main.Instance().OnMainMenu();
    }
    #endregion
}
