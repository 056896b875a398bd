// Stand-in for the Unity engine's player loop and services: EngineHost runs frames (lifecycle
// messages, coroutines, Invoke, physics, delayed Destroy), scenes that the host registers by name,
// Instantiate of object trees, and Time, Input, Application, SceneManager, Debug, Camera, Screen
// and Resources (blank placeholders: no art is shipped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The part the host program drives: scenes, frames, input and app messages.</summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
        static string pendingScene;
        internal static string activeScene = "";
        /// <summary>
        /// Each frame moves game time by this fixed 0.02 s, times timeScale, however long the frame
        /// takes in real time. Unity measures each frame's real duration instead.
        /// </summary>
        const float FrameTime = 0.02f;
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToList();

        /// <summary>Keeps a built tree out of the scene, as a prefab asset is.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.isPrefab = true;
                objects.Remove(t.gameObject);
            }
            return root;
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = name;
        }

        static void DoLoad()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var g in objects.Where(g => g.transform.parentT == null && !Root(g).dontDestroy).ToList()) Destroy(g, 0);
            int first = objects.Count;
            activeScene = name;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (var g in objects.Skip(first).Where(g => g.transform.parentT == null && g.activeSelf).ToList()) Activate(g);
        }

        public static void Frame()
        {
            if (pendingScene != null) DoLoad();
            float dt = FrameTime;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var b in Behaviours().Where(b => !b.started && b.enabled).ToList())
                if (Running(b) && b.enabled && !b.started) { b.started = true; Send(b, "Start"); }
            // Physics steps once a frame with that frame's deltaTime, and Frame sends no
            // FixedUpdate or LateUpdate. Unity steps physics and calls FixedUpdate on its own
            // fixed timestep, and calls LateUpdate after every Update.
            Physics2D.Step(Time.deltaTime);
            foreach (var b in Behaviours()) if (Running(b) && b.enabled) Send(b, "Update");
            foreach (var b in Behaviours())
            {
                foreach (var inv in b.invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
                {
                    b.invokes.Remove(inv);
                    if (!b.destroyed) Guard(() => Method(b.GetType(), inv.method, 0).Invoke(b, null));
                }
                if (!Running(b)) continue;
                foreach (var co in b.coroutines.ToList()) if (!co.done && Running(b)) Guard(co.Step);
                b.coroutines.RemoveAll(c => c.done);
            }
            foreach (var d in delayedDestroys.Where(d => d.at <= Time.time).ToList())
            {
                delayedDestroys.Remove(d);
                Destroy(d.obj, 0);
            }
            Input.EndFrame();
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !QuitRequested; i--) Frame();
        }

        public static void Pointer(int phase, float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            if (phase == 0) { Input.down = Input.held = true; }
            if (phase == 2) { Input.up = true; Input.held = false; }
        }

        public static void Key(KeyCode key) => Input.keysDown.Add(key);

        /// <summary>Sends an app message (OnApplicationFocus, OnApplicationPause) to every running script.</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (var b in Behaviours().Where(Running).ToList()) Send(b, message, arg);
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Running(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy && !b.gameObject.isPrefab;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = Method(b.GetType(), message, args.Length);
            if (m == null) return;
            Guard(() =>
            {
                var r = m.Invoke(b, args);
                if (r is IEnumerator e) b.StartCoroutine(e);
            });
        }

        /// <summary>A script's exception is logged and the frame goes on, as in the engine.</summary>
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static void Activate(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed || !g.activeInHierarchy) continue;
                if (!b.awakened) { b.awakened = true; Send(b, "Awake"); }
                if (b.enabled && !b.destroyed && g.activeInHierarchy) Send(b, "OnEnable");
            }
            foreach (var child in g.transform.children.ToList()) if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabled && b.awakened) Send(b, "OnDisable");
                b.coroutines.Clear();
            }
            foreach (var child in g.transform.children.ToList()) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static Component Add(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = g;
            g.components.Add(c);
            if (c is MonoBehaviour b && g.Live && g.activeInHierarchy)
            {
                b.awakened = true;
                Send(b, "Awake");
                if (b.enabled) Send(b, "OnEnable");
            }
            return c;
        }

        internal static GameObject Root(Object o)
        {
            var t = (o as GameObject)?.transform ?? ((Component)o).transform;
            while (t.parentT != null) t = t.parentT;
            return t.gameObject;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            // A zero delay tears the object down at once, inside this call. Unity's Destroy waits
            // until after the current Update loop to destroy it.
            if (t > 0) { delayedDestroys.Add((obj, Time.time + t)); return; }
            if (obj is GameObject g)
            {
                if (g.Live && g.activeInHierarchy) Deactivate(g);
                DestroyTree(g);
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awakened)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>()) if (b.awakened) Send(b, "OnDestroy");
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            objects.Remove(g);
            foreach (var child in g.transform.children.ToList()) DestroyTree(child.gameObject);
        }

        /// <summary>
        /// Copies a whole object tree. Public and [SerializeField] fields are copied, and references
        /// that point inside the tree are pointed at the copies, as the engine's serializer does.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            var copy = CopyTree(source, map);
            loading = wasLoading;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            if (copy.Live && copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelf };
            map[source] = copy;
            foreach (var c in source.components.Where(c => !c.destroyed))
            {
                if (c is Transform st)
                {
                    map[c] = copy.transform;
                    copy.transform.localPosition = st.localPosition;
                    copy.transform.localRotation = st.localRotation;
                    copy.transform.localScale = st.localScale;
                }
                else map[c] = Add(copy, c.GetType());
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                default: return value;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is tracked, so any other button reads false. Unity also reports the right
        /// and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        internal static void EndFrame() { down = up = false; keysDown.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>Set by the environment variable UNITY_PERSISTENT_DATA_PATH (default ./persistent).</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string loadedLevelName => EngineHost.activeScene;
        /// <summary>
        /// Only prints the URL, where Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    namespace SceneManagement
    {
        public struct Scene { public string name; }
        public static class SceneManager
        {
            public static Scene GetActiveScene() => new Scene { name = EngineHost.activeScene };
            public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080, where Unity reports the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 10;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>Orthographic: the screen's height spans twice orthographicSize world units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            var offset = new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, 0);
            var w = transform.position + transform.rotation * offset;
            // The result's z is p.z itself. Unity treats p.z as the distance in front of the
            // camera, so a camera at z -10 looking along +z maps p.z 10 to world z 0, where this
            // gives 10.
            return new Vector3(w.x, w.y, p.z);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Art is not shipped: every path gives a blank placeholder of the asked type.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue(path, out var o) && o) return (T)o;
            Object made = typeof(Component).IsAssignableFrom(typeof(T))
                ? EngineHost.Add(EngineHost.MakePrefab(new GameObject(Path.GetFileName(path))), typeof(T))
                : (Object)Activator.CreateInstance(typeof(T), true);
            made.name = Path.GetFileName(path);
            return (T)(loaded[path] = made);
        }
    }
}
