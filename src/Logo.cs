/*
 * Shows the localized game title on each opening and gives the icon text mesh and its shadow the
 * same glyph at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Logo : MonoBehaviour
{
    public Text Title;   
    public Image Panel;   
    public TextMesh Icons;
    public TextMesh ShadowsIcons;
    void    OnEnable()
    {
        Title.text = Localization.Instance().GetText(Localization.TextID.GameTitle);
    }

    void    Start()
    {
        ShadowsIcons.text = Icons.text = "∆";
    }
}
