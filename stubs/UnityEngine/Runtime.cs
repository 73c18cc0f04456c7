// Stand-in for Unity's runtime services: Time, Screen, Application, PlayerPrefs, Resources, Input, Debug and the immediate-mode GUI in text mode.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// Fixed at 0.02 and read-only, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }

        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1; }

        internal static void Advance()
        {
            // Every frame lasts a fixed 0.02 s times timeScale, unlike Unity, where deltaTime is
            // the measured length of the last frame.
            deltaTime = 0.02f * timeScale;
            time += deltaTime;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// The fullscreen argument is ignored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        // True from LoadLevel until the level has been switched at the end of the frame.
        public static bool isLoadingLevel { get; internal set; }

        public static void LoadLevel(int index)
        {
            Host.pendingLevel = index;
            isLoadingLevel = true;
        }

        /// <summary>
        /// A name not in SceneNames passes -1 on to BuildScene at the end of the frame, where Unity
        /// logs an error and loads nothing.
        /// </summary>
        public static void LoadLevel(string name) { LoadLevel(System.Array.IndexOf(Host.SceneNames, name)); }
        public static void Quit() { Host.QuitRequested = true; }
        /// <summary>
        /// Records an open event for the host to print instead of opening the link.
        /// </summary>
        public static void OpenURL(string url) { Host.Events.Add("open: " + url); }
    }

    // Kept in PlayerPrefs.txt (key=value lines) in the working folder: read at first use, written by Save.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        internal static void Forget() { values = null; }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                        foreach (var line in File.ReadAllLines(FileName).Where(l => l.Contains('=')))
                        {
                            int i = line.LastIndexOf('=');
                            values[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
                        }
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            int value;
            Values.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (!loaded.TryGetValue(path, out asset))
                loaded[path] = asset = Host.Prefab(() => Host.BuildResource == null ? null : Host.BuildResource(path));
            return asset;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public enum KeyCode { Space, Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // What the host fed in before a frame holds for that one frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static readonly List<Touch> touchList = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static Touch[] touches { get { return touchList.ToArray(); } }

        internal static void Clear()
        {
            down.Clear();
            up.Clear();
            touchList.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.Error.WriteLine(message); }
    }

    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter, MiddleRight }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
        public bool stretchWidth = true;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
            fontSize = other.fontSize;
            alignment = other.alignment;
            stretchWidth = other.stretchWidth;
        }
    }

    // Text mode: every call of the frame's OnGUI is recorded in draw order; the button that the host clicks
    // (the Nth with that caption) is pressed in the next frame.
    public static class GUI
    {
        internal static string clickCaption;
        internal static int clickOccurrence, seen;

        public static void Label(Rect position, string text, GUIStyle style) { Host.Drawn.Add(new Drawn("label", text, position)); }
        public static void DrawTexture(Rect position, Texture image) { Host.Drawn.Add(new Drawn("texture", Name(image), position)); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Press(position, string.IsNullOrEmpty(text) ? Name(style.normal.background) : text);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            return Press(position, image == null ? Name(style.normal.background) : image.name);
        }

        static string Name(Object o) { return o == null ? "" : o.name; }

        static bool Press(Rect position, string caption)
        {
            Host.Drawn.Add(new Drawn("button", caption, position));
            return caption == clickCaption && ++seen == clickOccurrence;
        }
    }

    // One item that OnGUI drew: its kind (label, button, texture), its text or texture name, and its rect.
    public sealed class Drawn
    {
        public readonly string kind, text;
        public readonly Rect rect;

        public Drawn(string kind, string text, Rect rect)
        {
            this.kind = kind;
            this.text = text;
            this.rect = rect;
        }
    }
}
