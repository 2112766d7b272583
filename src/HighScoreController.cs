/*
 * Holds an integer id and four UI Text fields, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreController : MonoBehaviour
{
    public int Id;
    public Text User;
    public Text Position;
    public Text Platform;
    public Text Score;
}
