// Stand-in for the Unity engine (not Unity): UI components and events, as the scripts use them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates Unity's UI components as plain fields and its events as lists of listeners, called
    /// in the order they were added.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    // Empty in the scripts' use: the namespace only has to exist.
    internal static class Placeholder { }
}

namespace UnityEngine.SceneManagement
{
    // Empty in the scripts' use: the namespace only has to exist.
    internal static class Placeholder { }
}

namespace UnityEngine.SocialPlatforms
{
    // Empty in the scripts' use: the namespace only has to exist.
    internal static class Placeholder { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image { get { return GetComponent<Image>(); } }
        internal override void OnCloned() { onClick = new ButtonClickedEvent(); }
    }

    public class InputField : MonoBehaviour
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public class OnChangeEvent : UnityEvent<string> { }
        private string content = "";
        public ContentType contentType;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        internal override void OnCloned() { onValueChanged = new OnChangeEvent(); }

        public string text
        {
            get { return content; }
            // Every set raises onValueChanged, even when the text is unchanged, unlike Unity,
            // whose InputField skips an equal value.
            set { content = value ?? ""; onValueChanged.Invoke(content); }
        }
    }

    public class Scrollbar : MonoBehaviour
    {
        private float position;
        public float value { get { return position; } set { position = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : MonoBehaviour
    {
        public Scrollbar verticalScrollbar;
    }
}
