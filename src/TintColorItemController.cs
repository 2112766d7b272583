/*
 * On click, plays the button sound and passes this item's Id to Main.OnSelectBackgroundColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class TintColorItemController : MonoBehaviour
{
    public int Id;

    public void TaskOnClick()
    {
        Audio.Instance().OnClickButton();
        Main.Instance().OnSelectBackgroundColor(Id);
    }
}
