// Stand-in for the Unity engine: the life cycle of scripts (Awake, OnEnable, Start, Update,
// FixedUpdate, LateUpdate, OnGUI, OnDisable, OnDestroy), Invoke, coroutines, Destroy at the end
// of the frame, Instantiate, scene loading, and the small host API (EngineHost) with which a
// program plays Unity's part. Written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    internal static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public string methodName;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public Coroutine handle = new Coroutine();
        }

        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Pending> sInvokes = new List<Pending>();
        internal static readonly List<Routine> sRoutines = new List<Routine>();
        static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Behaviour> sDeferred = new List<Behaviour>();
        static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        internal static int sDeferDepth;
        internal static bool sInFrame;
        internal static string sPendingLoad;

        // Finds a message method by name on the most-derived class first, private ones included.
        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            if (sMethods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == args || m.GetParameters().Length == 0));
                if (found != null) break;
            }
            sMethods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour b, string name, object[] args)
        {
            MethodInfo m = Find(b.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
                // An Awake that returns IEnumerator is also run as a coroutine in this stub,
                // unlike Unity, which runs only Start that way and does not run an Awake
                // coroutine.
                if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator) && (name == "Start" || name == "Awake"))
                    return StartCoroutine(b, routine, name);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                EngineHost.Errors.Add(inner);
                Console.Error.WriteLine(inner.GetType().Name + ": " + inner.Message + " (" + b.GetType().Name + "." + name + ")");
                return null;
            }
        }

        internal static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = go;
            if (c is Transform t)
            {
                Transform old = go.transform;
                t.mLocalPosition = old.mLocalPosition;
                t.mLocalRotation = old.mLocalRotation;
                t.mLocalScale = old.mLocalScale;
                t.mParent = old.mParent;
                if (old.mParent != null) old.mParent.mChildren[old.mParent.mChildren.IndexOf(old)] = t;
                foreach (Transform child in old.mChildren) { child.mParent = t; t.mChildren.Add(child); }
                go.mComponents[go.mComponents.IndexOf(old)] = t;
                go.transform = t;
                return t;
            }
            go.mComponents.Add(c);
            if (c is MonoBehaviour m) sBehaviours.Add(m);
            return c;
        }

        internal static void MakeAsset(GameObject go)
        {
            go.mIsAsset = true;
            sObjects.Remove(go);
            foreach (Transform child in go.transform.mChildren) MakeAsset(child.gameObject);
        }

        // Awake the first time the object is active, then OnEnable / OnDisable as the behaviour's
        // enabled state and its object's active state change.
        internal static void Refresh(Behaviour b)
        {
            if (b.mDestroyed || b.gameObject.mIsAsset) return;
            if (sDeferDepth > 0) { if (!sDeferred.Contains(b)) sDeferred.Add(b); return; }
            if (!(b is MonoBehaviour m)) return;
            bool active = m.gameObject.activeInHierarchy;
            if (active && !m.mAwoken)
            {
                m.mAwoken = true;
                Call(m, "Awake", new object[0]);
            }
            bool want = active && m.enabled && m.mAwoken && !m.mDestroyed;
            if (want && !m.mOnEnableCalled) { m.mOnEnableCalled = true; Call(m, "OnEnable", new object[0]); }
            else if (!want && m.mOnEnableCalled) { m.mOnEnableCalled = false; Call(m, "OnDisable", new object[0]); }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Behaviour b in go.GetComponents<Behaviour>()) Refresh(b);
            foreach (Transform child in go.transform.mChildren.ToArray()) RefreshTree(child.gameObject);
            if (!go.activeInHierarchy) sRoutines.RemoveAll(r => r.owner.gameObject == go);
        }

        internal static void Deferred(Action build)
        {
            sDeferDepth++;
            try { build(); }
            finally { sDeferDepth--; }
            if (sDeferDepth > 0) return;
            List<Behaviour> pending = new List<Behaviour>(sDeferred);
            sDeferred.Clear();
            foreach (Behaviour b in pending) Refresh(b);
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = null;
            Deferred(() =>
            {
                root = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                root.name = source.name + "(Clone)";
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            });
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.mActiveSelf = source.mActiveSelf;
            map[source] = copy;
            foreach (Component c in source.mComponents)
            {
                if (c.mDestroyed) continue;
                Component made = c == source.transform && c.GetType() == typeof(Transform) ? copy.transform : Attach(copy, c.GetType());
                if (made is Behaviour b) Refresh(b);
                map[c] = made;
            }
            Transform t = copy.transform, s = source.transform;
            t.mLocalPosition = s.mLocalPosition;
            t.mLocalRotation = s.mLocalRotation;
            t.mLocalScale = s.mLocalScale;
            if (s is RectTransform rs) ((RectTransform)t).sizeDelta = rs.sizeDelta;
            foreach (Transform child in s.mChildren)
            {
                if (child.mDestroyed) continue;
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.mParent = t;
                t.mChildren.Add(childCopy.transform);
            }
            return copy;
        }

        // Copies what Unity would serialize: every field of the engine's own components, and the
        // public or [SerializeField] fields of the game's scripts; references into the copied
        // hierarchy are pointed at the copy.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Engine).Assembly && type.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other reference, such as a Dictionary in a public field, is shared by the
            // original and the copy in this stub. Unity does not serialize such fields, so its
            // copy keeps the value that its field initializers gave.
            return value;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            if (!sInFrame && delay <= 0) ProcessDestroys(true);
        }

        static void ProcessDestroys(bool all)
        {
            foreach (KeyValuePair<Object, float> item in sDestroyQueue.ToArray())
            {
                if (!all && item.Value > Time.time) continue;
                sDestroyQueue.Remove(item);
                DestroyNow(item.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.mChildren.ToArray()) DestroyNow(child.gameObject);
                // The object goes inactive first: its scripts' OnDisable still sees all their sibling components.
                foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                    if (script.mOnEnableCalled) { script.mOnEnableCalled = false; Call(script, "OnDisable", new object[0]); }
                foreach (Component c in go.mComponents.ToArray()) if (!(c is Transform)) DestroyNow(c);
                if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
                go.transform.mDestroyed = true;
                go.mDestroyed = true;
                sObjects.Remove(go);
                return;
            }
            Component comp = (Component)obj;
            if (comp is MonoBehaviour m)
            {
                if (m.mOnEnableCalled) { m.mOnEnableCalled = false; Call(m, "OnDisable", new object[0]); }
                if (m.mAwoken) Call(m, "OnDestroy", new object[0]);
                sBehaviours.Remove(m);
                sInvokes.RemoveAll(p => p.owner == (object)m);
                sRoutines.RemoveAll(r => r.owner == m);
            }
            comp.mDestroyed = true;
            comp.gameObject.mComponents.Remove(comp);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Routine r = new Routine { owner = owner, methodName = methodName };
            r.stack.Push(routine);
            sRoutines.Add(r);
            Advance(r);
            return r.handle;
        }

        static void Advance(Routine r)
        {
            r.wait = null;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    EngineHost.Errors.Add(e);
                    Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + " (coroutine of " + r.owner.GetType().Name + ")");
                    r.stack.Clear();
                    break;
                }
                if (!more) { r.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = top.Current;
                return;
            }
            r.handle.done = true;
            sRoutines.Remove(r);
        }

        static void Resume(Func<object, bool> ready)
        {
            foreach (Routine r in sRoutines.ToArray())
            {
                if (!sRoutines.Contains(r)) continue;
                if (r.wait is Coroutine c ? c.done : ready(r.wait)) Advance(r);
            }
        }

        static void Each(string message, bool needStarted)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mDestroyed || !b.isActiveAndEnabled || (needStarted && !b.mStarted)) continue;
                Call(b, message, new object[0]);
            }
        }

        internal static void Frame()
        {
            sInFrame = true;
            Time.frameCount++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mDestroyed || b.mStarted || !b.isActiveAndEnabled || !b.mAwoken) continue;
                b.mStarted = true;
                Call(b, "Start", new object[0]);
            }
            // FixedUpdate runs exactly once per frame here, just before Update, with the same step
            // as deltaTime. Unity runs it zero or more times per frame, as many as the physics
            // clock needs.
            Each("FixedUpdate", true);
            Each("Update", true);
            foreach (Pending p in sInvokes.ToArray())
            {
                if (p.due > Time.time + 1e-4f || !sInvokes.Contains(p)) continue;
                sInvokes.Remove(p);
                if (!p.owner.mDestroyed) Call(p.owner, p.method, new object[0]);
            }
            Resume(w => w == null);
            Each("LateUpdate", true);
            // OnGUI is called once per frame here. Unity calls it for each GUI event, so at least
            // a layout pass and a repaint pass happen in each frame.
            Each("OnGUI", true);
            Resume(w => w is WaitForEndOfFrame);
            ProcessDestroys(false);
            Input.EndFrame();
            sInFrame = false;
            if (sPendingLoad != null)
            {
                string scene = sPendingLoad;
                sPendingLoad = null;
                Load(scene);
            }
        }

        internal static void RequestLoad(string scene)
        {
            if (sInFrame) sPendingLoad = scene;
            else Load(scene);
        }

        // Unloads every object not kept with DontDestroyOnLoad, then has the host build the scene.
        internal static void Load(string scene)
        {
            ProcessDestroys(true);
            foreach (GameObject go in sObjects.ToArray())
                if (go.transform.parent == null && !go.mKeepOnLoad && !go.mDestroyed) DestroyNow(go);
            Application.loadedLevelName = scene;
            Application.loadedLevel = Array.IndexOf(EngineHost.Scenes, scene);
            EngineHost.LoadedScenes.Add(scene);
            if (EngineHost.SceneBuilder != null) Deferred(() => EngineHost.SceneBuilder(scene));
        }

        internal static void Reset()
        {
            sInFrame = false;
            sPendingLoad = null;
            foreach (GameObject go in sObjects.ToArray())
                if (go.transform.parent == null && !go.mDestroyed) DestroyNow(go);
            sObjects.Clear();
            sBehaviours.Clear();
            sInvokes.Clear();
            sRoutines.Clear();
            sDestroyQueue.Clear();
            sDeferred.Clear();
            sDeferDepth = 0;
        }
    }

    // The host's side of the engine: a program (the example, the tests) builds scenes with it,
    // gives the player's input and runs frames, as Unity would.
    public static class EngineHost
    {
        // Build settings: scene index -> name, as Application.LoadLevel(int) reads them.
        public static string[] Scenes = new string[0];

        // Called by Application.LoadLevel after the old scene's objects are gone; it builds the named
        // scene. Awake and OnEnable of what it builds run when it returns, as on a scene load.
        public static Action<string> SceneBuilder;

        public static readonly List<Exception> Errors = new List<Exception>();
        public static readonly List<string> LoadedScenes = new List<string>();
        public static readonly List<string> OpenedURLs = new List<string>();
        public static readonly List<AudioClip> PlayedClips = new List<AudioClip>();
        public static bool QuitRequested;

        public static RuntimePlatform Platform { get { return Application.platform; } set { Application.platform = value; } }

        // Clears the engine: all objects, PlayerPrefs, time, input, screen, and the platform stand-ins.
        public static void Reset()
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            Errors.Clear();
            LoadedScenes.Clear();
            OpenedURLs.Clear();
            PlayedClips.Clear();
            QuitRequested = false;
            Time.time = 0;
            Time.frameCount = 0;
            Input.Reset();
            SetScreenSize(1024, 768);
            Screen.fullScreen = false;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.loadedLevel = -1;
            Application.loadedLevelName = string.Empty;
            Random.InitState(0);
            PhonePlatform.Reset();
            Bonjour.Reset();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        // Steps frames until the condition holds; false when it did not within the frame limit.
        public static bool StepUntil(Func<bool> condition, int maxFrames = 1000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Engine.Frame();
            }
            return condition();
        }

        public static void LoadScene(string name) { Engine.RequestLoad(name); }

        // Runs the builder with Awake and OnEnable held back until it returns, as on a scene load,
        // so that the fields it sets are in place before the scripts wake.
        public static void Build(Action build) { Engine.Deferred(build); }

        // An object kept outside the scene, as a prefab: it never runs, and Instantiate copies it.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            Engine.MakeAsset(go);
            return go;
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.currentResolution = new Resolution { width = width, height = height };
        }

        public static void SetMousePosition(Vector2 position) { Input.mousePosition = position; }

        public static void MouseDown(int button = 0) { Input.Press(Input.sMouse, button); }

        public static void MouseUp(int button = 0) { Input.Release(Input.sMouse, button); }

        // Moves the mouse by a delta: the position and the "Mouse X" / "Mouse Y" axes of this frame.
        public static void MoveMouse(Vector2 delta)
        {
            Input.mousePosition += (Vector3)delta;
            Input.sAxes["Mouse X"] = delta.x * 0.1f;
            Input.sAxes["Mouse Y"] = delta.y * 0.1f;
        }

        public static void KeyDown(KeyCode key) { Input.Press(Input.sKeys, (int)key); }

        public static void KeyUp(KeyCode key) { Input.Release(Input.sKeys, (int)key); }

        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

        // A click: press at the point for one frame, release there the next.
        public static void Click(Vector2 position)
        {
            SetMousePosition(position);
            MouseDown();
            Step();
            MouseUp();
            Step();
        }

        // A key pressed for one frame and released after it.
        public static void PressKey(KeyCode key)
        {
            KeyDown(key);
            Step();
            KeyUp(key);
            Step();
        }

        // Delivers a collision between two objects to both, as the physics engine would.
        public static void Collide(GameObject a, GameObject b, string message = "OnCollisionEnter")
        {
            a.SendMessage(message, new Collision(b));
            b.SendMessage(message, new Collision(a));
        }

        // Delivers a trigger contact: the trigger hears of the other object and the other of it.
        public static void Trigger(GameObject trigger, GameObject other)
        {
            trigger.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
            other.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
        }

        public static Dictionary<string, object> Prefs { get { return new Dictionary<string, object>(PlayerPrefs.sValues); } }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 0.02 seconds in this stub, unlike Unity, where it is the measured
        /// length of the last frame. fixedDeltaTime returns the same value.
        /// </summary>
        public static float deltaTime { get; } = 0.02f;
        public static float fixedDeltaTime { get { return deltaTime; } }
        public static float time { get; internal set; }
        /// <summary>
        /// realtimeSinceStartup is game time here, so it only moves when a frame runs. In Unity it
        /// is wall-clock time since startup and keeps running between frames.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// targetFrameRate is stored but nothing here reads it. Frames run only when the host steps
        /// them, while Unity paces its frames by this value.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static void LoadLevel(string name) { Engine.RequestLoad(name); }

        public static void LoadLevel(int index) { Engine.RequestLoad(EngineHost.Scenes[index]); }

        /// <summary>
        /// OpenURL only records the link and Quit only sets EngineHost.QuitRequested in this stub.
        /// Unity opens the link and closes the player.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedURLs.Add(url); }

        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1024;
        public static int height { get; internal set; } = 768;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution { get; internal set; } = new Resolution { width = 1024, height = 768 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and EngineHost.Reset clears them, unlike Unity, which writes
        /// PlayerPrefs to disk and keeps them between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return sValues.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return sValues.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return sValues.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { sValues[key] = value; }
        public static void SetFloat(string key, float value) { sValues[key] = value; }
        public static void SetString(string key, string value) { sValues[key] = value; }
        public static bool HasKey(string key) { return sValues.ContainsKey(key); }
        public static void DeleteAll() { sValues.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        /// <summary>
        /// The generator starts from the fixed seed 0, so every run draws the same numbers. Unity
        /// seeds its random state differently on each run.
        /// </summary>
        static System.Random sRandom = new System.Random(0);

        public static void InitState(int seed) { sRandom = new System.Random(seed); }

        public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
    }
}
