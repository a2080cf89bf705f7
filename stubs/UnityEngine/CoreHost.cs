// Stand-in for the Unity engine: the player loop and what the host does (Host), with Time, Input,
// Application, Resources, Physics, Debug and coroutines. The start (start/) and tests drive Host:
// build a scene, run frames, deliver touches, keys, collisions and triggers. Physics is not
// simulated; a raycast hits the object that the current touch is over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    /// <summary>
    /// The type is ignored, so adding a component never adds the required one, unlike Unity, which
    /// adds it automatically.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal float resumeAt;
        internal bool endOfFrame;
        internal int steppedFrame;
        internal bool done;
        internal void Stop() { done = true; owner.coroutines.Remove(this); }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, PS4 }

    public static class Application
    {
        /// <summary>
        /// Always Android whatever the machine, while Unity reports the platform it actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>The save folder: the PERSISTENT_DATA_PATH environment variable, else ~/.containertower.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".containertower");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Only stored: Step always advances exactly 1/60 s, whatever this is set to.
        /// </summary>
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Always true here, unlike Unity, where it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static event Action onBeforeRender;
        /// <summary>
        /// Only sets the flag the host reads through QuitRequested and nothing stops, unlike a
        /// Unity player, which exits.
        /// </summary>
        public static void Quit() { Host.quitRequested = true; Debug.Log("Application.Quit"); }
        internal static void RaiseBeforeRender() { onBeforeRender?.Invoke(); }
    }

    public static class Time
    {
        public const float frameTime = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Only stored: no FixedUpdate is ever called here.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Every frame lasts exactly 1/60 s of game time, so at timeScale 0.5 it is 1/120 s,
        /// instead of the measured frame time Unity uses; unscaledTime and realtimeSinceStartup
        /// also count frames, not real time.
        /// </summary>
        public static float deltaTime { get { return frameTime * timeScale; } }
        public static float time { get; internal set; }
        public static float unscaledTime { get { return frameCount * frameTime; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, Mouse0, Mouse1
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Same as GetKeyDown here: Step clears keys at the end of each frame, so a key counts as
        /// held only on the frame it is delivered, unlike Unity, where GetKey stays true while the
        /// key is down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || touches.Count > 0; } }
    }

    public struct LayerMask
    {
        /// <summary>
        /// A fixed table of names, not read from the project's layer settings as in Unity.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "MenuButton", "MenuArrow", "GroundFixed" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
    }

    public struct ContactPoint { public Vector3 point { get; set; } public Vector3 normal { get; set; } }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.GetComponent<Rigidbody>(); } }
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Hits the collider of the object under the current touch (itself or a child) whose
        /// layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            // The ray's direction only sets the normal and maxDistance is ignored; the point is
            // the collider's object position, not a surface point as in Unity.
            hit = default(RaycastHit);
            GameObject target = Host.touchTarget;
            if (target == null || !target.activeInHierarchy) return false;
            Collider c = target.GetComponentsInChildren<Collider>().FirstOrDefault(x => x.enabled && (layerMask & (1 << x.gameObject.layer)) != 0);
            if (c == null) return false;
            Vector3 p = c.transform.position;
            hit = new RaycastHit { collider = c, point = p, normal = -ray.direction, distance = (p - ray.origin).magnitude };
            return true;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, -1); }

        /// <summary>The enabled colliders of active objects whose position lies within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // Compares object positions, not collider shapes or bounds, with the radius, so a
            // large collider whose centre lies outside is missed, unlike Unity.
            return Host.FindObjects(typeof(Collider)).Cast<Collider>()
                .Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Host.errors.Add(message + ""); Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { LogError(e); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>
        {
            { ".xml", typeof(TextAsset) }, { ".txt", typeof(TextAsset) }, { ".wav", typeof(AudioClip) },
            { ".png", typeof(Sprite) }, { ".ttf", typeof(Font) }, { ".mat", typeof(Material) },
        };
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>Host call: a prefab or asset that the scene's project would hold under this path.</summary>
        public static void Register(string path, Object asset) { loaded[path] = asset; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        /// <summary>
        /// Reads files from a Resources folder beside the program, matching folder and file names
        /// without case and ignoring the extension, unlike Unity, which loads from the built
        /// project's assets; a file whose extension is not in the types table gives null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            path = path.TrimEnd('/');
            if (loaded.TryGetValue(path, out Object o)) return type.IsInstanceOfType(o) ? o : null;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string file = FindDir(dir) is string d ? Directory.GetFiles(d).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)) : null;
            return file == null ? null : FromFile(path, file, type);
        }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type type)
        {
            string dir = FindDir(Path.Combine(Root, path.TrimEnd('/')));
            if (dir == null) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => FromFile(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f), f, type)).Where(o => o != null).ToArray();
        }

        static string FindDir(string dir)
        {
            if (Directory.Exists(dir)) return dir;
            string parent = Path.GetDirectoryName(dir);
            if (parent == null || (parent = FindDir(parent)) == null) return null;
            return Directory.GetDirectories(parent).FirstOrDefault(d => string.Equals(Path.GetFileName(d), Path.GetFileName(dir), StringComparison.OrdinalIgnoreCase));
        }

        static Object FromFile(string path, string file, Type type)
        {
            if (loaded.TryGetValue(path, out Object o)) return type.IsInstanceOfType(o) ? o : null;
            if (!types.TryGetValue(Path.GetExtension(file).ToLowerInvariant(), out Type t)) return null;
            // When the asked type is not what the extension gives, an empty instance of the asked
            // type is made, e.g. Load<Mesh> on a .png returns a new Mesh, where Unity returns
            // null.
            if (!type.IsAssignableFrom(t)) t = type;
            if (t.IsAbstract || t == typeof(Object)) return null;
            o = (Object)Activator.CreateInstance(t);
            o.name = Path.GetFileNameWithoutExtension(file);
            if (o is TextAsset text) text.text = File.ReadAllText(file);
            return loaded[path] = o;
        }
    }

    /// <summary>
    /// The host's side of the engine: the player loop (Step), scene building, and the touches,
    /// keys and physics contacts that a device and a physics engine would report.
    /// </summary>
    public static class Host
    {
        internal class PendingInvoke { public MonoBehaviour owner; public string method; public float due; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static bool building;
        internal static bool quitRequested;
        internal static GameObject touchTarget;
        static Type[] executionOrder = new Type[0];

        /// <summary>Errors logged (Debug.LogError and exceptions caught in the loop), for the start and tests.</summary>
        public static readonly List<string> errors = new List<string>();
        public static bool QuitRequested { get { return quitRequested; } }

        /// <summary>Script Execution Order: these types (and their subclasses) run first, in this order.</summary>
        public static void SetExecutionOrder(params Type[] order) { executionOrder = order; orders.Clear(); }
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static int Order(Component c)
        {
            if (!orders.TryGetValue(c.GetType(), out int order))
            {
                int i = Array.FindIndex(executionOrder, t => t.IsInstanceOfType(c));
                orders[c.GetType()] = order = i < 0 ? executionOrder.Length : i;
            }
            return order;
        }

        /// <summary>Objects created between BeginScene and EndScene are loaded together, as a scene is:
        /// fields are set first, then Awake and OnEnable run in execution order.</summary>
        public static void BeginScene() { building = true; sceneStart = components.Count; }
        static int sceneStart;
        public static void EndScene()
        {
            building = false;
            AwakeAndEnable(components.Skip(sceneStart).ToList());
        }
        /// <summary>Marks a built hierarchy as a prefab asset: outside the scene, cloned by Instantiate.</summary>
        public static GameObject MakePrefab(GameObject root) { root.isAsset = true; return root; }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Register(Component c) { components.Add(c); }

        /// <summary>Resets the engine between runs in one process (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); toDestroy.Clear(); invokes.Clear(); errors.Clear();
            Input.touches.Clear(); Input.keysDown.Clear();
            touchTarget = null; quitRequested = false; building = false;
            Time.time = 0; Time.frameCount = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            typeof(Application).GetField("onBeforeRender", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToList()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
        internal static GameObject Find(string name) { return objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
        /// <summary>Host lookup for the start's commands: a live object by name or by path "A/B",
        /// active ones first.</summary>
        public static GameObject FindAny(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject go in objects.Where(g => !g.destroyed && !IsAssetTree(g) && g.name == parts[0]).OrderBy(g => g.activeInHierarchy ? 0 : 1))
            {
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) return t.gameObject;
            }
            return null;
        }
        static bool IsAssetTree(GameObject go) { for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject.isAsset) return true; return false; }

        // ---- lifecycle ----

        internal static void AwakeAndEnable(List<Component> list)
        {
            foreach (MonoBehaviour mb in list.OfType<MonoBehaviour>().OrderBy(Order).ToList())
            {
                if (mb.destroyed || mb.awoken || !mb.gameObject.activeInHierarchy) continue;
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
            }
        }
        internal static void Activate(GameObject go)
        {
            var list = new List<Component>();
            foreach (Transform t in go.GetComponentsInChildren<Transform>()) list.AddRange(t.gameObject.components);
            foreach (MonoBehaviour mb in list.OfType<MonoBehaviour>().Where(m => m.awoken && m.enabled)) Call(mb, "OnEnable");
            AwakeAndEnable(list);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
            {
                mb.StopAllCoroutines();
                if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
            }
        }

        /// <summary>Runs one frame of 1/60 s: Start, Update, coroutines, Invoke, onBeforeRender, end of
        /// frame, then destroys what was destroyed and clears this frame's input.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            // Each frame runs only Start, Update, coroutines and Invoke; FixedUpdate, LateUpdate
            // and OnGUI are never called, unlike Unity's player loop.
            var live = components.OfType<MonoBehaviour>().Where(m => !m.destroyed).OrderBy(Order).ToList();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in live)
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            foreach (Coroutine c in live.SelectMany(m => m.coroutines).ToList())
                if (!c.done && !c.endOfFrame && c.steppedFrame < Time.frameCount && Time.time >= c.resumeAt) Resume(c);
            foreach (PendingInvoke i in invokes.Where(i => Time.time >= i.due).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Invoke(i.owner, i.method, null, false);
            }
            Application.RaiseBeforeRender();
            foreach (Coroutine c in live.SelectMany(m => m.coroutines).Where(c => c.endOfFrame).ToList()) Resume(c);
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.touches.Clear();
            Input.keysDown.Clear();
            touchTarget = null;
        }
        public static void Wait(float seconds) { for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) Step(); }

        // ---- host events ----

        /// <summary>A finger touches the screen over this object (or the screen centre when null), for one frame.</summary>
        public static void Tap(GameObject target)
        {
            touchTarget = target;
            Input.touches.Add(new Touch { fingerId = 0, phase = TouchPhase.Began, position = new Vector2(Screen.width / 2f, Screen.height / 2f) });
        }
        public static void Key(KeyCode key) { Input.keysDown.Add(key); }
        public static void Collide(GameObject a, GameObject b)
        {
            Send(a, "OnCollisionEnter", MakeCollision(b, a));
            Send(b, "OnCollisionEnter", MakeCollision(a, b));
        }
        static Collision MakeCollision(GameObject other, GameObject self)
        {
            // Each side gets one contact at its own object's position, not where the bodies touch.
            return new Collision { collider = ColliderOf(other), contacts = new[] { new ContactPoint { point = self.transform.position } } };
        }
        public static void Trigger(GameObject a, GameObject b, bool enter)
        {
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            Send(a, message, ColliderOf(b));
            Send(b, message, ColliderOf(a));
        }
        static Collider ColliderOf(GameObject go) { return go.GetComponentsInChildren<Collider>(true).FirstOrDefault(); }

        // ---- messages by name ----

        static MethodInfo FindMethod(Type type, string name, object value, bool anyArg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (value == null ? anyArg || ps[0].IsOptional || !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                        return m;
                }
            }
            return null;
        }
        static object Run(MonoBehaviour mb, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].IsOptional ? ps[0].DefaultValue : null) };
            // A Start or message method that returns IEnumerator is only called here, so its body
            // never runs, while Unity starts such a method as a coroutine.
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static void Call(MonoBehaviour mb, string message)
        {
            if (!messages.TryGetValue((mb.GetType(), message), out MethodInfo m))
            {
                m = FindMethod(mb.GetType(), message, null, false);
                messages[(mb.GetType(), message)] = m = m != null && m.GetParameters().Length == 0 ? m : null;
            }
            if (m != null) Run(mb, m, null);
        }
        internal static object Invoke(MonoBehaviour mb, string method, object value, bool anyArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), method, value, anyArg);
            if (m == null) { Debug.LogError("Method " + method + " not found on " + mb.GetType().Name); return null; }
            return Run(mb, m, value);
        }
        internal static bool Send(GameObject go, string method, object value)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = FindMethod(mb.GetType(), method, value, false);
                if (m == null || mb.destroyed) continue;
                received = true;
                Run(mb, m, value);
            }
            return received;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine '" + (name ?? routine.ToString()) + "' couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = name };
            owner.coroutines.Add(c);
            Resume(c);
            return c;
        }
        static void Resume(Coroutine c)
        {
            if (c.done) return;
            c.steppedFrame = Time.frameCount;
            c.endOfFrame = false;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.Stop(); return; }
            object y = c.routine.Current;
            // Only WaitForSeconds and WaitForEndOfFrame are told apart; yielding a Coroutine or
            // any other value resumes on the next frame, unlike Unity, which waits for a yielded
            // coroutine to finish.
            c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
            c.endOfFrame = y is WaitForEndOfFrame;
        }

        // ---- instantiate and destroy ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList()) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            Transform t = copy.transform;
            if (parent != null) t.SetParent(parent, worldPositionStays);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            if (t.gameObject.activeInHierarchy && !building) AwakeAndEnable(map.Values.OfType<Component>().ToList());
            return original is GameObject ? (Object)copy : (Object)map[original];
        }
        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag, activeSelfFlag = source.activeSelfFlag };
            if (source.transform is RectTransform) { copy.components.Clear(); copy.AddComponentInternal(typeof(RectTransform), false); }
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                Component cc = copy.AddComponentInternal(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)cc).enabledInternal = b.enabled;
                map[c] = cc;
            }
            foreach (Transform child in st.children) CloneTree(child.gameObject, map).transform.SetParent(ct, false);
            return copy;
        }
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            bool stub = source.GetType().Assembly == typeof(Host).Assembly;
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
        }
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : v;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (v.GetType().IsSerializable && !v.GetType().IsValueType)
            {
                object copy = Activator.CreateInstance(v.GetType(), true);
                foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
                return copy;
            }
            return v;
        }

        internal static void DestroyLater(Object o) { if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o); }
        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                // A single component destroyed gets OnDisable but no OnDestroy here, unlike Unity,
                // which calls OnDestroy on it too.
                if (o is Component c) { if (o is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable"); c.gameObject.components.Remove(c); }
                o.destroyed = true;
                return;
            }
            if (go.activeInHierarchy) Deactivate(go);
            // Calls OnDestroy on every behaviour in the tree, even ones never awoken, while Unity
            // calls it only on objects that were once active.
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) Call(mb, "OnDestroy");
            Transform t = go.transform;
            if (t.parent != null) t.parent.children.Remove(t);
            MarkDestroyed(t);
        }
        static void MarkDestroyed(Transform t)
        {
            foreach (Transform child in t.children) MarkDestroyed(child);
            foreach (Component c in t.gameObject.components) { c.destroyed = true; components.Remove(c); }
            t.gameObject.destroyed = true;
            objects.Remove(t.gameObject);
            invokes.RemoveAll(i => i.owner.gameObject == (object)t.gameObject);
        }
    }
}
