// Stand-in for the Unity engine: the frame loop and life cycle, driven by the host through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Engine stands in for Unity's player loop and is driven by the host: each Step advances time
    /// one frame, runs SceneManager's pending work, due Start calls, FixedUpdate, Update, due
    /// Invoke calls, ready coroutines and LateUpdate, and last destroys what was queued, while
    /// activation changes reach Awake, OnEnable and OnDisable at once through UpdateState; messages
    /// are found by name through reflection and cached per type.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> rootOrder = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static SceneData activeScene, buildingScene;
        internal static SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");
        internal static int building, frameCount;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal double time;
            internal float repeat;
        }

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        // The key is down (and held) in the next frame and up in the frame after.
        public static void PressKey(KeyCode key) { Input.pending.Add(key); }

        // Clicks the object as a pointer would: pointer down (selects a Selectable), then the click handler.
        public static void Click(GameObject target, EventSystems.PointerEventData.InputButton button = EventSystems.PointerEventData.InputButton.Left)
        {
            var data = new EventSystems.PointerEventData(EventSystems.EventSystem.current) { button = button };
            Execute<EventSystems.IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Execute<EventSystems.IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        // Like Unity's ExecuteEvents.ExecuteHierarchy: the first object upwards with an enabled handler gets the event.
        static void Execute<T>(GameObject target, Action<T> call)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<T> handlers = new List<T>(t.gameObject.GetComponents<T>()).FindAll(h => !(h is Behaviour b) || b.isActiveAndEnabled);
                foreach (T h in handlers) Guard(() => call(h));
                if (handlers.Count > 0) return;
            }
        }

        public static void Step()
        {
            Time.Advance();
            frameCount++;
            Input.NextFrame();
            SceneManager.RunPending();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.Alive && b.onEnabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate runs exactly once per step here, unlike Unity, where it follows its own
            // fixed timestep and can run several times or not at all in a frame.
            Phase("FixedUpdate");
            Phase("Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
                if (!i.target.Alive) { invokes.Remove(i); continue; }
                if (!Send(i.target, i.method)) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner.Alive || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Ready(c)) Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
            Phase("LateUpdate");
            DestroyPending();
        }

        // Runs frames for the given real seconds, about 30 a second; stops early once Application.Quit was called.
        public static void Run(float seconds)
        {
            double next = clock.Elapsed.TotalSeconds, end = next + seconds - 0.001;
            while (!QuitRequested)
            {
                Step();
                next += FrameTime;
                double sleep = next - clock.Elapsed.TotalSeconds;
                if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
                else next = clock.Elapsed.TotalSeconds;
                if (next >= end) break;
            }
        }

        // Ends the run as a quit would (OnApplicationQuit, then everything destroyed) and clears the state for a new run.
        // Registered scenes and Application's settings are kept.
        public static void Reset()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.Alive && b.awoken && b.gameObject.activeInHierarchy) Send(b, "OnApplicationQuit");
            foreach (GameObject root in rootOrder.ToArray()) DestroyNow(root);
            DestroyPending();
            objects.Clear();
            rootOrder.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            SceneManager.Clear();
            activeScene = buildingScene = null;
            dontDestroyScene = new SceneData("DontDestroyOnLoad");
            building = frameCount = 0;
            QuitRequested = false;
            Input.Clear();
            Time.Restart();
            PlayerPrefs.Unload();
            EventSystems.EventSystem.systems.Clear();
        }

        internal static void UpdateTree(GameObject go)
        {
            if (building > 0) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) UpdateState(b);
            foreach (Transform child in go.transform.children.ToArray())
                UpdateTree(child.gameObject);
        }

        // Awake on first activation, then OnEnable or OnDisable as the behaviour's active-and-enabled state changes.
        internal static void UpdateState(MonoBehaviour b)
        {
            if (building > 0 || !b.Alive) return;
            if (b.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = b.Alive && b.awoken && b.isActiveAndEnabled;
            if (on && !b.onEnabled)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
            else if (!on && b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
            if (b.Alive && !b.gameObject.activeInHierarchy) b.StopAllCoroutines();
        }

        static void Phase(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.Alive && b.onEnabled && b.started) Send(b, message);
        }

        // Calls a parameterless method by name, private or on a base class too; an exception is logged.
        internal static bool Send(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null) return false;
            Guard(() =>
            {
                object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (r is IEnumerator e) b.StartCoroutine(e);
            });
            return true;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static bool Ready(Coroutine c)
        {
            if (c.yieldFrame >= frameCount) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case Coroutine child: return child.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Resume(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.yieldFrame = frameCount;
            c.wait = y;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator e) c.wait = c.owner.StartCoroutine(e) ?? (object)new Coroutine { done = true };
        }

        static void DestroyPending()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    if (!(c is Transform)) DestroyNow(c);
                Transform p = go.transform.m_Parent;
                if (p is not null) p.children.Remove(go.transform);
                objects.Remove(go);
                rootOrder.Remove(go);
                go.transform.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour b)
                {
                    if (b.onEnabled)
                    {
                        b.onEnabled = false;
                        Send(b, "OnDisable");
                    }
                    if (b.awoken) Send(b, "OnDestroy");
                    behaviours.Remove(b);
                    invokes.RemoveAll(i => i.target == b);
                    b.StopAllCoroutines();
                }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }
    }
}
