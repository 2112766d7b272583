/*
 * Makes a sprite draggable with the mouse and, when it is released over another item, asks Logic
 * to swap the two. The static dragged, hitted and drag fields are shared by every instance, so one
 * drag is tracked at a time, and enabling any instance clears that drag. While dragging, the
 * nearest overlapping sprite becomes hitted and wobbles. On release, the item either swaps and
 * snaps home or starts easing back, and Update keeps idle items gliding toward their start
 * position.
 */
using UnityEngine;

public class ItemTutorial : MonoBehaviour
{
    private SpriteRenderer owner;
    /// <summary>
    /// Start position captured in Awake; the item eases back to it whenever it is not dragged.
    /// </summary>
    private Vector3 pos;

    private static SpriteRenderer dragged = null;
    private static SpriteRenderer hitted = null;
    private static bool drag = false;

    void Awake()
    {
        owner = GetComponent<SpriteRenderer>();
        pos = owner.transform.position;
    }

    void OnEnable()
    {
        dragged = null;
        hitted = null;
        drag = false;
        owner.material.color = Color.black;
    }
    void OnMouseDrag()
    {
        if (!GameTutorial.Instance().CanInteract())
        {
            return;
        }
        if (Logic.Instance().IsCompleted())
        {
            return;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (!drag)
        {
            drag = true;
            Audio.Instance().OnClickButton();
        }
        owner.transform.position = new Vector3(ray.origin.x, ray.origin.y, -5.0f);
        dragged = owner;
    }

    void OnMouseUp()
    {
        if (!GameTutorial.Instance().CanInteract())
        {
            return;
        }
        if (drag)
        {
            drag = false;
            dragged = null;
            if (hitted)
            {
                // Both names must be three characters followed by an integer, such as abc12, which
                // gives 12; any other name makes int.Parse throw.
                int id1 = int.Parse(owner.name.Substring(3));
                int id2 = int.Parse(hitted.name.Substring(3));
                Logic.Instance().RequestSwitch(id1, id2);

                owner.transform.position = pos;
                Audio.Instance().OnSwitchItem();
            }
            else
            {
                // Moves 95% of the way home at once, and Update finishes the return.
                owner.transform.position = Vector3.Lerp(owner.transform.position, pos, 0.95f);
                Audio.Instance().OnReleaseItem();
            }
        }
        if (hitted)
        {
            hitted = null;
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (!GameTutorial.Instance().CanInteract())
        {
            return;
        }
        if (dragged == owner)
        {
            var sr = col.gameObject.GetComponent<SpriteRenderer>();
            if (hitted)
            {
                // When several sprites overlap, the one closest to the dragged item becomes the
                // target.
                if (Vector3.Distance(sr.transform.position, owner.transform.position) < Vector3.Distance(hitted.transform.position, owner.transform.position))
                {
                    hitted = sr;
                    Audio.Instance().OnTouch();
                }
            }
            else
            {
                hitted = sr;
                Audio.Instance().OnTouch();
            }
            float speed = Time.deltaTime * 0.5f;
            // Drifts the target along a circle traced by the cosine and sine of level time, at
            // half a unit per second.
            hitted.transform.Translate(Mathf.Cos(Time.timeSinceLevelLoad) * speed, Mathf.Sin(Time.timeSinceLevelLoad) * speed, 0.0f);
        }

    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (dragged == owner)
        {
            if (hitted)
            {
                hitted = null;
            }
        }
    }

    void Update()
    {
        // The hovered target fades to gray, and every other item fades back to white.
        if (hitted != owner)
        {
            owner.material.color = Color.Lerp(owner.material.color, Color.white, 2.0f * Time.deltaTime);
        }
        else if (hitted != null)
        {
            hitted.material.color = Color.Lerp(hitted.material.color, Color.gray, 4.0f * Time.deltaTime);
        }
        if (GameTutorial.Instance().CanInteract())
        {
            if (dragged != owner)
            {
                if (!Logic.Instance().IsCompleted())
                {
                    owner.transform.position = Vector3.Lerp(owner.transform.position, pos, 4.0f * Time.deltaTime);
                }
                else
                {
                    // Once Logic reports completion, items head to 90% of their start position, so
                    // (2, 1, 0) becomes (1.8, 0.9, 0), which draws them toward the world origin.
                    owner.transform.position = Vector3.Lerp(owner.transform.position, pos * 0.9f, 2.0f * Time.deltaTime);
                }
            }
        }
    }
}
