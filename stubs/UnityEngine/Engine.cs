// Stand-in for the Unity engine: the player loop (life cycle, coroutines, destruction, scene loading)
// that the host drives. Nothing is drawn; what happens is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt = -1f;
        internal Coroutine waitFor;
        internal AsyncOperation waitAsync;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Engine
    {
        public const float Step = 1f / 60f;
        public static TextWriter Out = Console.Out;
        public static bool LogEnabled;
        public static int FrameCount;
        public static float Now => FrameCount * Step;

        internal static List<GameObject> Objects = new List<GameObject>();
        internal static bool Building;
        static List<Coroutine> routines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Scenes in build order, and the host's builder of a scene's objects.
        public static List<string> Scenes = new List<string>();
        public static Action<string> BuildScene;
        public static string LoadedScene = "";
        static string pendingLoad;
        static AsyncOperation pendingAsync;
        public static bool QuitRequested;

        // The data folder (PlayerPrefs.txt, persistent/), src/Resources, and prefabs the host registers for Resources.Load.
        public static string DataPath = "data";
        public static string ResourcesPath = "src/Resources";
        public static Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;

        // Starts a fresh world: no objects, no routines, time 0, prefs read from the data folder.
        public static void Reset(string dataPath, int seed)
        {
            Objects = new List<GameObject>();
            routines = new List<Coroutine>();
            doomed = new List<KeyValuePair<Object, float>>();
            Resources = new Dictionary<string, Object>();
            FrameCount = 0; pendingLoad = null; pendingAsync = null; QuitRequested = false; LoadedScene = "";
            DataPath = dataPath;
            Random.InitState(seed);
            Input.Clear();
            GUI.Clear();
            Screen.width = 1280; Screen.height = 720;
            PlayerPrefs.Load();
        }

        public static void Print(string line) => Out.WriteLine(line);

        internal static void Error(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            var frame = new System.Diagnostics.StackTrace(e).GetFrame(0)?.GetMethod();
            string at = frame == null ? "" : $" (at {frame.DeclaringType?.Name}.{frame.Name})";
            Print($"error: {e.GetType().Name}: {e.Message}{at}");
        }

        internal static void Register(GameObject g) => Objects.Add(g);

        // Prefabs are templates outside the scene: they never wake or update.
        public static void MakePrefab(GameObject g)
        {
            g.isPrefab = true;
            Objects.Remove(g);
            foreach (Transform c in g.transform) MakePrefab(c.gameObject);
        }

        internal static bool CanWake(GameObject g) => !Building && !g.isPrefab && g.activeInHierarchy;

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
        }

        /// <summary>
        /// Only Awake is sent here, while Unity also sends OnEnable to each enabled behaviour right
        /// after its Awake.
        /// </summary>
        internal static void Wake(GameObject g)
        {
            if (!g || !CanWake(g)) return;
            foreach (var c in g.components.ToArray()) if (!c.destroyed) Awake(c);
            foreach (Transform child in g.transform) Wake(child.gameObject);
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (Type t = mb.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                // Any method called this way that returns IEnumerator is run as a coroutine,
                // Update and OnGUI included, while Unity does that only for Start and a few other
                // messages.
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (Exception e) { Error(e); }
        }

        static bool Live(MonoBehaviour mb) => mb && mb.gameObject && mb.gameObject.activeInHierarchy;

        // One frame: Start, Update, coroutines, OnGUI, then destruction and scene loading.
        public static void Frame()
        {
            var scene = Objects.ToArray();
            var behaviours = new List<MonoBehaviour>();
            foreach (var g in scene)
                if (g && g.activeInHierarchy)
                    foreach (var c in g.components) if (c is MonoBehaviour mb) behaviours.Add(mb);
            foreach (var mb in behaviours)
                if (Live(mb) && mb.enabled && mb.awoken && !mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in behaviours)
                if (Live(mb) && mb.enabled && mb.started) Call(mb, "Update");
            StepRoutines();
            GUI.BeginFrame();
            foreach (var mb in behaviours)
                if (Live(mb) && mb.enabled && mb.started) Call(mb, "OnGUI");
            GUI.EndFrame();
            DestroyDue();
            LoadDue();
            FrameCount++;
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, object routine)
        {
            foreach (var co in routines)
                if (co.owner == owner && (routine == null || co.root == routine || co == routine)) co.done = true;
        }

        internal static void StopCoroutinesUnder(GameObject g)
        {
            foreach (var co in routines)
                if (co.owner && co.owner.transform.IsChildOf(g.transform)) co.done = true;
        }

        static void StepRoutines()
        {
            foreach (var co in routines.ToArray())
            {
                if (co.done) continue;
                if (!Live(co.owner)) { co.done = true; continue; }
                if (co.resumeAt >= 0 && Now + 1e-5f < co.resumeAt) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.waitAsync != null && !co.waitAsync.isDone) continue;
                Advance(co);
            }
            routines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            co.resumeAt = -1; co.waitFor = null; co.waitAsync = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Error(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    case WaitForSeconds w: co.resumeAt = Now + w.seconds; return;
                    case Coroutine c: co.waitFor = c; return;
                    case AsyncOperation a: co.waitAsync = a; return;
                    default: return;
                }
            }
        }

        // Destruction at the end of the frame
        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            doomed.Add(new KeyValuePair<Object, float>(obj, Now + t));
        }

        static void DestroyDue()
        {
            var due = doomed.FindAll(d => d.Value <= Now + 1e-5f);
            doomed.RemoveAll(d => d.Value <= Now + 1e-5f);
            foreach (var d in due) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                g.transform.parentValue?.children.Remove(g.transform);
                g.transform.parentValue = null;
                Kill(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Transform)) obj.destroyed = true;
        }

        /// <summary>
        /// Unlike Unity, no OnDisable or OnDestroy is sent to the destroyed behaviours, either here
        /// or when a scene load kills objects.
        /// </summary>
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var child in g.transform.children) Kill(child.gameObject);
            Objects.Remove(g);
        }

        // Scene loading at the end of the frame
        internal static void LoadLevel(string name) => pendingLoad = name;

        internal static AsyncOperation LoadLevelAsync(string name)
        {
            pendingAsync = new AsyncOperation { scene = name };
            return pendingAsync;
        }

        static void LoadDue()
        {
            if (pendingAsync != null)
            {
                // Unlike Unity, where progress follows the real loading work, loading here takes a
                // fixed number of frames: progress goes 0.3, 0.6, then 0.9 (capped by Min) over
                // three frames, and the scene loads at the end of the fourth frame if
                // allowSceneActivation is true; otherwise it waits at 0.9.
                if (pendingAsync.progress < 0.9f) pendingAsync.progress = Mathf.Min(0.9f, pendingAsync.progress + 0.3f);
                else if (pendingAsync.allowSceneActivation && pendingLoad == null) pendingLoad = pendingAsync.scene;
            }
            if (pendingLoad == null) return;
            string name = pendingLoad;
            var op = pendingAsync;
            pendingLoad = null; pendingAsync = null;
            Load(name);
            if (op != null) { op.progress = 1f; op.isDone = true; }
        }

        public static void Load(string name)
        {
            foreach (var g in Objects.ToArray())
                if (g && !g.transform.root.gameObject.keep) Kill(g);
            doomed.Clear();
            Resources.Clear();
            LoadedScene = name;
            Print("scene: " + name);
            Building = true;
            try { BuildScene?.Invoke(name); }
            catch (Exception e) { Error(e); }
            finally { Building = false; }
            foreach (var g in Objects.ToArray())
                if (g && g.transform.parent == null) Wake(g);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // MSGMotor names this namespace and calls nothing in it.
    static class SceneManagementNamespace { }
}
