/*
 * Holds an integer id and two UI Text fields, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementController : MonoBehaviour
{
    public int Id;
    public Text Name;
    public Text Completed;
}
