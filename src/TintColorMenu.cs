/*
 * Builds the tint colour picker when enabled: one button per colour in Main's
 * BackgroundColorsList, followed by RandomColorCount random-colour buttons whose ids continue
 * after the list. Update feeds a frequently changing random colour into the first random button,
 * lets each later one trail the one before, and applies scroll momentum from mouse drag and
 * release.
 */
using UnityEngine;
using UnityEngine.UI;

public class TintColorMenu : MonoBehaviour
{
    /// <summary>
    /// Number of random buttons; their labels count down from this value to 1.
    /// </summary>
    public static int RandomColorCount = 5;
    #region Public member variables

    public Text Title, Back;
    public Text Current;
    public GameObject ContentPanel;
    public GameObject Prefab0, Prefab1;
    public ScrollRect scrollRect;
    public GameObject next;
    Color currentMultiColor;
    float multiColorTime;
    float deltaY, lastY;
    #endregion
    
    #region Private member methods
    Image[] imageForRandomColor;
    void Start()
    {
        Back.text = Localization.Instance().GetText(
            Localization.TextID.CloseIcon);
        // Starting at 1 makes the first Update pick a random colour at once.
        this.multiColorTime = 1f;
        currentMultiColor = Color.black;
    }

    private void ResetContent()
    {
        foreach (Transform t in ContentPanel.transform)
            GameObject.Destroy(t.gameObject);
        deltaY = 0.0f;
        lastY = scrollRect.verticalScrollbar.value = 1f;
    }
    
    void OnEnable()
    {
        ResetContent();
        deltaY = 0.0f;
        lastY = scrollRect.verticalScrollbar.value = 1f;

        this.Current.text = "";
        
        imageForRandomColor = new Image[RandomColorCount];
        int currentListCount = Main.Instance().BackgroundColorsList.Length;
        for(int i = 0 ; i < currentListCount ; i++)
        {
            GameObject go = Instantiate(Prefab0);
            TintColorItemController cc = go.GetComponent<TintColorItemController>();
            // Ids 0 to count - 1 match BackgroundColorsList indexes.
            cc.Id = i;
            go.transform.SetParent(ContentPanel.transform);
            go.transform.localScale = Vector3.one;

            Button button = go.GetComponent<Button>();
            go.GetComponent<Image>().color = Main.Instance().BackgroundColorsList[i];
            button.onClick.AddListener(cc.TaskOnClick);
        }

        for(int i = 0 ; i < imageForRandomColor.Length ; i++)
        {
            GameObject go = Instantiate(Prefab1);
            TintColorItemControllerRandom cc = go.GetComponent<TintColorItemControllerRandom>();
            // With 12 listed colours, the random buttons get ids 12 to 16.
            cc.Id = currentListCount + i;
            // The glyph is followed by (Length - i)x, so the five buttons read 5x down to 1x.
            cc.Text.text = "\uF074\n\n" + (imageForRandomColor.Length - i) + "x";
            go.transform.SetParent(ContentPanel.transform);
            go.transform.localScale = Vector3.one;

            Button button = go.GetComponent<Button>();
            this.imageForRandomColor[i] = go.GetComponent<Image>();
            button.onClick.AddListener(cc.TaskOnClick);
        }
    }    
    private void OnMouseDrag()
    {
        deltaY = 0.0f;
        lastY = scrollRect.verticalScrollbar.value;
    }
    private void OnMouseUp()
    {
        deltaY = scrollRect.verticalScrollbar.value - lastY;
    }    
    void Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().
            GetText(Localization.TextID.GameTintColorTitle));

        scrollRect.verticalScrollbar.value += deltaY;
        deltaY = Mathf.Lerp(deltaY, 0.0f, Time.deltaTime);
        if(scrollRect.verticalScrollbar.value <= 0.0f || 
            scrollRect.verticalScrollbar.value >= 1.0f)
            deltaY = 0.0f;

        // Escape returns to options once langSelected is set, otherwise to the main menu.
        if (Input.GetKeyUp(KeyCode.Escape))
            if(Main.Persistent.Data.langSelected)
                Main.Instance().OnOptions();
            else
                Main.Instance().OnMainMenu();


        // At 16 units per second a new random colour is picked about every 4 frames at 60 fps;
        // subtracting 1 keeps the leftover fraction.
        this.multiColorTime += Time.deltaTime * 16.0f;
        if (multiColorTime >= 1.0f)
        {
            multiColorTime -= 1.0f;
            currentMultiColor = Main.Instance().BackgroundColorsList[UnityEngine.Random.
                Range(0, Main.Instance().BackgroundColorsList.Length)];
        }        
        for(int i = 0 ; i < imageForRandomColor.Length ; i++)
        {
            // The first button moves toward the current colour by the elapsed fraction of the
            // interval; each later one moves a quarter of the way to its neighbour's colour,
            // already updated this frame, so changes ripple down the row.
            if (i == 0)
                imageForRandomColor[i].color = Color.Lerp(
                    imageForRandomColor[i].color,
                    currentMultiColor,
                    multiColorTime
                );
            else
                imageForRandomColor[i].color = Color.Lerp(
                    imageForRandomColor[i].color,
                    imageForRandomColor[i - 1].color,
                    0.25f
                );
        }
    }    
    #endregion    
}
