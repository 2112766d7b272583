/*
 * Draws the per-corner hint markers. Objects holds five renderers per corner: the first three show
 * number sprites and the last two act as an overlay. Game calls SetSprites whenever the board
 * refreshes. For each corner it shows the original values when the hint flag is set, the current
 * values when the corner matches, or a blank sprite otherwise. Update fades the colours every
 * frame from Logic's per-corner state, and ResetStates restores the number renderers' scale on
 * enable.
 */
using UnityEngine;

public class Hint : MonoBehaviour
{
    public SpriteRenderer[] Objects;
    /// <summary>
    /// Scale restored to the first three renderers of each five-renderer group.
    /// </summary>
    public Vector3 defaultScales;

    private void OnEnable()
    {
        ResetStates();
    }

    public void ResetStates()
    {
        // Objects must hold at least twenty renderers, five per corner; only the three number
        // renderers of each group are rescaled.
        for (int i = 0; i < 4; i++)
        {
            Transform t = Objects[i * 5].transform;
            t.localScale = Objects[1 + i * 5].transform.localScale = Objects[2 + i * 5].transform.localScale = defaultScales;
        }
    }

    public void SetSprites()
    {
        var current = Logic.Instance().GetTable();
        var original = Logic.Instance().GetOriginalTable();

        // Corner 1
        if (Logic.Instance().IsHintsFlags(0))
        {
            // The sprite index is the value plus 1 because index 0 is the blank sprite. The
            // triples (0,1,3), (2,1,5), (6,7,3) and (8,7,5) used for the four corners match, in a
            // row-major 3x3 layout, a corner cell and its two adjacent edge cells.
            Objects[0].sprite = Resources.Instance().HintSpritesG(original[0] + 1);
            Objects[1].sprite = Resources.Instance().HintSpritesG(original[1] + 1);
            Objects[2].sprite = Resources.Instance().HintSpritesG(original[3] + 1);
        }
        else if (Logic.Instance().SameCorner(0))
        {
            // Without a hint, the numbers appear only once the corner matches, and they are read
            // from the current table.
            Objects[0].sprite = Resources.Instance().HintSpritesG(current[0] + 1);
            Objects[1].sprite = Resources.Instance().HintSpritesG(current[1] + 1);
            Objects[2].sprite = Resources.Instance().HintSpritesG(current[3] + 1);
        }
        else
        {
            // Unmatched and unhinted corners show the blank sprite on all three renderers.
            Objects[0].sprite = Objects[1].sprite = Objects[2].sprite = Resources.Instance().HintSpritesG(0);
        }

        // Corner 2
        if (Logic.Instance().IsHintsFlags(1))
        {
            // Second group starts at renderer 5.
            Objects[5].sprite = Resources.Instance().HintSpritesG(original[2] + 1);
            Objects[6].sprite = Resources.Instance().HintSpritesG(original[1] + 1);
            Objects[7].sprite = Resources.Instance().HintSpritesG(original[5] + 1);
        }
        else if (Logic.Instance().SameCorner(1))
        {
            Objects[5].sprite = Resources.Instance().HintSpritesG(current[2] + 1);
            Objects[6].sprite = Resources.Instance().HintSpritesG(current[1] + 1);
            Objects[7].sprite = Resources.Instance().HintSpritesG(current[5] + 1);
        }
        else
        {
            Objects[5].sprite = Objects[6].sprite = Objects[7].sprite = Resources.Instance().HintSpritesG(0);
        }

        // Corner 3
        if (Logic.Instance().IsHintsFlags(2))
        {
            // Third group starts at renderer 10.
            Objects[10].sprite = Resources.Instance().HintSpritesG(original[6] + 1);
            Objects[11].sprite = Resources.Instance().HintSpritesG(original[7] + 1);
            Objects[12].sprite = Resources.Instance().HintSpritesG(original[3] + 1);
        }
        else if (Logic.Instance().SameCorner(2))
        {
            Objects[10].sprite = Resources.Instance().HintSpritesG(current[6] + 1);
            Objects[11].sprite = Resources.Instance().HintSpritesG(current[7] + 1);
            Objects[12].sprite = Resources.Instance().HintSpritesG(current[3] + 1);
        }
        else
        {
            Objects[10].sprite = Objects[11].sprite = Objects[12].sprite = Resources.Instance().HintSpritesG(0);
        }

        // Corner 4
        if (Logic.Instance().IsHintsFlags(3))
        {
            // Fourth group starts at renderer 15.
            Objects[15].sprite = Resources.Instance().HintSpritesG(original[8] + 1);
            Objects[16].sprite = Resources.Instance().HintSpritesG(original[7] + 1);
            Objects[17].sprite = Resources.Instance().HintSpritesG(original[5] + 1);
        }
        else if (Logic.Instance().SameCorner(3))
        {
            Objects[15].sprite = Resources.Instance().HintSpritesG(current[8] + 1);
            Objects[16].sprite = Resources.Instance().HintSpritesG(current[7] + 1);
            Objects[17].sprite = Resources.Instance().HintSpritesG(current[5] + 1);
        }
        else
        {
            Objects[15].sprite = Objects[16].sprite = Objects[17].sprite = Resources.Instance().HintSpritesG(0);
        }
    }

    void Update()
    {
        // A factor of 4 times deltaTime moves each colour a fixed fraction toward its target per
        // frame, giving an exponential fade.
        float t = 4f * Time.deltaTime;
        for (int i = 0; i < Logic.NbrCorners; i++)
        {
            // Number renderers brighten to white when the corner matches and dim to gray when it
            // does not.
            Color c = Logic.Instance().SameCorner(i) ? Color.white : Color.gray;
            Objects[(i * 5) + 0].material.color = Color.Lerp(Objects[(i * 5) + 0].material.color, c, t);
            Objects[(i * 5) + 1].material.color = Color.Lerp(Objects[(i * 5) + 1].material.color, c, t);
            Objects[(i * 5) + 2].material.color = Color.Lerp(Objects[(i * 5) + 2].material.color, c, t);

            // A hint flag fades overlay renderers 3 and 4 to transparent; otherwise they follow
            // the number renderers' colour.
            c = Logic.Instance().IsHintsFlags(i)? Color.clear : c;
            Objects[(i * 5) + 3].material.color = Color.Lerp(Objects[(i * 5) + 3].material.color, c, t);
            Objects[(i * 5) + 4].material.color = Color.Lerp(Objects[(i * 5) + 4].material.color, c, t);
        }
    }
}
