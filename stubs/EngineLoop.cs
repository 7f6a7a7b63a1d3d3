// Stand-in for the engine: the player loop, time, input, saved settings, logging and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>Stand-in only: the host's side of the engine's frame loop.</summary>
    public static class EngineLoop
    {
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float time)> Invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(MonoBehaviour behaviour, IEnumerator routine)> Coroutines = new List<(MonoBehaviour, IEnumerator)>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Runs one frame that took the given unscaled time.</summary>
        public static void Step(float unscaledDeltaTime)
        {
            Time.unscaledDeltaTime = unscaledDeltaTime;
            Time.deltaTime = unscaledDeltaTime * Time.timeScale;
            foreach (Behaviour b in Live())
                if (!b.Started && b.isActiveAndEnabled) { b.Started = true; Call(b, "Start"); }
            Physics.Simulate();
            foreach (Behaviour b in Live())
                if (b.Started && b.isActiveAndEnabled) Call(b, "Update");
            for (int i = 0; i < Invokes.Count; i++)
            {
                var (behaviour, method, time) = Invokes[i];
                Invokes[i] = (behaviour, method, time - Time.deltaTime);
                if (time - Time.deltaTime > 0f) continue;
                Invokes.RemoveAt(i--);
                if (behaviour) Call(behaviour, method);
            }
            foreach (var co in Coroutines.ToList())
                if (!co.behaviour || !co.behaviour.gameObject.activeInHierarchy || !co.routine.MoveNext()) Coroutines.Remove(co);
            foreach (Object o in PendingDestroy.ToList()) DestroyNow(o);
            PendingDestroy.Clear();
            SceneManagement.SceneManager.Advance(unscaledDeltaTime);
            Input.EndFrame();
        }

        static List<Behaviour> Live() => GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<Behaviour>().ToList();

        /// <summary>Awake, OnEnable or OnDisable down the hierarchy as it turns active or inactive.</summary>
        internal static void Activation(GameObject go, bool active)
        {
            foreach (Behaviour b in go.Components.OfType<Behaviour>().ToList())
            {
                if (go.activeInHierarchy != active) return;
                Wake(b, active);
            }
            foreach (Transform child in go.transform.Children.ToList())
                if (child.gameObject.activeSelf && go.activeInHierarchy == active) Activation(child.gameObject, active);
        }

        internal static void Wake(Behaviour b, bool active)
        {
            if (!b) return;
            if (active && !b.Awoken) { b.Awoken = true; Call(b, "Awake"); }
            if (b.enabled && b.Awoken && b.gameObject.activeInHierarchy == active) Call(b, active ? "OnEnable" : "OnDisable");
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                go.SetActive(false);
                foreach (Transform child in go.transform.Children.ToList()) DestroyNow(child.gameObject);
                go.transform.parent?.Children.Remove(go.transform);
                foreach (Component c in go.Components) c.destroyed = true;
                GameObject.All.Remove(go);
            }
            else if (o is Component c) c.gameObject.Components.Remove(c);
            o.destroyed = true;
        }

        /// <summary>Calls the most derived declaration of the named method, as the engine does by name.</summary>
        internal static void Call(Behaviour target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != typeof(Behaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(Members).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }

        /// <summary>The fields that Instantiate copies: a component's own data, not the engine's bookkeeping.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members))
                    if (f.Name != nameof(Behaviour.Awoken) && f.Name != nameof(Behaviour.Started)) yield return f;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { C, F, G, R, T, Mouse0, Mouse1, Mouse2 }

    public static class Input
    {
        static readonly HashSet<object> held = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);

        /// <summary>Stand-in only: the host presses or releases a key (a KeyCode) or a virtual button (its name).</summary>
        public static void Set(object control, bool pressed)
        {
            if (pressed == held.Contains(control)) return;
            if (pressed) { held.Add(control); down.Add(control); }
            else { held.Remove(control); up.Add(control); }
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process and only ints are kept, unlike Unity, which
        /// saves PlayerPrefs between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal string SceneName;
        internal float Elapsed;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        /// <summary>Stand-in only: how long an asynchronous load takes, in unscaled seconds.</summary>
        public static float AsyncLoadSeconds = 3f;

        /// <summary>Stand-in only: raised when a scene has been entered, for the host to build its objects.</summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys the old scene's objects and enters the named scene.</summary>
        public static void LoadScene(string sceneName)
        {
            // The old scene goes and sceneLoaded fires within this call, unlike Unity, whose
            // LoadScene completes in the next frame.
            foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null).ToList()) EngineLoop.DestroyNow(go);
            EngineLoop.Invokes.Clear();
            EngineLoop.Coroutines.Clear();
            active.name = sceneName;
            sceneLoaded?.Invoke(active);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { SceneName = sceneName };
            loading.Add(op);
            return op;
        }

        internal static void Advance(float unscaledDeltaTime)
        {
            foreach (AsyncOperation op in loading.ToList())
            {
                op.Elapsed += unscaledDeltaTime;
                // Loading takes AsyncLoadSeconds of unscaled time and progress climbs to 1 even
                // while allowSceneActivation is false, unlike Unity, where progress stops at 0.9
                // until activation is allowed.
                op.progress = Mathf.Clamp01(op.Elapsed / AsyncLoadSeconds);
                if (op.Elapsed < AsyncLoadSeconds || !op.allowSceneActivation) continue;
                loading.Remove(op);
                op.isDone = true;
                LoadScene(op.SceneName);
            }
        }
    }
}
