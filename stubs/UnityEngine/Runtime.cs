// Stand-in for the Unity player loop: MonoBehaviour messages, coroutines, Invoke, Time, Debug and Application,
// driven by StandIn, the small public class through which the host and the tests step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (gameObject.inScene && gameObject.activeInHierarchy)
                {
                    if (value)
                        StandIn.Awaken(this);
                    else
                        StandIn.Disable(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<Coroutine> invokes = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this };
            co.stack.Push(routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines)
                co.done = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Coroutine { owner = this, method = methodName, waitUntil = Time.time + time, rate = repeatRate });
        }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine, or a pending Invoke when method is set.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float waitUntil;
        internal Coroutine waitFor;
        internal bool done;
        internal string method;
        internal float rate;
        internal int frame;

        internal void Advance()
        {
            frame = Time.frameCount;
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator)
                {
                    stack.Push((IEnumerator)cur);
                    continue;
                }
                // Apart from a nested IEnumerator, which runs in place, and a Coroutine, which is
                // waited for, anything yielded here only makes the routine resume on the next
                // Step. Unity also keeps the wait that an instruction such as WaitForSeconds asks
                // for.
                waitFor = cur as Coroutine;
                return;
            }
            done = true;
        }

        internal bool Ready()
        {
            return frame != Time.frameCount && (waitFor == null || waitFor.done);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// Gives the game clock that Step advances. Unity instead gives real time since startup,
        /// which goes on while the game clock is paused or scaled.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static int frameCount { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message, Environment.StackTrace + "\n"); }
        public static void LogError(object message) { Write(LogType.Error, message, Environment.StackTrace + "\n"); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace + "\n"); }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            if (Application.logMessageReceived != null)
                Application.logMessageReceived(text, stackTrace, type);
            if (Application.logMessageReceivedThreaded != null)
                Application.logMessageReceivedThreaded(text, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static LogCallback logMessageReceived;
        public static LogCallback logMessageReceivedThreaded;
        public static string persistentDataPath { get; internal set; }
        public static string dataPath { get; internal set; }
        /// <summary>
        /// A fixed name here, unlike Unity, which returns the product name set in the player
        /// settings.
        /// </summary>
        public static string productName { get { return "LineGame"; } }
    }

    /// <summary>
    /// What the Unity player does for the host and the tests: folders, frames, quitting, clearing the scene.
    /// </summary>
    public static partial class StandIn
    {
        internal static List<Transform> roots = new List<Transform>();
        internal static bool loadingAssets;
        static List<Object> pendingDestroy = new List<Object>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Points the engine at the game's Assets folder and a writable folder, and loads PlayerPrefs from it.</summary>
        public static void SetFolders(string assets, string writable)
        {
            Application.dataPath = assets;
            Application.persistentDataPath = writable;
            System.IO.Directory.CreateDirectory(writable);
            PlayerPrefs.Load();
        }

        /// <summary>Runs one frame of the given length: FixedUpdate, Start, Update, Invoke, coroutines, tweens, LateUpdate,
        /// the canvas update, then destroys.</summary>
        public static void Step(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            // FixedUpdate runs exactly once per Step whatever the step's length. Unity runs it
            // zero or more times a frame on a fixed timestep.
            foreach (MonoBehaviour mb in Running().Where(b => b.started))
                Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in Running().Where(b => !b.started))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Running().Where(b => b.started))
                Call(mb, "Update");
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.gameObject.activeInHierarchy))
            {
                foreach (Coroutine inv in mb.invokes.ToArray())
                {
                    if (Time.time < inv.waitUntil - 1e-5f || !mb.gameObject.activeInHierarchy)
                        continue;
                    inv.waitUntil += inv.rate;
                    Call(mb, inv.method);
                }
                foreach (Coroutine co in mb.coroutines.ToArray())
                    if (!co.done && co.Ready())
                        co.Advance();
                mb.coroutines.RemoveAll(c => c.done);
            }
            DG.Tweening.DOTween.ManualUpdate(seconds, seconds);
            foreach (MonoBehaviour mb in Running().Where(b => b.started))
                Call(mb, "LateUpdate");
            RebuildGraphics();
            FlushDestroy();
        }

        /// <summary>Sends OnApplicationQuit to every running behaviour.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Running())
                Call(mb, "OnApplicationQuit");
        }

        /// <summary>Drops every scene object, tween and log listener without messages, restarts the clock and
        /// sets the services back as a new start of the player finds them.</summary>
        public static void Clear()
        {
            com.algor.sdk.AlgorSdk.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            UPLTV.UPSDK.Reset();
            foreach (GameObject g in AllObjects().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            roots.Clear();
            pendingDestroy.Clear();
            DG.Tweening.DOTween.Clear();
            Application.logMessageReceived = null;
            Application.logMessageReceivedThreaded = null;
            Time.time = 0;
            Time.frameCount = 0;
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return roots.ToArray().SelectMany(r => r.SelfAndDescendants()).Select(t => t.gameObject);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        // Active and enabled at the moment each is reached, so one that an earlier call hid is passed over.
        static IEnumerable<MonoBehaviour> Running()
        {
            return Behaviours().Where(b => b.onEnabled && !b.destroyed);
        }

        /// <summary>Calls Awake once and then OnEnable, as Unity does when a component becomes active.</summary>
        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !mb.onEnabled)
                return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (!g.inScene || now == wasActive)
                return;
            foreach (Transform t in g.transform.SelfAndDescendants().ToList())
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (now && t.gameObject.activeInHierarchy)
                        Awaken(c);
                    else if (!now && c is MonoBehaviour)
                    {
                        Disable(c);
                        ((MonoBehaviour)c).StopAllCoroutines();
                    }
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (obj.destroyed)
                    continue;
                GameObject g = obj as GameObject;
                if (g != null)
                {
                    foreach (Transform t in g.transform.SelfAndDescendants().ToList())
                        foreach (Component c in t.gameObject.components.ToArray())
                            DestroyComponent(c);
                    g.transform.SetParent(null);
                    roots.Remove(g.transform);
                    foreach (Transform t in g.transform.SelfAndDescendants())
                        t.gameObject.destroyed = true;
                }
                else if (obj is Component)
                {
                    DestroyComponent((Component)obj);
                    ((Component)obj).gameObject.components.Remove((Component)obj);
                }
                else
                    obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.gameObject.inScene)
            {
                Disable(mb);
                mb.StopAllCoroutines();
                mb.invokes.Clear();
                if (mb.awoken)
                    Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Calls a message by name on a component, as Unity does: any access level, the most derived one;
        /// an exception is logged and the frame goes on.</summary>
        internal static void Call(Component c, string name, object arg = null)
        {
            Type type = c.GetType();
            string key = type.FullName + ":" + name;
            MethodInfo mi;
            if (!methods.TryGetValue(key, out mi))
            {
                for (Type t = type; t != null && mi == null; t = t.BaseType)
                    mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = mi;
            }
            if (mi == null)
                return;
            try
            {
                mi.Invoke(c, mi.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>The active scene object with that name or path; where several match, the one on the topmost canvas.</summary>
        public static Transform FindActive(string nameOrPath)
        {
            Transform best = null;
            int bestOrder = int.MinValue;
            foreach (GameObject g in AllObjects())
            {
                if (!g.activeInHierarchy || !(g.name == nameOrPath || Path(g.transform).EndsWith("/" + nameOrPath) || Path(g.transform) == nameOrPath))
                    continue;
                Canvas canvas = g.transform.GetComponentInParent<Canvas>();
                int order = canvas == null ? 0 : canvas.sortingOrder;
                if (order >= bestOrder)
                {
                    best = g.transform;
                    bestOrder = order;
                }
            }
            return best;
        }

        internal static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }
    }
}
