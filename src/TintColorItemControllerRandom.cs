/*
 * Holds a UI Text; on click, plays the button sound and passes Id to Main.OnSelectBackgroundColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class TintColorItemControllerRandom : MonoBehaviour
{
    public int Id;
    public Text Text;

    public void TaskOnClick()
    {
        Audio.Instance().OnClickButton();
        Main.Instance().OnSelectBackgroundColor(Id);
    }
}
