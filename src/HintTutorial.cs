/*
 * Drives the hint sprites of a tutorial board with four corners, each drawn by a block of five
 * SpriteRenderers in Objects. A Generate...Level method resets positions and scales, picks sprites
 * from Logic's original or current table through SetSprites, enables the blocks that level uses
 * and makes their face sprites transparent. Update then keeps each block's two link sprites at
 * edge midpoints and fades block colors toward white or gray, so a new level fades in.
 * tutorialTime, cleared by ResetStates and advanced in Update, holds every block white for the
 * first 0.75 seconds.
 */
using UnityEngine;

public class HintTutorial : MonoBehaviour
{
    /// <summary>
    /// Indexed in blocks of five per corner: 5i, 5i+1 and 5i+2 show table values, and 5i+3 and 5i+4
    /// are placed between them by Update. ResetStates and SetSprites reach index 17, so the array
    /// needs at least 18 entries.
    /// </summary>
    public SpriteRenderer[] Objects;
    /// <summary>
    /// Scale that ResetStates gives to the three face sprites of each block; link sprites keep
    /// their own scale.
    /// </summary>
    public Vector3 defaultScales;

    /// <summary>
    /// Filled in Awake from the scene positions of Objects, which replaces any inspector values;
    /// ResetStates restores these positions.
    /// </summary>
    public Vector3[] DefaultPositions;
    private float tutorialTime = 0.0f;

    /// <summary>
    /// Unity runs Awake before OnEnable, so these positions exist before the first ResetStates
    /// reads them.
    /// </summary>
    void Awake()
    {
        DefaultPositions = new Vector3[Objects.Length];
        for (var i = 0; i < Objects.Length; i++)
        {
            DefaultPositions[i] = Objects[i].transform.position;
        }
    }


    /// <summary>
    /// Each enable restarts tutorialTime, so the all-white fade phase in Update begins again.
    /// </summary>
    void OnEnable()
    {
        ResetStates();
    }

    public float GetTutorialTime()
    {
        return tutorialTime;
    }

