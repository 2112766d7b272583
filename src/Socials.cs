/*
 * An empty MonoBehaviour, so attaching it to an object adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class Socials : MonoBehaviour {

}
