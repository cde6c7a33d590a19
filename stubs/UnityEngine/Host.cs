// Stand-in for the Unity player loop (UnityEngine): life cycle, frame loop, coroutines, Invoke,
// deferred Destroy, scene loading, Time and Input. Host is the host side: the example and the tests
// step frames, set the pointer and keys, register scenes and deliver contacts through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int componentCount;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(string obj, string method, string message)> messages = new List<(string, string, string)>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static string sceneToLoad;
        internal static Scene activeScene;
        static bool loadingScene, inFixedStep;
        static float fixedAccumulator;
        public static readonly List<string> guiLabels = new List<string>();
        public static bool quitRequested;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // One frame of dt seconds of unscaled time.
        public static void Step(float dt = 0.02f)
        {
            Time.unscaledDeltaTime = dt;
            Time.frameDelta = dt * Time.timeScale;
            Time.time += Time.frameDelta;
            Time.frameCount++;
            var delivered = messages.ToList();
            messages.Clear();
            foreach (var (obj, method, message) in delivered) GameObject.Find(obj)?.SendMessage(method, message);
            if (sceneToLoad != null) LoadScene();
            StartPending();
            var behaviours = Live<MonoBehaviour>().OrderBy(b => b.order).ToArray();
            fixedAccumulator += Time.frameDelta;
            inFixedStep = true;
            while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                ForEachBehaviour(behaviours, b => Call(b, "FixedUpdate"));
                foreach (var rb in Live<Rigidbody>()) rb.Integrate(Time.fixedDeltaTime);
            }
            inFixedStep = false;
            ForEachBehaviour(behaviours, b => Call(b, "Update"));
            ForEachBehaviour(behaviours, b => { RunInvokes(b); RunCoroutines(b, false); }, true);
            ForEachBehaviour(behaviours, b => Call(b, "LateUpdate"));
            guiLabels.Clear();
            ForEachBehaviour(behaviours, b => Call(b, "OnGUI"));
            ForEachBehaviour(behaviours, b => RunCoroutines(b, true), true);
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
        }

        public static float DeltaTime => inFixedStep ? Time.fixedDeltaTime : Time.frameDelta;

        public static void SetPointer(bool down, Vector2 position) => Input.SetPointer(down, position);
        public static void PressKey(KeyCode key) => Input.keysUp.Add(key);

        // The native side's way back to the game: delivered on a later frame to the object by name.
        public static void UnitySendMessage(string objectName, string methodName, string message) =>
            messages.Add((objectName, methodName, message));

        // Contacts that a physics solver would find: both sides get OnCollisionEnter. relativeVelocity is
        // a's velocity relative to b; as in Unity, each side's Collision.relativeVelocity is the other's
        // velocity relative to its own.
        public static void Collide(GameObject a, GameObject b, Vector3 relativeVelocity)
        {
            Send(a, "OnCollisionEnter", new Collision(b, -relativeVelocity));
            Send(b, "OnCollisionEnter", new Collision(a, relativeVelocity));
        }

        // WHO enters (or leaves) the trigger of another object: both sides get the message.
        public static void Trigger(GameObject trigger, GameObject who, bool enter)
        {
            var name = enter ? "OnTriggerEnter" : "OnTriggerExit";
            foreach (var (target, other) in new[] { (trigger, who), (who, trigger) })
            {
                if (other.GetComponent<Collider>() is Collider c) Send(target, name, c);
                else if (other.GetComponent<Collider2D>() is Collider2D c2) Send(target, name + "2D", c2);
            }
        }

        // As in Unity, contact and trigger messages reach disabled behaviours too.
        static void Send(GameObject target, string method, object arg)
        {
            if (target == null || !target.activeInHierarchy) return;
            foreach (var b in target.components.OfType<MonoBehaviour>().ToArray())
                if (!b.destroyed) Call(b, method, arg);
        }

        static IEnumerable<T> Live<T>() where T : Component =>
            objects.ToArray().Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>().ToArray()).Where(c => !c.destroyed);

        // The frame's behaviours, in creation order, taken once after Start: those destroyed or deactivated
        // since are skipped. Coroutines and Invokes (all) run on a disabled behaviour too, as in Unity;
        // messages do not.
        static void ForEachBehaviour(MonoBehaviour[] behaviours, Action<MonoBehaviour> act, bool all = false)
        {
            foreach (var b in behaviours)
                if ((all || b.started && b.enabled) && !b.destroyed && b.gameObject.activeInHierarchy) act(b);
        }

        static void StartPending()
        {
            MonoBehaviour[] pending;
            while ((pending = Live<MonoBehaviour>().Where(b => b.awoken && !b.started && b.enabled).OrderBy(b => b.order).ToArray()).Length > 0)
                foreach (var b in pending)
                {
                    b.started = true;
                    if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Start");
                }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            if (loadingScene) { pendingAwake.Add(b); return; }
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void Activate(GameObject go)
        {
            foreach (var t in go.transform.Walk(false).ToList())
                foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (t.gameObject.activeInHierarchy && !b.destroyed) Wake(b);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var t in go.transform.Walk(true))
                foreach (var b in t.gameObject.components.OfType<MonoBehaviour>())
                    b.StopAllCoroutines();
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.awoken) { b.StopAllCoroutines(); Call(b, "OnDestroy"); }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        static void LoadScene()
        {
            var name = sceneToLoad;
            sceneToLoad = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            loadingScene = true;
            try { scenes[name](); }
            finally { loadingScene = false; }
            activeScene = new Scene { name = name };
            var woken = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var b in woken) if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            sceneToLoad = name;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, first = routine, methodName = methodName };
            c.routines.Push(routine);
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!"); c.done = true; return c; }
            owner.coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var routine = c.routines.Peek();
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.routines.Pop();
                    if (c.routines.Count == 0) c.done = true;
                    continue;
                }
                var y = routine.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.routines.Push(nested); continue; }
                c.waitFor = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void RunCoroutines(MonoBehaviour b, bool endOfFrame)
        {
            foreach (var c in b.coroutines.ToList())
            {
                if (c.done || (c.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready = c.waitFor switch
                {
                    WaitForSeconds _ => Time.time >= c.resumeAt,
                    CustomYieldInstruction y => !y.keepWaiting,
                    Coroutine other => other.done,
                    _ => true,
                };
                if (ready) Advance(c);
            }
            b.coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes(MonoBehaviour b)
        {
            foreach (var i in b.invokes.ToList())
                if (Time.time >= i.at && b.invokes.Remove(i)) Call(b, i.method);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            return methods[(type, name, argCount)] = m;
        }

        // Calls a message method by name at any access level; a method without its parameter is called bare.
        internal static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            var m = Find(b.GetType(), name, args.Length);
            if (m == null && args.Length > 0) { m = Find(b.GetType(), name, 0); args = Array.Empty<object>(); }
            if (m == null) return false;
            try
            {
                var result = m.Invoke(b, args);
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
    }

    public static class Time
    {
        internal static float frameDelta;
        public static float time { get; internal set; }
        public static float deltaTime => Host.DeltaTime;
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => time;
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13 }

    public static class Input
    {
        static bool held, down, up;
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => held || up ? 1 : 0;

        internal static void SetPointer(bool press, Vector2 position)
        {
            mousePosition = position;
            if (press && !held) down = true;
            if (!press && held) up = true;
            held = press;
        }

        internal static void EndFrame() { down = up = false; keysUp.Clear(); }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
    }

    public struct Scene { public string name { get; internal set; } }
    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { Host.RequestScene(sceneName); return new AsyncOperation(); }
        public static Scene GetActiveScene() => Host.activeScene;
    }
}