    /// <summary>
    /// Moves every object back to its Awake position, then rescales face slots 5i, 5i+1 and 5i+2
    /// for i from 0 to 3. Link slots 5i+3 and 5i+4 are not rescaled.
    /// </summary>
    private void ResetStates()
    {
        tutorialTime = 0.0f;
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].transform.position = DefaultPositions[i];
        }
        for (int i = 0; i < 4; i++)
        {
            Objects[0 + 5 * i].transform.localScale = Objects[1 + 5 * i].transform.localScale = Objects[2 + 5 * i].transform.localScale = defaultScales;
        }
    }

    /// <summary>
    /// Each block shows one table cell plus two cells it shares with neighbours: block 0 uses cells
    /// 0, 1 and 3; block 1 uses 2, 1 and 5; block 2 uses 6, 7 and 3; block 3 uses 8, 7 and 5. A
    /// table value v is drawn with sprite v + 1, which leaves sprite 0 for slots that show no
    /// value. Later steps override earlier ones, so the level 2 and 3 fixed sprites win over the
    /// blanking step.
    /// </summary>
    public void SetSprites()
    {
        var current = Logic.Instance().GetTable();
        var original = Logic.Instance().GetOriginalTable();

        // Before level 2, every block shows the original table, whatever the hint flags or the
        // current layout.
        if (Main.Instance().GetLevelCount() < 2)
        {
            Objects[0].sprite = Resources.Instance().HintSpritesG(original[0] + 1);
            Objects[1].sprite = Resources.Instance().HintSpritesG(original[1] + 1);
            Objects[2].sprite = Resources.Instance().HintSpritesG(original[3] + 1);

            Objects[5].sprite = Resources.Instance().HintSpritesG(original[2] + 1);
            Objects[6].sprite = Resources.Instance().HintSpritesG(original[1] + 1);
            Objects[7].sprite = Resources.Instance().HintSpritesG(original[5] + 1);

            Objects[10].sprite = Resources.Instance().HintSpritesG(original[6] + 1);
            Objects[11].sprite = Resources.Instance().HintSpritesG(original[7] + 1);
            Objects[12].sprite = Resources.Instance().HintSpritesG(original[3] + 1);

            Objects[15].sprite = Resources.Instance().HintSpritesG(original[8] + 1);
            Objects[16].sprite = Resources.Instance().HintSpritesG(original[7] + 1);
            Objects[17].sprite = Resources.Instance().HintSpritesG(original[5] + 1);

        }
        else
        {
            // From level 2, each block decides on its own. A set hint flag shows the original
            // values; otherwise a corner reported by SameCorner shows the current values;
            // otherwise all three slots get sprite 0. Example: with flag 1 clear and SameCorner(1)
            // true, slots 5, 6 and 7 show current cells 2, 1 and 5.
            if (Logic.Instance().IsHintsFlags(0))
            {
                Objects[0].sprite = Resources.Instance().HintSpritesG(original[0] + 1);
                Objects[1].sprite = Resources.Instance().HintSpritesG(original[1] + 1);
                Objects[2].sprite = Resources.Instance().HintSpritesG(original[3] + 1);
            }
            else
            {
                if (Logic.Instance().SameCorner(0))
                {
                    Objects[0].sprite = Resources.Instance().HintSpritesG(current[0] + 1);
                    Objects[1].sprite = Resources.Instance().HintSpritesG(current[1] + 1);
                    Objects[2].sprite = Resources.Instance().HintSpritesG(current[3] + 1);
                }
                else
                {
                    Objects[0].sprite = Objects[1].sprite = Objects[2].sprite = Resources.Instance().HintSpritesG(0);
                }
            }

            if (Logic.Instance().IsHintsFlags(1))
            {
                Objects[5].sprite = Resources.Instance().HintSpritesG(original[2] + 1);
                Objects[6].sprite = Resources.Instance().HintSpritesG(original[1] + 1);
                Objects[7].sprite = Resources.Instance().HintSpritesG(original[5] + 1);
            }
            else
            {
                if (Logic.Instance().SameCorner(1))
                {
                    Objects[5].sprite = Resources.Instance().HintSpritesG(current[2] + 1);
                    Objects[6].sprite = Resources.Instance().HintSpritesG(current[1] + 1);
                    Objects[7].sprite = Resources.Instance().HintSpritesG(current[5] + 1);
                }
                else
                {
                    Objects[5].sprite = Objects[6].sprite = Objects[7].sprite = Resources.Instance().HintSpritesG(0);
                }
            }

            if (Logic.Instance().IsHintsFlags(2))
            {
                Objects[10].sprite = Resources.Instance().HintSpritesG(original[6] + 1);
                Objects[11].sprite = Resources.Instance().HintSpritesG(original[7] + 1);
                Objects[12].sprite = Resources.Instance().HintSpritesG(original[3] + 1);
            }
            else
            {
                if (Logic.Instance().SameCorner(2))
                {
                    Objects[10].sprite = Resources.Instance().HintSpritesG(current[6] + 1);
                    Objects[11].sprite = Resources.Instance().HintSpritesG(current[7] + 1);
                    Objects[12].sprite = Resources.Instance().HintSpritesG(current[3] + 1);
                }
                else
                {
                    Objects[10].sprite = Objects[11].sprite = Objects[12].sprite = Resources.Instance().HintSpritesG(0);
                }
            }

            if (Logic.Instance().IsHintsFlags(3))
            {
                Objects[15].sprite = Resources.Instance().HintSpritesG(original[8] + 1);
                Objects[16].sprite = Resources.Instance().HintSpritesG(original[7] + 1);
                Objects[17].sprite = Resources.Instance().HintSpritesG(original[5] + 1);
            }
            else
            {
                if (Logic.Instance().SameCorner(3))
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
        }

        // When interaction is off, every face slot gets sprite 0, overriding the choices above.
        if (!GameTutorial.Instance().CanInteract())
        {
            Objects[0].sprite = Resources.Instance().HintSpritesG(0);
            Objects[1].sprite = Resources.Instance().HintSpritesG(0);
            Objects[2].sprite = Resources.Instance().HintSpritesG(0);

            Objects[5].sprite = Resources.Instance().HintSpritesG(0);
            Objects[6].sprite = Resources.Instance().HintSpritesG(0);
            Objects[7].sprite = Resources.Instance().HintSpritesG(0);

            Objects[10].sprite = Resources.Instance().HintSpritesG(0);
            Objects[11].sprite = Resources.Instance().HintSpritesG(0);
            Objects[12].sprite = Resources.Instance().HintSpritesG(0);

            Objects[15].sprite = Resources.Instance().HintSpritesG(0);
            Objects[16].sprite = Resources.Instance().HintSpritesG(0);
            Objects[17].sprite = Resources.Instance().HintSpritesG(0);
        }

        // At level 2, block 0 is set to sprite 2 even after the blanking above. Blocks 1 to 3 keep
        // their earlier sprites.
        if (Main.Instance().GetLevelCount() == 2)
        {
            Objects[1].sprite = Resources.Instance().HintSpritesG(2);
            Objects[0].sprite = Resources.Instance().HintSpritesG(2);
            Objects[2].sprite = Resources.Instance().HintSpritesG(2);
            return;
        }
        // At level 3, blocks 0 and 1 get the fixed pattern 1, 6, 1, and blocks 2 and 3 keep the
        // sprites chosen above.
        if (Main.Instance().GetLevelCount() == 3)
        {
            Objects[0].sprite = Resources.Instance().HintSpritesG(1);
            Objects[1].sprite = Resources.Instance().HintSpritesG(6);
            Objects[2].sprite = Resources.Instance().HintSpritesG(1);

            Objects[5].sprite = Resources.Instance().HintSpritesG(1);
            Objects[6].sprite = Resources.Instance().HintSpritesG(6);
            Objects[7].sprite = Resources.Instance().HintSpritesG(1);
        }
    }

    /// <summary>
    /// The first three levels use identical setups. Only block 0, indices 0 to 4, is rendered, and
    /// its face sprites start transparent so Update fades them in.
    /// </summary>
    public void GenerateFirstLevel()
    {
        ResetStates();
        SetSprites();
        Objects[0].material.color = Objects[1].material.color = Objects[2].material.color = Color.clear;
      
        // Disables every renderer from index 5 on, which hides blocks 1 to 3 even though
        // SetSprites still assigned their sprites.
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].enabled = i < 5;
        }
    }
    public void GenerateSecondLevel()
    {
        ResetStates();
        SetSprites();
        Objects[0].material.color = Objects[1].material.color = Objects[2].material.color = Color.clear;

        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].enabled = i < 5;
        }
    }
    public void GenerateThirdLevel()
    {
        ResetStates();
        SetSprites();
        Objects[0].material.color = Objects[1].material.color = Objects[2].material.color = Color.clear;

        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].enabled = i < 5;
        }
    }

    /// <summary>
    /// Levels four to six render blocks 0 and 1, indices 0 to 9, and start both blocks' face
    /// sprites transparent.
    /// </summary>
    public void GenerateFourthLevel()
    {
        ResetStates();
        SetSprites();
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].enabled = i < 5 * 2;
        }
        Objects[0].material.color = Objects[1].material.color = Objects[2].material.color = Color.clear;
        Objects[5].material.color = Objects[6].material.color = Objects[7].material.color = Color.clear;
    }

    public void GenerateFifthLevel()
    {
        ResetStates();
        SetSprites();
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].enabled = i < 5 * 2;
        }
        Objects[0].material.color = Objects[1].material.color = Objects[2].material.color = Color.clear;
        Objects[5].material.color = Objects[6].material.color = Objects[7].material.color = Color.clear;
    }

    public void GenerateSixthLevel()
    {
        ResetStates();
        SetSprites();
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].enabled = i < 5 * 2;
        }
        Objects[0].material.color = Objects[1].material.color = Objects[2].material.color = Color.clear;
        Objects[5].material.color = Objects[6].material.color = Objects[7].material.color = Color.clear;
    }

    

    /// <summary>
    /// Levels seven and eight render every object and start the face sprites of all four blocks
    /// transparent.
    /// </summary>
    public void GenerateSeventhLevel()
    {
        ResetStates();
        SetSprites();
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].enabled = true;
        }
        Objects[0].material.color = Objects[1].material.color = Objects[2].material.color = Color.clear;
        Objects[5].material.color = Objects[6].material.color = Objects[7].material.color = Color.clear;

        Objects[10].material.color = Objects[11].material.color = Objects[12].material.color = Color.clear;
        Objects[15].material.color = Objects[16].material.color = Objects[17].material.color = Color.clear;
    }
    public void GenerateEightthLevel()
    {
        ResetStates();
        SetSprites();
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].enabled = true;
        }
        Objects[0].material.color = Objects[1].material.color = Objects[2].material.color = Color.clear;
        Objects[5].material.color = Objects[6].material.color = Objects[7].material.color = Color.clear;

        Objects[10].material.color = Objects[11].material.color = Objects[12].material.color = Color.clear;
        Objects[15].material.color = Objects[16].material.color = Objects[17].material.color = Color.clear;
    }
    /// <summary>
    /// Levels nine and ten reuse the eighth level's setup unchanged.
    /// </summary>
    public void GenerateNinthLevel()
    {
        GenerateEightthLevel();
    }
    public void GenerateTenthLevel()
    {
        GenerateEightthLevel();
    }

    /// <summary>
    /// Loops over Logic.NbrCorners blocks, so Objects must hold at least 5 * NbrCorners entries.
    /// </summary>
    void Update()
    {
        // This is the lerp factor per frame. At 60 frames per second it is about 0.067, so each
        // color moves roughly 6.7% of the way to its target each frame.
        var speed = Time.deltaTime * 4.0f;
        for (int i = 0; i < Logic.NbrCorners; i++)
        {
            // Keeps the link sprites at the midpoints of the edges from slot 5i to 5i+1 and from
            // 5i to 5i+2. With slot 0 at (0,0,0) and slot 1 at (2,0,0), slot 3 sits at (1,0,0).
            Objects[3 + 5 * i].transform.position = Vector3.Lerp(Objects[0 + 5 * i].transform.position, Objects[1 + 5 * i].transform.position, 0.5f);
            Objects[4 + 5 * i].transform.position = Vector3.Lerp(Objects[0 + 5 * i].transform.position, Objects[2 + 5 * i].transform.position, 0.5f);

            // After the first 0.75 seconds, blocks whose corner SameCorner reports fade to white
            // and the rest fade to gray; before that, all blocks fade to white.
            var color = Logic.Instance().SameCorner(i) ? Color.white : Color.gray;
            if (tutorialTime < 0.75f)
            {
                color = Color.white;
            }
            for (int j = 0; j < 5; j++)
            {
                Objects[5 * i + j].material.color = Color.Lerp(Objects[5 * i + j].material.color, color, speed);
            }
        }
        tutorialTime += Time.deltaTime;
    }
}
