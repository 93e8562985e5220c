// Stand-in for the Unity engine's player loop, scene loading, time, input and log. Engine itself is
// the host's handle (stand-in only): it registers scene builders, plays frames and resets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The host's scene builders by name; each builds its scene in code as its scene file would.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        // Scenes to load, each at the end of its frame.
        internal static readonly List<(string name, int frame)> pendingScenes = new List<(string, int)>();
        internal static double now;
        internal static float delta;
        internal static int frame;

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            Resources.loaded.Clear();
            pendingScenes.Clear();
            now = delta = frame = 0;
        }

        // Loads a scene now: the objects not kept by DontDestroyOnLoad go, the builder makes the new
        // ones, then they wake as after loading a scene file.
        public static void Load(string name)
        {
            DestroyPending();
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                DestroyNow(go);
            int count = objects.Count;
            building = true;
            try
            {
                // An unknown scene name throws here, out of Load or Step. Unity instead logs an
                // error and loads nothing.
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Skip(count).ToList())
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                    if (!behaviour.awoken && go.activeInHierarchy)
                        Wake(behaviour);
        }

        public static void Step(float deltaTime)
        {
            frame++;
            now += deltaTime;
            delta = deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.awoken && !behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            // FixedUpdate runs exactly once per step, just before Update. Unity runs it on a fixed
            // timestep, so zero or several times a frame. LateUpdate is never sent here.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour behaviour in Behaviours())
                    if (behaviour.started && Runs(behaviour))
                        Send(behaviour, message);
            foreach (Coroutine coroutine in coroutines.ToList())
                if (!coroutine.done && coroutine.frame < frame && now >= coroutine.resumeAt)
                    coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            DestroyPending();
            for (int i; (i = pendingScenes.FindIndex(s => s.frame <= frame)) >= 0;)
            {
                string name = pendingScenes[i].name;
                pendingScenes.RemoveAt(i);
                Load(name);
            }
        }

        static bool Runs(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        internal static IEnumerable<Component> Find(Type type) =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToList();

        // Messages are found by name whatever their access, on the class or a base class.
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            if (!messages.TryGetValue((behaviour.GetType(), message), out MethodInfo method))
            {
                for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(behaviour.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        internal static void Log(Exception e) => Console.WriteLine(e);

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                Send(behaviour, "OnEnable");
        }

        internal static void WakeTree(GameObject go)
        {
            if (building || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                Wake(behaviour);
            foreach (Transform child in go.transform.children.ToList())
                WakeTree(child.gameObject);
        }

        internal static void Disable(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                if (behaviour.awoken && behaviour.enabled)
                {
                    Send(behaviour, "OnDisable");
                    coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, behaviour));
                }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active)
                    Disable(child.gameObject);
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            if (go.activeInHierarchy)
                Disable(go);
            List<GameObject> tree = Tree(go).ToList();
            foreach (GameObject o in tree)
                foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToList())
                    if (behaviour.awoken)
                        Send(behaviour, "OnDestroy");
            foreach (GameObject o in tree)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
            go.transform.parent?.children.Remove(go.transform);
            coroutines.ForEach(c => c.done |= c.owner.destroyed);
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object target = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (target is GameObject go)
                    DestroyNow(go);
                else
                    target.destroyed = true;
            }
        }

        // Copies an object, its children and its components with their field values.
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        /// <summary>
        /// Follows game time in this stub, unlike Unity, where it is wall-clock time since startup.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.now;
        public static float deltaTime => Engine.delta;
        /// <summary>
        /// Not smoothed here: it equals deltaTime, unlike Unity's smoothed average.
        /// </summary>
        public static float smoothDeltaTime => Engine.delta;
        public static int frameCount => Engine.frame;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
    }

    public enum KeyCode { Escape = 27 }

    // The host sets the keys and the headset tap for one frame.
    public static class Input
    {
        public static KeyCode? keyDown, keyUp;
        public static bool tap;

        public static bool GetKeyDown(KeyCode key) => keyDown == key;

        public static bool GetKeyUp(KeyCode key) => keyUp == key;

        /// <summary>
        /// Only button 0 answers, and only to the host's headset tap; Unity reports each mouse
        /// button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => tap && button == 0;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScenes.Add((sceneName, Engine.frame));

        // An async load never ends in the frame that asks for it: it ends with the next.
        public static void LoadSceneAsync(string sceneName) => Engine.pendingScenes.Add((sceneName, Engine.frame + 1));
    }
}

namespace UnityEngine.XR
{
    public static class XRDevice
    {
        // Set by the host for the headset it plays.
        public static string model = "";
    }
}
