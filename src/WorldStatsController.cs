/*
 * Inspector-set id and three UI Text fields, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldStatsController : MonoBehaviour
{
	public int Id;
	public Text Name;
	public Text WorldCompleted;
	public Text Completed;
}
