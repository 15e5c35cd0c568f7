// Part of the stand-in for the Unity engine (Unity does not run here): the Host is the host
// program's handle on the engine. It runs frames as Unity's player loop would: lifecycle messages,
// Invoke timers, coroutines, deferred Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Runs the engine's frames for the host program and the tests (not a Unity API).</summary>
    public static partial class Host
    {
        /// <summary>Every exception project code threw inside an engine callback, in order.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>The scene name last loaded.</summary>
        public static string ActiveScene { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static string pendingScene;
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Component> unborn = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const double Epsilon = 1e-6;
        static bool loading;
        static int frame;
        static double now;

        class Timer
        {
            public MonoBehaviour target;
            public string method;
            public double at;
            public float repeat;
        }

        /// <summary>One frame: native callbacks, Start, Update, timers, coroutines, end of frame, Destroy, then a pending scene load.</summary>
        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            Time.time = (float)now;
            AndroidBridge.DeliverQueued();
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour m in all)
            {
                if (!m.hostStarted && Running(m))
                {
                    m.hostStarted = true;
                    Call(m, "Start");
                }
            }
            foreach (MonoBehaviour m in all)
            {
                // Unity's loop also sends FixedUpdate and LateUpdate, which this frame never does.
                if (m.hostStarted && Running(m)) Call(m, "Update");
            }
            foreach (Timer t in timers.ToArray())
            {
                if (!t.target)
                {
                    timers.Remove(t);
                }
                else if (now + Epsilon >= t.at)
                {
                    if (t.repeat > 0f) t.at += t.repeat; else timers.Remove(t);
                    Call(t.target, t.method);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                // Unity suspends a coroutine that yields a Coroutine until that coroutine ends.
                // Here any yielded value other than WaitForEndOfFrame or WaitForSeconds lets it
                // resume on the next frame.
                bool waiting = c.wait is WaitForEndOfFrame || c.wait is WaitForSeconds && now + Epsilon < c.resumeAt;
                if (!waiting && c.lastFrame < frame) Step(c);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.wait is WaitForEndOfFrame) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            DestroyQueued();
            if (pendingScene != null) LoadPending();
        }

        /// <summary>Runs frames until `seconds` of game time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            double end = now + seconds;
            while (now + Epsilon < end) RunFrame(deltaTime);
        }

        /// <summary>An object kept outside every scene, as a prefab asset; Instantiate makes live copies.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.place = Place.Prefab;
            return go;
        }

        /// <summary>For tests: forgets every object, timer, coroutine, queued call and error, and restarts the clock.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            timers.Clear();
            coroutines.Clear();
            unborn.Clear();
            pendingScene = null;
            loading = false;
            ActiveScene = null;
            frame = 0;
            now = 0;
            Time.deltaTime = 0f;
            Time.time = 0f;
            Errors.Clear();
            AndroidBridge.Reset();
        }

        static bool Running(MonoBehaviour m)
        {
            return m.hostAwoken && m.enabled && m.go.Live && m.go.activeInHierarchy && !m.destroyed;
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
            Errors.Add(e);
        }

        /// <summary>The method of that name with no parameters, private ones and base classes' included.</summary>
        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        static void Call(object target, string name)
        {
            MethodInfo m = Method(target.GetType(), name);
            // Unity runs a Start that returns IEnumerator as a coroutine. Here the returned
            // iterator is discarded, so such a method's body never runs.
            if (m != null) Invoke(m, target, null);
        }

        static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        /// <summary>Fills and awakes new components; during a scene load they wait for the handlers to return.</summary>
        internal static void Birth(List<Component> born)
        {
            if (loading)
            {
                foreach (Component c in born)
                {
                    if (c.go.place == Place.Prefab) Fill(c, new List<Type> { c.GetType() }, 1); else unborn.Add(c);
                }
                return;
            }
            foreach (Component c in born)
            {
                Fill(c, new List<Type> { c.GetType() }, 1);
            }
            foreach (Component c in born)
            {
                if (c is MonoBehaviour m && !m.hostAwoken && !m.destroyed && m.go.Live && m.go.activeInHierarchy) Awake(m);
            }
        }

        static void Awake(MonoBehaviour m)
        {
            m.hostAwoken = true;
            Call(m, "Awake");
        }

        /// <summary>Awakes the not yet awoken behaviours of an object that has just become active.</summary>
        internal static void Wake(GameObject go)
        {
            if (loading || !go.Live || !go.activeInHierarchy) return;
            WakeTree(go);
        }

        static void WakeTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour m && !m.hostAwoken && !m.destroyed) Awake(m);
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf) WakeTree(child.gameObject);
            }
        }

        internal static void AddTimer(MonoBehaviour target, string method, float time, float repeat)
        {
            if (Method(target.GetType(), method) == null)
            {
                Console.Error.WriteLine("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            timers.Add(new Timer { target = target, method = method, at = now + time, repeat = repeat });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            if (!c.owner || !c.owner.go.activeInHierarchy) c.done = true; else Advance(c);
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = frame;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Report(e);
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.resumeAt = now + w.seconds;
        }

        /// <summary>Coroutines stop when their object is deactivated (or destroyed).</summary>
        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
            }
        }

        /// <summary>SendMessage: each MonoBehaviour's method of that name, taking the value or nothing.</summary>
        internal static void Send(GameObject go, string name, object value, bool hasValue)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    MethodInfo none = null, one = null;
                    foreach (MethodInfo m in t.GetMethods(Declared))
                    {
                        if (m.Name != name) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 0) none = m;
                        else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
                    }
                    MethodInfo pick = hasValue ? one ?? none : none ?? one;
                    if (pick == null) continue;
                    Invoke(pick, c, pick.GetParameters().Length == 0 ? null : new object[] { value });
                    break;
                }
            }
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                Kill(o);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(m => m.destroyed);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                KillTree(g);
                g.transform.Link(null);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m && m.hostAwoken) Call(m, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else if (!(o is Component))
            {
                o.destroyed = true;
            }
        }

        // OnDestroy parent first, then the children; each object is gone once its subtree is done.
        static void KillTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour m && m.hostAwoken && !m.destroyed) Call(m, "OnDestroy");
            }
            foreach (Transform child in g.transform)
            {
                KillTree(child.gameObject);
            }
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
        }

        /// <summary>The old scene's roots go (OnDestroy runs), kept ones stay; then sceneLoaded builds the new scene, then Awake.</summary>
        static void LoadPending()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
            {
                if (g.place == Place.Scene && g.transform.parent == null) Kill(g);
            }
            DestroyQueued();
            ActiveScene = scene;
            // Unity raises sceneLoaded after the new scene's objects have had Awake and OnEnable.
            // Here the handlers run first, and Awake for the objects they create waits until they
            // return.
            loading = true;
            foreach (Delegate handler in SceneManager.Handlers())
            {
                try
                {
                    ((Action<string>)handler)(scene);
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
            loading = false;
            var born = new List<Component>(unborn);
            unborn.Clear();
            Birth(born);
        }
    }
}
