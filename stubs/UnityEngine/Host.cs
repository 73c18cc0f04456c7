// Stand-in for Unity's player loop and scene manager (not a Unity API): what the host program calls to run the game's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal static bool buildingPrefab;
        internal static int? pendingLevel;

        // Set by the host: the scenes by index and name, and the assets that Resources.Load hands out.
        public static Action<int> BuildScene;
        public static string[] SceneNames = new string[0];
        public static Func<string, Object> BuildResource;

        public static readonly List<Drawn> Drawn = new List<Drawn>();
        public static readonly List<string> Events = new List<string>();
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }

        // Clears the whole world, as a new start of the program does.
        public static void Clear()
        {
            foreach (var o in objects.ToList()) Kill(o);
            behaviours.Clear();
            doomed.Clear();
            pendingLevel = null;
            Application.isLoadingLevel = false;
            Resources.loaded.Clear();
            PlayerPrefs.Forget();
            Time.Reset();
            Physics.Reset();
            Input.Clear();
            GUI.clickCaption = null;
            Drawn.Clear();
            Events.Clear();
            FrameCount = 0;
            QuitRequested = false;
        }

        // Builds objects outside the scene: no Awake, no Update, not found, kept across level loads until instantiated.
        public static T Prefab<T>(Func<T> build)
        {
            bool was = buildingPrefab;
            buildingPrefab = true;
            try { return build(); }
            finally { buildingPrefab = was; }
        }

        public static void Press(KeyCode key) { Input.down.Add(key); }
        public static void Release(KeyCode key) { Input.up.Add(key); }
        public static void Touch(Vector2 position, TouchPhase phase) { Input.touchList.Add(new Touch { position = position, phase = phase }); }

        // The Nth button (from 1) with that caption that the next frame's OnGUI draws returns true.
        public static void Click(string caption, int occurrence)
        {
            GUI.clickCaption = caption;
            GUI.clickOccurrence = occurrence;
        }

        /// <summary>
        /// No FixedUpdate or LateUpdate is sent, unlike Unity. Here Start, one physics step, Update
        /// and OnGUI each run once a frame, while Unity may step physics several times a frame at
        /// the fixed timestep and calls OnGUI once per GUI event.
        /// </summary>
        public static void Frame()
        {
            FrameCount++;
            Time.Advance();
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Physics.Step(objects.ToList());
            foreach (var b in Live()) Send(b, "Update");
            Flush(); // as in Unity, what was destroyed so far is gone after the Update loop, before OnGUI
            Drawn.Clear();
            GUI.seen = 0;
            foreach (var b in Live()) Send(b, "OnGUI");
            GUI.clickCaption = null;
            Flush();
            Input.Clear();
            if (pendingLevel != null) SwitchLevel(pendingLevel.Value);
        }

        static List<MonoBehaviour> Live() { return behaviours.Where(b => !b.destroyed).ToList(); }

        static void SwitchLevel(int index)
        {
            pendingLevel = null;
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Kill(o);
            BuildScene(index);
            Application.isLoadingLevel = false;
        }

        // Calls a message (Awake, Start, Update, OnGUI, OnTriggerEnter) by name, private methods included.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = b.GetType().FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || b.destroyed) return;
            try { method.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static void Awaken(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null) return;
            behaviours.Add(b);
            Send(b, "Awake");
        }

        internal static void Doom(Object o) { doomed.Add(o); }

        static void Flush()
        {
            while (doomed.Count > 0)
            {
                var list = doomed.ToList();
                doomed.Clear();
                foreach (var o in list) Kill(o);
            }
        }

        static void Kill(Object o)
        {
            var go = o as GameObject;
            if (go != null)
            {
                foreach (var t in go.transform.Tree().ToList())
                {
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.Link(null);
            }
            else if (o is Component && !(o is Transform))
            {
                o.destroyed = true;
                ((Component)o).gameObject.components.Remove((Component)o);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Instantiate: a deep copy of the whole tree; references inside the tree point at the copies; Awake runs on the copy.
        internal static GameObject Copy(GameObject original, Action<Transform> place)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Clone(original, null, copies);
            copy.name = original.name + "(Clone)";
            if (place != null) place(copy.transform);
            // Copies every instance field declared below MonoBehaviour or Component, private and
            // unserialized ones too. Unity's Instantiate copies only serialized fields and leaves
            // the rest at their defaults.
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
            foreach (var c in copy.transform.Tree().SelectMany(t => t.gameObject.components).ToList()) Awaken(c);
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(original.name) { tag = original.tag };
            var from = original.transform;
            var t = go.transform;
            t.Link(parent);
            t.localPosition = from.localPosition;
            t.localRotation = from.localRotation;
            t.localScale = from.localScale;
            copies[original] = go;
            copies[from] = t;
            foreach (var c in original.components.Skip(1))
                copies[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in from.children) Clone(child.gameObject, t, copies);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            var o = value as Object;
            Object copy;
            if (o != null && copies.TryGetValue(o, out copy)) return copy;
            var array = value as Array;
            if (array == null || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) return value;
            var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), copies), i);
            return result;
        }
    }
}
