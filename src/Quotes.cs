using UnityEngine;

public class Quotes : MonoBehaviour
{
	// Class Members
    public TextAsset text;			          // Text asset	
    public static int Size;                   // Size of quote/source array
    public static string[] Data;              // Quote and Source strings

    void Awake()
    {
        // initialize quotes
        Data = text.text.Split('\n');
        // Lines alternate between quote and source, so 7 lines give 3 pairs and a trailing odd
        // line is ignored.
        Size = Data.Length / 2;
    }
}
