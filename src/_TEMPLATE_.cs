/*
 * Instance() finds the scene's _TEMPLATE_ once and caches it, searching again after destruction.
 */
using UnityEngine;
using UnityEngine.UI;

public class _TEMPLATE_ : MonoBehaviour
{
    private static _TEMPLATE_ singleton;
    public static _TEMPLATE_ Instance()
    {
        if (!singleton) { singleton = FindObjectOfType(typeof(_TEMPLATE_)) as _TEMPLATE_; }
        return singleton;
    }
}
