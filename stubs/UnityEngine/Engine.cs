// Stand-in for the Unity engine: the player loop that the host drives (lifecycle messages, coroutines,
// fixed steps, destruction, scene loading, cloning), and Application, Time, Input, Screen, PlayerPrefs,
// Debug and Cursor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<double, Object>> delayedDestroys = new List<KeyValuePair<double, Object>>();
        static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static bool loading;
        static int pendingLoad = -1;
        static double fixedAccumulator;

        // Every log line, exception and scene load, as the player would print them.
        public static Action<string> Output = Console.WriteLine;

        public static void RegisterScene(string sceneName, Action build) { scenes.Add(new KeyValuePair<string, Action>(sceneName, build)); }
        public static int SceneCount { get { return scenes.Count; } }
        public static int SceneIndex(string sceneName) { return scenes.FindIndex(s => s.Key == sceneName); }
        public static int LoadCount { get; private set; }
        internal static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.asset && !g.destroyed).ToList(); } }

        // Starts the player afresh: every object goes, with the scenes, time, input and prefs.
        public static void Reset()
        {
            Action<string> output = Output;
            Output = line => { };
            try
            {
                foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            }
            finally
            {
                Output = output;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            delayedDestroys.Clear();
            scenes.Clear();
            pendingLoad = -1;
            fixedAccumulator = 0;
            Time.timeScale = 1f;
            Time.timeValue = Time.fixedTimeValue = 0;
            Time.frameCount = 0;
            Input.touchList.Clear();
            Input.keysDown.Clear();
            Physics2D.touching.Clear();
            PlayerPrefs.UseFile(null);
        }

        // Marks a hierarchy as an asset: it takes part in nothing until it is instantiated.
        public static GameObject Prefab(GameObject root)
        {
            foreach (Transform t in All(root.transform)) t.gameObject.asset = true;
            return root;
        }

        internal static IEnumerable<Transform> All(Transform t)
        {
            yield return t;
            foreach (Transform c in t.children.ToList())
                foreach (Transform d in All(c)) yield return d;
        }

        internal static void Register(Behaviour b)
        {
            behaviours.Add(b);
            Refresh(b);
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Transform t in All(go.transform))
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                    Refresh(b);
        }

        internal static void Refresh(Behaviour b)
        {
            if (loading || b.destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Invoke(b, "Awake", null, false);
                active = b.gameObject.activeInHierarchy;
            }
            if (active && b.enabledValue && !b.live)
            {
                b.live = true;
                Invoke(b, "OnEnable", null, false);
            }
            else if ((!active || !b.enabledValue) && b.live)
            {
                b.live = false;
                b.OnEngineDisable();
                Invoke(b, "OnDisable", null, false);
            }
            if (!active) StopCoroutines(b as MonoBehaviour, c => true);
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            Tuple<Type, string, int> key = Tuple.Create(type, name, args);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args);
                methods[key] = m;
            }
            return m;
        }

        // Calls a message by name, private ones too; an exception is logged and the loop goes on.
        internal static object Invoke(Component target, string name, object arg, bool withArg)
        {
            MethodInfo one = Method(target.GetType(), name, 1), none = Method(target.GetType(), name, 0);
            MethodInfo m = withArg ? one ?? none : none ?? one;
            if (m == null) return null;
            object[] args = m == none ? null : new object[] { Convert(arg, m.GetParameters()[0].ParameterType) };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static object Convert(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg)) return arg;
            if (type.IsEnum) return Enum.Parse(type, arg.ToString());
            return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A message that no component on the object defines is dropped silently in this stub,
        /// unlike Unity's SendMessage, which by default logs an error that the message has no
        /// receiver.
        /// </summary>
        internal static void SendMessage(GameObject go, string name, object value)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Invoke(b, name, value, value != null);
        }

        internal static IEnumerator Delay(MonoBehaviour b, string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Invoke(b, methodName, null, false);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            c.routines.Add(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner == null) return;
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            c.lastStepFrame = Time.frameCount;
            c.waitFixed = false;
            c.waitFor = null;
            c.waitUntil = 0;
            while (!c.done)
            {
                IEnumerator e = c.routines[c.routines.Count - 1];
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    more = false;
                    c.routines.Clear();
                    c.routines.Add(e);
                }
                if (c.done) return;
                if (!more)
                {
                    c.routines.RemoveAt(c.routines.Count - 1);
                    if (c.routines.Count == 0)
                    {
                        c.done = true;
                        coroutines.Remove(c);
                        return;
                    }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator)
                {
                    c.routines.Add((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds) c.waitUntil = Time.timeValue + ((WaitForSeconds)y).seconds;
                else if (y is WaitForFixedUpdate) c.waitFixed = true;
                else if (y is Coroutine) c.waitFor = (Coroutine)y;
                return;
            }
        }

        static void ResumeCoroutines(bool fixedStep)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.waitFixed != fixedStep) continue;
                if (!fixedStep && c.lastStepFrame == Time.frameCount) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                if (c.waitUntil > Time.timeValue + 1e-9) continue;
                Step(c);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (t > 0) delayedDestroys.Add(new KeyValuePair<double, Object>(Time.timeValue + t, obj));
            else if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
        }

        // Carries out the destructions asked for this frame, as Unity does at the end of it.
        public static void ProcessDestroys()
        {
            foreach (KeyValuePair<double, Object> d in delayedDestroys.Where(d => d.Key <= Time.timeValue + 1e-9).ToList())
            {
                delayedDestroys.Remove(d);
                pendingDestroys.Add(d.Value);
            }
            while (pendingDestroys.Count > 0)
            {
                Object obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.transform.parentValue = null;
                foreach (Transform t in All(go.transform).ToList())
                {
                    foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                return;
            }
            Component comp = obj as Component;
            // Destroying a Transform does nothing in this stub and logs nothing, unlike Unity,
            // which logs an error and tells the caller to destroy the GameObject instead.
            if (comp != null && !(comp is Transform))
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
        }

        static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (b.live)
                {
                    b.live = false;
                    b.OnEngineDisable();
                    Invoke(b, "OnDisable", null, false);
                }
                if (b.awoken) Invoke(b, "OnDestroy", null, false);
                StopCoroutines(b as MonoBehaviour, x => true);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // Application.LoadLevel: the load happens at the end of the frame (or of the host's command).
        internal static void RequestLoad(int index) { pendingLoad = index; }

        public static void ProcessLoad()
        {
            if (pendingLoad < 0) return;
            int index = pendingLoad;
            pendingLoad = -1;
            LoadScene(index);
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) DestroyNow(go);
            pendingDestroys.Clear();
            delayedDestroys.RemoveAll(d => d.Value.destroyed);
            LoadCount++;
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            Output("[scene] loaded \"" + scenes[index].Key + "\" (" + index + ")");
            List<GameObject> before = objects.ToList();
            loading = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.Except(before).ToList())
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                    Refresh(b);
        }

        static void StartPending()
        {
            foreach (Behaviour b in behaviours.ToList())
            {
                if (!b.live || b.started || b.destroyed) continue;
                b.started = true;
                if (b is MonoBehaviour) Invoke(b, "Start", null, false);
            }
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in behaviours.ToList())
                if (b.live && b.started && !b.destroyed && b is MonoBehaviour) Invoke(b, message, null, false);
        }

        // One frame of the player loop, dt seconds of real time.
        public static void Frame(float dt)
        {
            Time.realtime += dt;
            StartPending();
            float scaled = Math.Min(dt * Time.timeScale, Time.maximumDeltaTime * Math.Max(1f, Time.timeScale));
            fixedAccumulator += scaled;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                ResumeCoroutines(true);
                Time.inFixedStep = false;
                StartPending();
            }
            Time.frameDelta = scaled;
            Time.timeValue += scaled;
            StartPending();
            Broadcast("Update");
            ResumeCoroutines(false);
            Broadcast("LateUpdate");
            ProcessDestroys();
            Time.frameCount++;
            Input.EndFrame();
            ProcessLoad();
        }

        static readonly Dictionary<Object, Object> cloneMap = new Dictionary<Object, Object>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            cloneMap.Clear();
            GameObject copy = CopyHierarchy(src.transform, null).gameObject;
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in cloneMap.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Object result = original is GameObject ? copy : cloneMap[original];
            List<Behaviour> added = cloneMap.Values.OfType<Behaviour>().ToList();
            cloneMap.Clear();
            foreach (Behaviour b in added) Register(b);
            return result;
        }

        static Transform CopyHierarchy(Transform src, Transform parent)
        {
            GameObject go = new GameObject(src.gameObject.name, src is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.gameObject.tag;
            go.layer = src.gameObject.layer;
            go.activeSelfValue = src.gameObject.activeSelfValue;
            go.transform.CopyFromLocal(src);
            cloneMap[src.gameObject] = go;
            cloneMap[src] = go.transform;
            if (parent != null)
            {
                go.transform.parentValue = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in src.gameObject.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                cloneMap[c] = n;
            }
            foreach (Transform child in src.children) CopyHierarchy(child, go.transform);
            return go.transform;
        }

        static void CopyFields(object from, object to)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Copyable(f) || (!engineType && !Serialized(f))) continue;
                    if (f.Name == "<gameObject>k__BackingField" || f.Name == "awoken" || f.Name == "live" || f.Name == "started" || f.Name == "id") continue;
                    f.SetValue(to, CopyValue(f.GetValue(from)));
                }
            }
        }

        // What Unity's serialization would carry over to a copy.
        static bool Copyable(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsLiteral && Copyable(f.FieldType);
        }

        static bool Copyable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            return t.IsValueType || t.IsSerializable;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static object CopyValue(object v)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            Object uo = v as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return cloneMap.TryGetValue(uo, out mapped) ? mapped : v;
            }
            Array arr = v as Array;
            if (arr != null)
            {
                Array n = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) n.SetValue(CopyValue(arr.GetValue(i)), i);
                return n;
            }
            IList list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in list) n.Add(CopyValue(o));
                return n;
            }
            Type type = v.GetType();
            if (type.IsValueType && type.Namespace == "UnityEngine") return v;
            object copy = type.IsValueType ? v : Activator.CreateInstance(type, true);
            object boxed = copy;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (type.IsValueType || Copyable(f)) f.SetValue(boxed, CopyValue(f.GetValue(v)));
            return boxed;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static int loadedLevel { get; internal set; }
        /// <summary>
        /// Stored only: Frame never reads it, so the host sets the frame rate by how often it calls
        /// Frame. Unity throttles rendering to this value.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static void LoadLevel(string name)
        {
            int index = Engine.scenes.FindIndex(s => s.Key == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else Engine.RequestLoad(index);
        }

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.scenes.Count) Debug.LogError("Scene with build index " + index + " couldn't be loaded");
            else Engine.RequestLoad(index);
        }
    }

    public static class Time
    {
        internal static double timeValue, fixedTimeValue;
        internal static float frameDelta, realtime;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 1f / 3f;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float time { get { return (float)(inFixedStep ? fixedTimeValue : timeValue); } }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// This is the sum of the dt values the host passed to Frame, not the wall clock that Unity
        /// reports.
        /// </summary>
        public static float realtimeSinceStartup { get { return realtime; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Mouse0, Mouse1
    }

    public static class Input
    {
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void EndFrame() { keysDown.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values that the host can write, unlike Unity, where width and height are
        /// read-only and report the real window or display size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        static string file;

        internal static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }

        // The host names a file: the prefs are read from it now and written to it on each change.
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                if (p[0] == "int") values[p[1]] = int.Parse(p[2]);
                else if (p[0] == "float") values[p[1]] = float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture);
                else values[p[1]] = p[2];
            }
        }

        static void Save()
        {
            // With no file named, the prefs live only in memory and are lost on Reset or exit,
            // unlike Unity, which writes them to the platform's own store.
            if (file == null) return;
            File.WriteAllLines(file, values.Select(v => (v.Value is int ? "int" : v.Value is float ? "float" : "string") + "\t" + v.Key + "\t" +
                System.Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture)));
        }

        static void Set(string key, object value) { values[key] = value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
        public static void Save(bool unused = true) { Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Engine.Output("Warning: " + message); }
        public static void LogError(object message) { Engine.Output("Error: " + message); }

        public static void LogException(Exception e)
        {
            Engine.Output(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>
        /// These draw nothing in this stub. Unity draws the line or ray in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D current { get; private set; }

        /// <summary>
        /// Only the texture is recorded: the hotspot and cursor mode are ignored and no real cursor
        /// changes. Unity replaces the system cursor and has no current property.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Application.LoadLevel(sceneBuildIndex); }
    }
}
