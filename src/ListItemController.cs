/*
 * On click, plays the button sound and passes this item's Id to Main.OnClickCustomGames.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListItemController : MonoBehaviour
{
    public int Id;
    public Text Name;

    public void TaskOnClick()
    {
        Audio.Instance().OnClickButton();
        Main.Instance().OnClickCustomGames(Id);
    }
}
