/*
 * Lets the player drag one board tile onto another to request a swap. The static dragged, hitted
 * and drag fields are shared by every Item, so only one drag is tracked at a time. OnMouseDrag
 * moves the tile, the trigger callbacks pick the nearest overlapped tile, and OnMouseUp sends both
 * indices to Logic.RequestSwitch. Update eases each tile back toward its home position and fades
 * its colour.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    static SpriteRenderer dragged;
    static SpriteRenderer hitted;
    static bool drag;
    SpriteRenderer owner;
    /// <summary>
    /// Home position captured in Awake; Update and OnMouseUp return the tile here.
    /// </summary>
    Vector3 pos;

    void Awake()
    {
        owner = GetComponent<SpriteRenderer>();
        pos = owner.transform.position;
    }

    void OnEnable()
    {
        // Clears shared drag state left from an earlier screen; the tile starts black so that
        // Update fades it to white.
        dragged = null;
        hitted = null;
        drag = false;

        owner.material.color = Color.black;
    }

    void OnMouseDrag()
    {
        if (Main.Instance().GetCurrentMenu() == Main.Menu.Magic) { return; }

        if (Logic.Instance().IsCompleted()) { return; }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (!drag) { drag = true; Audio.Instance().OnClickButton(); }
        // A z of -5 keeps the dragged tile in front of the others; only x and y follow the
        // pointer.
        owner.transform.position = new Vector3(ray.origin.x, ray.origin.y, -5f);
        dragged = owner;
    }

    void OnMouseUp()
    {
        if (drag)
        {
            drag = false;
            dragged = null;

            if (hitted)
            {
                // Names must be a three-character prefix followed by an integer index, or
                // int.Parse throws.
                int index = int.Parse(owner.name.Substring(3));
                int index2 = int.Parse(hitted.name.Substring(3));

                Logic.Instance().RequestSwitch(index, index2);
                owner.transform.position = pos;

                Audio.Instance().OnSwitchItem();
            }
            else
            {
                // With no target, the tile jumps 95% of the way home and Update eases the rest.
                owner.transform.position = Vector3.Lerp(owner.transform.position, pos, 0.95f);
                Audio.Instance().OnReleaseItem();
            }
        }

        if (hitted) { hitted = null; }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (dragged == owner)
        {
            SpriteRenderer target = col.gameObject.GetComponent<SpriteRenderer>();
            if (hitted)
            {
                // Switches to a newly overlapped tile only when it is closer to the dragged one,
                // so the nearest tile wins.
                if (Vector3.Distance(target.transform.position, owner.transform.position) < Vector3.Distance(hitted.transform.position, owner.transform.position))
                {
                    hitted = target;
                    Audio.Instance().OnTouch();
                }
            }
            else
            {
                hitted = target;
                Audio.Instance().OnTouch();
            }

            float moveOffset = Time.deltaTime * 0.5f;
            // Moves the target a little each frame in a direction that rotates with time, so it
            // drifts in small circles as feedback.
            hitted.transform.Translate(Mathf.Cos(Time.timeSinceLevelLoad) * moveOffset, Mathf.Sin(Time.timeSinceLevelLoad) * moveOffset, 0f);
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
        // The current target fades to gray; every other tile fades to white.
        if (hitted != owner)
        {
            owner.material.color = Color.Lerp(owner.material.color, Color.white, 2f * Time.deltaTime);
        }
        else if (hitted != null)
        {
            hitted.material.color = Color.Lerp(hitted.material.color, Color.gray, 4f * Time.deltaTime);
        }

        if (dragged != owner)
        {
            if (!Logic.Instance().IsCompleted())
            {
                owner.transform.position = Vector3.Lerp(owner.transform.position, pos, 4f * Time.deltaTime);
            }
            else
            {
                // After completion, tiles settle at 90% of their home position, drawing the board
                // toward the world origin.
                owner.transform.position = Vector3.Lerp(owner.transform.position, pos * 0.9f, 2f * Time.deltaTime);
            }
        }
    }
}
