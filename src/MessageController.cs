/*
 * Holds UI Text and Button references; on click, it plays the button sound and passes Id to
 * Main.OnClickCustomGames.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageController : MonoBehaviour
{
    public int Id;
    public Text From;
    public Text Date;
    public Text Message;
    public Text ButtonText;
    public Button ButtonAction;

    public void TaskOnClick()
    {
        Audio.Instance().OnClickButton();
        Main.Instance().OnClickCustomGames(Id);
    }
}
