/*
 * Shows the how-to-play screen and refreshes its title each frame; Escape or releasing the primary
 * mouse button returns to the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlay : MonoBehaviour
{
    public Text Title;
    public Text ButtonPlay;
    
    void    Start()
    {
        ButtonPlay.text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
    }
        
    void    Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.HowToPlay));
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            Main.Instance().OnBackToGame();
        }
        // Any click release closes the screen, not only one on a button.
        if (Input.GetMouseButtonUp(0))
        {
            Main.Instance().OnBackToGame();
        }
    }
}
