// Stand-in for the Unity engine (not Unity): time, input, application, screen, camera,
// renderers, audio and logging, as the game's scripts and the host use them.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        private static KeyCode keyUp;
        private static int mouseUp = -1;
        public static Vector3 mousePosition;

        public static bool GetKeyUp(KeyCode key) { return keyUp == key && key != KeyCode.None; }
        public static bool GetMouseButtonUp(int button) { return mouseUp == button; }

        /// <summary>Set by the host for the next frame only.</summary>
        public static void ReleaseKey(KeyCode key) { keyUp = key; }
        public static void ReleaseMouseButton(int button) { mouseUp = button; }
        internal static void Clear() { keyUp = KeyCode.None; mouseUp = -1; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hindi
    }

    public static class Application
    {
        public static string persistentDataPath = Path.GetTempPath();
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string unityVersion { get { return "stand-in"; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string english = CultureInfo.CurrentCulture.Parent.EnglishName;
                if (CultureInfo.CurrentCulture.Name.StartsWith("zh")) return SystemLanguage.Chinese;
                return Enum.TryParse(english, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }

        /// <summary>The browser's stand-in: prints the address.</summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
        public static string deviceUniqueIdentifier
        {
            get
            {
                try { return File.ReadAllText("/etc/machine-id").Trim(); }
                catch (IOException) { return Environment.MachineName; }
            }
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; set; }
        public float orthographicSize = 5;
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(p, new Vector3(0, 0, 1)); }
    }

    public class Shader : Object
    {
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(Shader shader) { }
        public Material(Material source) { color = source.color; }
        public void SetVector(string name, Vector4 value) { }
    }

    public class Texture : Object { }
    public class RenderTexture : Texture { }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest) { }
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    public class Sprite : Object
    {
        public Bounds bounds = new Bounds { size = Vector3.one };
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Renderer : Component
    {
        private Material own;
        public bool enabled = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material material
        {
            get { return own ?? (own = new Material((Shader)null)); }
            set { own = value; }
        }
        internal override void OnCloned() { if (own != null) own = new Material(own); }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        private float playedAt = -1;
        public AudioClip clip;
        public void Play() { playedAt = Time.timeSinceLevelLoad; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public float time { get { return isPlaying ? Time.timeSinceLevelLoad - playedAt : 0; } }
        public bool isPlaying { get { return playedAt >= 0 && clip != null && Time.timeSinceLevelLoad - playedAt < clip.length; } }
    }
}
