/*
 * On click, plays the button sound and passes this item's Id to Main.OnSelectLanguage.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangItemController : MonoBehaviour
{
    public int Id;
    public Text Name;

    public void TaskOnClick()
    {
        Audio.Instance().OnClickButton();
        Main.Instance().OnSelectLanguage(Id);
    }
}
