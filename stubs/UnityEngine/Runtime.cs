// Stand-in for the Unity engine's player loop: the Host API that plays Unity's part (scenes,
// frames, input, pause, quit), the lifecycle messages called by reflection, coroutines and their
// yield instructions, end-of-frame Destroy, async operations, SceneManager, Time, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PlayerData");
        public static string ResourcesPath { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static TextWriter Log { get; set; } = Console.Error;
        public static bool HasQuit { get; set; }
        /// <summary>What Application.systemLanguage answers.</summary>
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

        public static void RegisterScene(string name, Action build) { Engine.Scenes[name] = build; }

        public static void Start(string firstScene)
        {
            Engine.Reset();
            HasQuit = false;
            Engine.LoadSceneNow(firstScene);
        }

        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            double end = Time.s_Time + seconds - Engine.Eps;
            while (!HasQuit && Time.s_Time < end) Engine.Frame();
        }

        public static void Pause(bool paused)
        {
            foreach (Behaviour b in Engine.Behaviours.ToArray())
                if (b.m_On) Engine.Message(b, "OnApplicationPause", paused, true);
        }

        public static void Quit()
        {
            if (HasQuit) return;
            foreach (Behaviour b in Engine.Behaviours.ToArray())
                if (b.m_Awoken && Object.Alive(b) && b.gameObject.activeInHierarchy) Engine.Message(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            HasQuit = true;
        }

        public static void MouseDown(Vector3 screenPos) { Input.s_Pos = screenPos; Input.s_Down = true; }
        public static void MouseUp(Vector3 screenPos) { Input.s_Pos = screenPos; Input.s_Up = true; }
        public static void KeyDown(KeyCode key) { Input.s_Keys.Add(key); }

        public static GameObject[] RootObjects() { return Engine.Roots().ToArray(); }
    }

    internal static class Engine
    {
        /// <summary>
        /// Every frame advances the clock by exactly 1/30 s, and the fixed step is the same 1/30 s.
        /// Unity's frame time instead varies with real time, and its default fixed step is 0.02 s.
        /// As a result, the FixedUpdate loop below runs exactly once per frame here: after the
        /// first frame, s_Time is 1/30 and s_Fixed is 0, so 0 + 1/30 ≤ 1/30 + Eps allows a single
        /// pass. In Unity the number of FixedUpdate calls per frame can be zero, one or several.
        /// </summary>
        internal const double Step = 1.0 / 30.0, Eps = 1e-5;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> Pending = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static int Defer;
        internal static bool InEndOfFrame;

        internal static void Reset()
        {
            Objects.Clear(); Behaviours.Clear(); Coroutines.Clear(); Pending.Clear(); s_Destroys.Clear();
            Defer = 0; InEndOfFrame = false;
            Time.Reset(); Input.Clear(); Input.s_Pos = Vector3.zero;
            Resources.s_Cache.Clear(); PlayerPrefs.s_Loaded = null;
        }

        internal static IEnumerable<GameObject> Roots() { return Objects.Where(go => go.transform.m_Parent == null && !go.m_Destroyed); }

        internal static void Frame()
        {
            Time.s_Frame++;
            Time.s_Time += Step;
            ProcessPending();
            bool started;
            do
            {
                started = false;
                foreach (Behaviour b in Behaviours.ToArray())
                    if (b.m_On && !b.m_Started && !Doomed(b)) { started = true; CallStart(b); }
            } while (started);
            Time.s_InFixed = true;
            while (Time.s_Fixed + Step <= Time.s_Time + Eps)
            {
                Time.s_Fixed += Step;
                Each("FixedUpdate", false);
            }
            Time.s_InFixed = false;
            Each("Update", true);
            RunCoroutines(false);
            InEndOfFrame = true;
            RunCoroutines(true);
            InEndOfFrame = false;
            ProcessDestroys();
            Behaviours.RemoveAll(b => b.m_Destroyed);
            Input.Clear();
        }

        // An object destroyed while it wakes (a singleton's duplicate destroying itself in Awake)
        // wakes no further components and never gets Start.
        static bool Doomed(Behaviour b)
        {
            return s_Destroys.Exists(d => d.Value <= Time.s_Time + Eps && (d.Key == b || d.Key == b.m_GameObject || d.Key == b.m_GameObject.transform.root.gameObject));
        }

        static void CallStart(Behaviour b) { b.m_Started = true; Message(b, "Start"); }

        static void Each(string message, bool startFirst)
        {
            foreach (Behaviour b in Behaviours.ToArray())
            {
                if (!b.m_On) continue;
                if (!b.m_Started) { if (!startFirst || Doomed(b)) continue; CallStart(b); if (!b.m_On) continue; }
                Message(b, message);
            }
        }

        // ---- lifecycle ----
        internal static void UpdateState(Behaviour b)
        {
            if (Defer > 0 || b.m_IsAsset || b.m_Destroyed || b.m_GameObject.m_Dying) return;
            GameObject go = b.m_GameObject;
            if (go.activeInHierarchy && !b.m_Awoken)
            {
                if (Doomed(b)) return;
                b.m_Awoken = true;
                Message(b, "Awake");
                if (b.m_Destroyed || go.m_Dying) return;
            }
            bool on = go.activeInHierarchy && b.m_Enabled;
            if (on && !b.m_On) { b.m_On = true; Message(b, "OnEnable"); }
            else if (!on && b.m_On) { b.m_On = false; Message(b, "OnDisable"); }
            if (!go.activeInHierarchy && b is MonoBehaviour mb) StopCoroutines(mb, c => true);
        }

        internal static void Refresh(GameObject go)
        {
            if (Defer > 0 || go.m_IsAsset) return;
            foreach (GameObject g in go.Subtree())
                foreach (Component c in g.m_Components.ToArray())
                    if (c is Behaviour b) UpdateState(b);
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToList();
                found = ms.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault();
            }
            return s_Methods[key] = found;
        }

        internal static object Call(Object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                else if (!pt.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt)) arg = Convert.ChangeType(arg, pt);
                args = new[] { arg };
            }
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, e, null);
                return result;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
        }

        internal static bool Message(Object target, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(target.GetType(), name, withArg);
            if (m == null) return false;
            Call(target, m, arg);
            return true;
        }

        internal static void SendMessage(GameObject[] gos, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in gos)
            {
                if (!Object.Alive(go) || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour && Object.Alive(c)) received |= Message(c, name, value, value != null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines ----
        internal static bool CanRunCoroutine(MonoBehaviour b)
        {
            if (Object.Alive(b) && !b.m_IsAsset && b.gameObject.activeInHierarchy && !b.gameObject.m_Dying) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + (b.m_GameObject != null ? b.m_GameObject.name : "") + "' is inactive!");
            return false;
        }

        internal static IEnumerator CallCoroutineMethod(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), name, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            try { return (IEnumerator)m.Invoke(b, ps.Length == 0 ? null : new[] { value }); }
            catch (Exception ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!CanRunCoroutine(owner)) return null;
            var c = new Coroutine(owner, routine, name);
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in Coroutines.ToArray())
                if (c.m_Owner == (object)owner && !c.m_Done && which(c)) c.m_Done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.m_Done = true; return; }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count > 0) continue;
                    c.m_Done = true;
                    // A coroutine waiting on this one goes on at once, as in Unity.
                    foreach (Coroutine parent in Coroutines.ToArray())
                        if (!parent.m_Done && parent.m_Wait == (object)c) Advance(parent);
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                c.m_YieldFrame = Time.s_Frame;
                c.m_YieldInEof = InEndOfFrame;
                if (y is WaitForSeconds w) c.m_Wake = Time.s_Time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool eof)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame) return eof && (c.m_YieldFrame < Time.s_Frame || !c.m_YieldInEof);
            if (eof || c.m_YieldFrame >= Time.s_Frame) return false;
            if (w is WaitForSeconds) return Time.s_Time + Eps >= c.m_Wake;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine other) return other.m_Done;
            return true;
        }

        static void RunCoroutines(bool eof)
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (!Object.Alive(c.m_Owner)) { c.m_Done = true; continue; }
                if (Ready(c, eof)) Advance(c);
            }
            Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            if (obj.m_IsAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = s_Destroys.Where(d => d.Value <= Time.s_Time + Eps).ToList();
                if (due.Count == 0) return;
                s_Destroys.RemoveAll(d => due.Contains(d));
                foreach (var d in due) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj.m_IsAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (obj is GameObject go) { DestroyTree(go); return; }
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
            if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.m_On) { b.m_On = false; Message(b, "OnDisable"); }
                    if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
                    if (b.m_Awoken) Message(b, "OnDestroy");
                }
                c.m_GameObject.m_Components.Remove(c);
            }
            obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject root)
        {
            List<GameObject> tree = root.Subtree().ToList();
            foreach (GameObject g in tree) g.m_Dying = true;
            var behaviours = tree.SelectMany(g => g.m_Components.OfType<Behaviour>()).ToList();
            foreach (Behaviour b in behaviours)
            {
                if (b.m_On) { b.m_On = false; Message(b, "OnDisable"); }
                if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
            }
            foreach (Behaviour b in behaviours) if (b.m_Awoken && !b.m_Destroyed) Message(b, "OnDestroy");
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
                Objects.Remove(g);
            }
            Transform p = root.transform.m_Parent;
            if (p != null) p.m_Children.Remove(root.transform);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null || go.m_IsAsset) return;
            if (go.transform.m_Parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.m_DontDestroy = true;
        }

        // ---- scenes and async operations ----
        internal static void LoadSceneNow(string name)
        {
            foreach (GameObject root in Roots().ToArray()) if (!root.m_DontDestroy) DestroyNow(root);
            s_Destroys.RemoveAll(d => !Object.Alive(d.Key));
            Defer++;
            try { Scenes[name](); }
            finally { Defer--; }
            foreach (GameObject root in Roots().ToArray()) Refresh(root);
        }

        internal static void Queue(AsyncOperation op)
        {
            op.m_RequestFrame = Time.s_Frame;
            Pending.Add(op);
        }

        static void ProcessPending()
        {
            foreach (AsyncOperation op in Pending.ToArray())
            {
                if (op.m_RequestFrame >= Time.s_Frame || !op.Tick()) continue;
                Pending.Remove(op);
                op.Finish();
            }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal double m_Wake;
        internal int m_YieldFrame;
        internal bool m_YieldInEof, m_Done;
        internal Coroutine(MonoBehaviour owner, IEnumerator root, string name)
        {
            m_Owner = owner; m_MethodName = name;
            m_Stack.Push(root);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_RequestFrame;
        bool m_Done;
        public bool isDone { get { return m_Done; } }
        internal virtual bool Tick() { return true; }
        internal void Finish() { m_Done = true; }
        internal static AsyncOperation Done() { var op = new AsyncOperation(); op.Finish(); return op; }
    }

    public static class Time
    {
        internal static double s_Time, s_Fixed;
        internal static int s_Frame;
        internal static bool s_InFixed;
        internal static void Reset() { s_Time = s_Fixed = 0; s_Frame = 0; s_InFixed = false; }

        public static float time { get { return (float)(s_InFixed ? s_Fixed : s_Time); } }
        /// <summary>
        /// This always returns the fixed 1/30 s step, both in Update and in FixedUpdate. Unity's
        /// deltaTime instead gives the measured, varying time of the last frame, and inside
        /// FixedUpdate it gives fixedDeltaTime (0.02 s by default).
        /// </summary>
        public static float deltaTime { get { return (float)Engine.Step; } }
        /// <summary>
        /// This returns the simulated frame clock, which only moves when Frame runs. It is the same
        /// value as Time.time outside FixedUpdate. Unity's realtimeSinceStartup instead reads the
        /// real wall clock and keeps advancing even when no frame runs.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Time; } }
    }

    public static class Input
    {
        internal static Vector3 s_Pos;
        internal static bool s_Down, s_Up;
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static void Clear() { s_Down = s_Up = false; s_Keys.Clear(); }

        public static Vector3 mousePosition { get { return s_Pos; } }
        /// <summary>
        /// Only button 0 can ever report true here, because the host feeds a single pointer. Unity
        /// also reports the right button (1) and middle button (2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        /// <summary>
        /// As with GetMouseButtonDown, every button other than 0 always answers false in this stub,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
    }

}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        sealed class SceneLoad : AsyncOperation
        {
            readonly string m_Name;
            public SceneLoad(string name) { m_Name = name; }
            /// <summary>
            /// The whole scene is built in this single Tick. It happens during ProcessPending at
            /// the start of the first frame after the request, before any Start or Update runs.
            /// After that the operation is done. Unity's asynchronous load can take several frames,
            /// during which isDone stays false.
            /// </summary>
            internal override bool Tick()
            {
                Engine.LoadSceneNow(m_Name);
                return true;
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.Scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new SceneLoad(sceneName);
            Engine.Queue(op);
            return op;
        }
    }
}
