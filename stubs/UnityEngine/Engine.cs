// Stands in for the Unity engine: the player loop (frames, lifecycle messages, coroutines, Invoke, Destroy, scenes, placeholders) and the hooks stubs/Player drives it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances simulated time by this fixed step, however long the frame takes in
        /// real time, where Unity measures each frame's real duration; at 1/30 and timeScale 1, a
        /// WaitForSeconds(1) resumes 30 frames after it is yielded.
        /// </summary>
        public static float Step = 1f / 30f;
        public static event Func<bool> Busy;
        public static event Action Tick;
        public static event Action Quitting;
        public static bool QuitRequested { get; private set; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();
        static string pendingLevel;
        static string pendingGui;
        static int pendingGuiFrame;
        static int fillDepth;
        internal static int inFlight;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static int mouseUpButton = -1;
        internal static readonly List<string> guiSeen = new List<string>();
        static List<string> guiLastFrame = new List<string>();
        static readonly List<string> guiButtons = new List<string>();
        static List<string> guiButtonsLastFrame = new List<string>();
        static string pendingGuiText;

        class Invocation { public MonoBehaviour mb; public string name; public double at; public float rate; }

        // ---- hooks for the Player ----
        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            Application.dataPathValue = dataPath.Replace('\\', '/');
            Application.persistentDataPathValue = persistentDataPath.Replace('\\', '/');
            System.IO.Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Reload();
        }
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }
        public static void LoadScene(string name) { DoLoadLevel(name, false); }
        // A prefab that Resources.Load(path) gives: a placeholder asset that build wires as the prefab would.
        public static void RegisterPrefab(string path, Action<GameObject> build) { prefabs[path] = build; }
        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }
        public static GameObject Placeholder(string name) { return new GameObject(name, false, true); }
        public static void PressGui(string text) { pendingGui = text; pendingGuiFrame = Time.frame + 1; }
        public static IList<string> GuiTexts { get { return guiLastFrame.AsReadOnly(); } }
        public static bool GuiButtonDrawn(string text) { return guiButtonsLastFrame.Contains(text); }
        // Text typed into the first IMGUI text field that the next frame draws; false when the last
        // frame drew none.
        public static bool TypeGui(string text)
        {
            if (!guiLastFrame.Exists(t => t.StartsWith(GuiField))) return false;
            pendingGuiText = text;
            return true;
        }
        const string GuiField = "text field: ";
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void ClickMouse(int button, Vector3 screenPosition) { mouseUpButton = button; Input.mousePos = screenPosition; }
        public static bool IsIdle
        {
            get
            {
                if (Volatile.Read(ref inFlight) > 0 || pendingLevel != null) return false;
                if (Busy != null)
                    foreach (Func<bool> f in Busy.GetInvocationList())
                        if (f()) return false;
                return true;
            }
        }
        public static void RunSeconds(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Step));
            for (int i = 0; i < frames && !QuitRequested; i++) { RunFrame(); WaitIfBusy(); }
        }
        public static bool RunUntilIdle(float maxSeconds)
        {
            int frames = Math.Max(1, (int)Math.Round(maxSeconds / Step));
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                RunFrame();
                if (IsIdle) return true;
                WaitIfBusy();
            }
            return IsIdle;
        }
        static void WaitIfBusy()
        {
            DateTime until = DateTime.UtcNow.AddSeconds(Step);
            while (!IsIdle && DateTime.UtcNow < until) Thread.Sleep(1);
        }
        internal static void RequestQuit()
        {
            if (QuitRequested) return;
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.awoken) CallMessage(mb, "OnApplicationQuit", null);
            QuitRequested = true;
            Quitting?.Invoke();
        }

        // ---- the frame ----
        public static void RunFrame()
        {
            // Unlike Unity's loop, this frame never sends FixedUpdate and never steps physics.
            Time.BeginFrame(Step);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.enabledState && !mb.started && !mb.destroyed) { mb.started = true; CallMessage(mb, "Start", null); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.enabledState && mb.started && !mb.destroyed) CallMessage(mb, "Update", null);
            try { Tick?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.enabledState && mb.started && !mb.destroyed) CallMessage(mb, "LateUpdate", null);
            guiSeen.Clear();
            guiButtons.Clear();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.enabledState && !mb.destroyed) CallMessage(mb, "OnGUI", null);
            guiLastFrame = new List<string>(guiSeen);
            guiButtonsLastFrame = new List<string>(guiButtons);
            pendingGuiText = null;
            if (pendingGui != null && Time.frame >= pendingGuiFrame) pendingGui = null;
            RunCoroutines(true);
            foreach (KeyValuePair<Object, double> d in destroyQueue.ToArray())
                if (d.Value <= Time.timeD) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            coroutines.RemoveAll(c => c.done);
            if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; DoLoadLevel(level, true); }
            keysDown.Clear();
            mouseUpButton = -1;
        }

        internal static string TakeGuiText(string text)
        {
            if (pendingGuiText != null) { text = pendingGuiText; pendingGuiText = null; }
            guiSeen.Add(GuiField + text);
            return text;
        }
        internal static bool TakeGuiPress(string text)
        {
            guiSeen.Add(text);
            guiButtons.Add(text);
            if (pendingGui == null || pendingGui != text) return false;
            pendingGui = null;
            return true;
        }

        // ---- lifecycle ----
        internal static void Refresh(GameObject root)
        {
            List<Transform> list = new List<Transform>(root.trans.Descendants());
            foreach (Transform t in list)
            {
                if (t.go.destroyed) continue;
                foreach (Component c in t.go.components.ToArray())
                    if (c is MonoBehaviour mb) Refresh(mb);
            }
        }
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            bool active = mb.go.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake", null);
                if (mb.destroyed) return;
                active = mb.go.activeInHierarchy;
            }
            bool want = active && mb.enabledFlag && mb.awoken;
            if (want && !mb.enabledState) { mb.enabledState = true; CallMessage(mb, "OnEnable", null); }
            else if (!want && mb.enabledState) { mb.enabledState = false; CallMessage(mb, "OnDisable", null); }
            if (!active) StopCoroutines(mb, c => true);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.destroyed || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            if (type == typeof(Transform)) return go.trans;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                // Unity fills a prefab's fields from its saved data, but a placeholder has none,
                // so a game MonoBehaviour added to one gets its null fields filled by FillFields,
                // nesting at most four levels deep when filling adds further components.
                if (go.placeholder && type.Assembly != typeof(Engine).Assembly && fillDepth < 4)
                {
                    fillDepth++;
                    try { FillFields(c); } finally { fillDepth--; }
                }
                Refresh(mb);
            }
            return c;
        }

        // ---- placeholders ----
        internal static GameObject NewPlaceholderChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name, true, true);
            child.layer = parent.layer;
            child.trans.AttachQuietly(parent.trans);
            return child;
        }
        internal static Component AddPlaceholderComponent(GameObject go, Type type)
        {
            if (type == typeof(Collider)) type = typeof(BoxCollider);
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            return go.AddComponent(type);
        }
        /// <summary>
        /// Goes through the serialized fields of the class and its bases above MonoBehaviour that
        /// are still null: a string becomes empty, and an array or List becomes an empty one; a
        /// game component type that declares a static field or property of its own type stays null,
        /// another game type takes what Existing finds, and otherwise the field takes the child
        /// found by the field's name, or that child's component of the field type.
        /// </summary>
        static void FillFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    Type ft = f.FieldType;
                    if (f.GetValue(c) != null) continue;
                    if (ft == typeof(string)) { f.SetValue(c, ""); continue; }
                    if (ft.IsArray) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                    if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
                    if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                    // A prefab never holds a scene singleton: the game's own one is found at run time.
                    if (ft.Assembly != typeof(Engine).Assembly && typeof(MonoBehaviour).IsAssignableFrom(ft) && IsSingleton(ft)) continue;
                    // A game component that the object or its owners carry, or a scene's manager
                    // outside this placeholder, is the one referenced: a prefab points at its
                    // owner, and the game hands it the scene's; no phantom copy of it runs.
                    if (ft != typeof(GameObject) && ft.Assembly != typeof(Engine).Assembly)
                    {
                        Component found = Existing(c, ft);
                        if ((object)found != null) { f.SetValue(c, found); continue; }
                    }
                    Transform child = c.go.trans.Find(f.Name);
                    object value = ft == typeof(GameObject) ? child.go : (object)child.go.GetComponent(ft);
                    if (value != null) f.SetValue(c, value);
                }
        }
        // A placeholder prefab filled before the scene it enters held blank copies (children named
        // after the field) of game components that this scene carries: the copy takes the scene's, as
        // a prefab filled in this scene would, and the blank copy goes.
        static void Rebind(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.FieldType.Assembly == typeof(Engine).Assembly || !(f.GetValue(c) is Component blank)
                        || blank.go.name != f.Name || blank.go.trans.parentTrans != c.go.trans) continue;
                    Component found = Existing(c, f.FieldType);
                    if ((object)found == null || !found.go.activeInHierarchy) continue;
                    f.SetValue(c, found);
                    DestroyNow(blank.go);
                }
        }
        static bool IsSingleton(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (FieldInfo f in t.GetFields(statics)) if (f.FieldType == type) return true;
                foreach (PropertyInfo p in t.GetProperties(statics)) if (p.PropertyType == type) return true;
            }
            return false;
        }
        /// <summary>
        /// Looks first on this object and then on each of its ancestors for another live component
        /// of the type, before the scene-wide search.
        /// </summary>
        static Component Existing(Component c, Type type)
        {
            for (Transform t = c.go.trans; t != null; t = t.parent)
            {
                Component own = t.go.components.Find(x => x != c && !x.destroyed && type.IsInstanceOfType(x));
                if ((object)own != null) return own;
            }
            // a scene's managers sit on its root objects or just below them
            return behaviours.Find(b => !b.destroyed && type.IsInstanceOfType(b) && !b.go.trans.IsChildOf(c.go.trans)
                && (b.go.trans.parent == null || b.go.trans.parent.parent == null));
        }
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }
        internal static Type TypeByName(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t;
                try { t = a.GetType(name) ?? a.GetType("UnityEngine." + name); } catch { continue; }
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }
        internal static Object PrefabAsset(string path, Type type)
        {
            // A registered prefab is built afresh on each call, and only for Object or GameObject
            // requests; other types fall back to a placeholder.
            if (!prefabs.TryGetValue(path, out Action<GameObject> build) || type != typeof(Object) && type != typeof(GameObject)) return null;
            int slash = path.LastIndexOf('/');
            GameObject go = new GameObject(slash >= 0 ? path.Substring(slash + 1) : path, true, true);
            build(go);
            return go;
        }
        internal static Object PlaceholderAsset(string name, Type type)
        {
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) return new GameObject(name, true, true);
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name, true, true).GetComponent(type);
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        // ---- finding ----
        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (Transform t in root.trans.Descendants())
                    if (t.go.activeInHierarchy) yield return t.go;
        }
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in ActiveObjects())
            {
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }
        internal static GameObject FindByName(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in roots.ToArray())
                {
                    if (root.name != parts[0] || !root.activeInHierarchy) continue;
                    Transform t = parts.Length == 1 ? root.trans : root.trans.Find(parts[1]);
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
                return null;
            }
            foreach (GameObject go in ActiveObjects()) if (go.name == name) return go;
            return null;
        }

        // ---- messages ----
        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > 1 || n == 1 && !withArg) continue;
                    if (best == null || (n == 1) == withArg) best = m;
                }
            methodCache[key] = best;
            return best;
        }
        internal static void CallMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, arg != null);
            if (m != null) Call(mb, m, arg);
        }
        static object Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            object result = null;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    if (arg != null && !pt.IsInstanceOfType(arg))
                        try { arg = Convert.ChangeType(arg, pt); } catch { arg = null; }
                    args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            if (result is IEnumerator routine && m.Name != "StartCoroutine") return StartCoroutine(mb, routine, m.Name);
            return result;
        }
        internal static object CallByName(MonoBehaviour mb, string name, object arg, bool wantRoutine)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, arg != null);
            if (m == null) { Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist"); return null; }
            if (!wantRoutine) return Call(mb, m, arg);
            try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
        internal static bool SendMessage(GameObject go, string name, object arg, SendMessageOptions options)
        {
            bool received = false;
            if (go == null || !go.activeInHierarchy) return false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, arg != null);
                if (m == null) continue;
                received = true;
                Call(mb, m, arg);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
            return received;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = mb, routine = routine, methodName = name };
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            c.lastFrame = Time.frame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.done) { c.done = true; return; }
            c.waitFor = c.routine.Current;
            if (c.waitFor is IEnumerator nested) c.waitFor = StartCoroutine(c.owner, nested, null);
            if (c.waitFor is WaitForSeconds w) c.waitUntil = Time.timeD + w.seconds;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; continue; }
                bool ready;
                if (c.waitFor is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame || c.lastFrame == Time.frame) ready = false;
                else if (c.waitFor is WaitForSeconds) ready = Time.timeD >= c.waitUntil - 1e-6;
                else if (c.waitFor is WWW www) ready = www.isDone;
                else if (c.waitFor is Coroutine inner) ready = inner.done;
                else ready = true;
                if (ready) Advance(c);
            }
        }
        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)mb && match(c)) c.done = true;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            invokes.Add(new Invocation { mb = mb, name = name, at = Time.timeD + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return invokes.Exists(i => i.mb == (object)mb && (name == null || i.name == name));
        }
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.mb.destroyed) { invokes.Remove(i); continue; }
                if (i.at > Time.timeD + 1e-6 || !invokes.Contains(i)) continue;
                if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
                CallByName(i.mb, i.name, null, false);
            }
        }

        // ---- Destroy ----
        internal static void DestroyLater(Object obj, float delay)
        {
            if ((object)obj == null || obj.destroyed) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
        }
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform t) DestroyTree(t.go);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Retire(mb);
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            List<Transform> all = new List<Transform>(go.trans.Descendants());
            foreach (Transform t in all)
                foreach (Component c in t.go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabledState) { mb.enabledState = false; CallMessage(mb, "OnDisable", null); }
            foreach (Transform t in all)
                foreach (Component c in t.go.components.ToArray())
                    if (c is MonoBehaviour mb) Retire(mb);
            if (go.trans.parentTrans != null) go.trans.parentTrans.children.Remove(go.trans);
            roots.Remove(go);
            foreach (Transform t in all)
            {
                t.go.destroyed = true;
                foreach (Component c in t.go.components) c.destroyed = true;
            }
        }
        static void Retire(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (mb.enabledState) { mb.enabledState = false; CallMessage(mb, "OnDisable", null); }
            if (mb.awoken) CallMessage(mb, "OnDestroy", null);
            mb.destroyed = true;
            behaviours.Remove(mb);
            StopCoroutines(mb, c => true);
            CancelInvoke(mb, null);
        }

        // ---- scenes ----
        internal static void RequestLevel(string name) { pendingLevel = name; }
        internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }
        static void DoLoadLevel(string name, bool notify)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in roots.ToArray())
                if (!root.keepOnLoad) DestroyNow(root);
            destroyQueue.RemoveAll(d => d.Key.destroyed);
            Application.loadedLevelNameValue = name;
            Application.loadedLevelValue = sceneOrder.IndexOf(name);
            Time.levelLoadTime = Time.timeD;
            try { build(); } catch (Exception e) { Debug.LogException(e); }
            if (notify)
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) CallMessage(mb, "OnLevelWasLoaded", Application.loadedLevelValue);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneShallow();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (Object o in map.Values)
                if (o is MonoBehaviour mb && mb.go.placeholder && !mb.destroyed) Rebind(mb);
            copy.name = source.name + "(Clone)";
            copy.asset = false;
            roots.Add(copy);
            if (position.HasValue) copy.trans.position = position.Value;
            if (rotation.HasValue) copy.trans.rotation = rotation.Value;
            Refresh(copy);
            return original is GameObject ? copy : map[original];
        }
        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, true, src.placeholder);
            dst.activeSelfFlag = src.activeSelfFlag;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.trans.localPosition = src.trans.localPosition;
            dst.trans.localRotation = src.trans.localRotation;
            dst.trans.localScale = src.trans.localScale;
            if (parent != null) dst.trans.AttachQuietly(parent);
            map[src] = dst;
            map[src.trans] = dst.trans;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = dst;
                dst.components.Add(n);
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                if (n is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = n;
            }
            foreach (Transform child in src.trans.children.ToArray())
                if (!child.destroyed) CopyTree(child.go, dst.trans, map);
            return dst;
        }
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        /// <summary>
        /// Unity's Instantiate copies serialized data in depth, but here a game component's
        /// serialized fields are copied with arrays cloned one level deep and Lists rebuilt, with
        /// Object references inside the copied tree remapped to their copies; a [Serializable]
        /// non-generic class is copied by MemberwiseClone, so what it holds stays shared with the
        /// original; engine components here copy every field and share other reference values as
        /// they are.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool standIn = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!standIn && !IsSerialized(f)) continue;
                    object v = f.GetValue(from);
                    if (v == null) { f.SetValue(to, null); continue; }
                    Type vt = v.GetType();
                    if (v is Object o) v = map.TryGetValue(o, out Object m) ? m : o;
                    else if (v is Array arr)
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
                        v = copy;
                    }
                    else if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList list = (IList)Activator.CreateInstance(vt);
                        foreach (object e in (IList)v) list.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
                        v = list;
                    }
                    else if (!standIn && !vt.IsValueType && vt != typeof(string))
                    {
                        if (!vt.IsDefined(typeof(SerializableAttribute), false) || vt.IsGenericType) continue;
                        v = memberwiseClone.Invoke(v, null);
                    }
                    f.SetValue(to, v);
                }
        }
    }
}
