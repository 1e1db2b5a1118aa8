// Stand-in for Unity's player loop (namespace UnityEngine): object lifetimes, Instantiate's cloning,
// the order of the messages in a frame, coroutines and invokes, and StandIn, the few calls through
// which the host program plays the editor's and the device's part (scenes, prefabs, input, frames).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine.</summary>
    public static class StandIn
    {
        /// <summary>
        /// Each frame moves time on by this fixed step times Time.timeScale. Unity instead measures
        /// the real time the frame took.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string path, Object prefab) { Resources.registered[path] = prefab; }

        /// <summary>Builds objects outside any scene: prefabs, which get no messages until cloned.</summary>
        public static T BuildPrefab<T>(Func<T> build)
        {
            bool was = Engine.buildingPrefab;
            Engine.buildingPrefab = true;
            try { return build(); }
            finally { Engine.buildingPrefab = was; }
        }

        public static RuntimePlatform Platform { get { return Application.platform; } set { Application.platform = value; } }
        public static string DataPath { get { return Application.persistentDataPath; } set { Application.persistentPath = value; PlayerPrefs.Unload(); } }
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        /// <summary>Loads a scene at once, as the player's first scene is loaded.</summary>
        public static void LoadScene(string name) { Engine.LoadScene(name); }

        public static void SetMouse(Vector3 screenPosition, bool pressed)
        {
            Input.mouse = screenPosition;
            Engine.nextHeld = pressed;
        }
        public static void PressKey(KeyCode key) { Engine.pendingKeys.Add(key); }
        public static void SetPointerOverUI(bool over) { EventSystems.EventSystem.pointerOverUI = over; }

        /// <summary>Sends a message to every script of every active object, as the player does on focus changes.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in Engine.SceneObjects().ToList())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                        if (mb.enabled) Engine.Send(mb, message, args);
        }

        public static void Step() { Engine.Frame(); }
        /// <summary>Runs the Start of scripts activated since the last frame, as the player does before it takes input.</summary>
        public static void RunStarts() { Engine.RunStarts(); }

        /// <summary>Every object of the loaded scenes, the kept ones included.</summary>
        public static IEnumerable<GameObject> Objects() { return Engine.SceneObjects(); }

        /// <summary>Clears the whole engine state, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.roots.ToList()) Engine.DestroyNow(go);
            Engine.roots.Clear();
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.destroys.Clear();
            Engine.pendingKeys.Clear();
            Engine.fixedAccumulator = 0;
            Physics2D.Reset();
            SceneManagement.SceneManager.activeScene = default(SceneManagement.Scene);
            Resources.registered.Clear();
            scenes.Clear();
            Time.time = Time.levelLoadTime = 0;
            Time.timeScale = 1;
            Input.mouse = Vector3.zero;
            Engine.nextHeld = false;
            Input.held = Input.down = Input.up = false;
            Input.touchList.Clear();
            EventSystems.EventSystem.pointerOverUI = false;
            PlayerPrefs.Unload();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Screen.width = 1920;
            Screen.height = 1080;
            Facebook.Unity.FB.IsInitialized = false;
            Facebook.Unity.AccessToken.CurrentAccessToken = null;
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool building, buildingPrefab;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal class PendingInvoke { public MonoBehaviour owner; public string method; public float at; public float repeat; }
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal class PendingDestroy { public Object target; public float at; }
        internal static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        internal static bool nextHeld;
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static float fixedAccumulator;

        internal static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new Stack<GameObject>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (go.destroyed) continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                foreach (GameObject g in Hierarchy(c.gameObject)) yield return g;
        }

        // ------------------------------------------------------------ messages
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            if (m == null && argc == 1) m = FindMethod(type, name, 0);
            methods[(type, name, argc)] = m;
            return m;
        }

        internal static object Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return null;
            object[] callArgs = m.GetParameters().Length == args.Length ? args : new object[0];
            try
            {
                object result = m.Invoke(mb, callArgs);
                if (result is IEnumerator e && name == "Start") StartCoroutine(mb, e);
                return result;
            }
            catch (TargetInvocationException ex)
            {
                Report(mb, name, ex.InnerException);
                return null;
            }
        }

        internal static void Report(MonoBehaviour mb, string name, Exception ex)
        {
            // Like the player, an exception in one script's message is logged and the frame goes on.
            Console.WriteLine(ex.GetType().Name + " in " + mb.GetType().Name + "." + name + " (" + mb.gameObject.name + "): " + ex.Message);
            if (Environment.GetEnvironmentVariable("STANDIN_TRACE") != null) Console.WriteLine(ex.StackTrace);
        }

        // ------------------------------------------------------------ activation
        internal static void Wake(Component c)
        {
            if (c is AudioSource s && s.playOnAwake && s.enabled && s.clip != null) s.Play();
            if (!(c is MonoBehaviour mb) || mb.destroyed) { if (c is Animator a) a.Reset(); return; }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (go.isPrefab || building) return;
            foreach (GameObject g in Hierarchy(go).ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Wake(c);
        }

        internal static void Deactivate(GameObject go)
        {
            if (go.isPrefab || building) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                coroutines.RemoveAll(c => c.owner == mb);
                if (mb.enabled && mb.awoken) Send(mb, "OnDisable");
            }
            // Children that were inactive already were not active in the hierarchy either.
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        /// <summary>Unity fills serialized fields of serializable classes, so they are never null.</summary>
        internal static void FillSerializedDefaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        // ------------------------------------------------------------ Instantiate
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            // The stand-in's own components keep all their state in fields; the game's follow Unity's rule.
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized &&
                        (t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneObject(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Transform ft) { var tt = (Transform)pair.Value; tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale; }
            }
            finally { building = wasBuilding; }
            Transform ct = copy.transform;
            if (parent != null) ct.SetParent(parent, false);
            if (position.HasValue) ct.position = position.Value;
            if (rotation.HasValue) ct.rotation = rotation.Value;
            if (copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CloneObject(child.gameObject, map);
                roots.Remove(cc);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
                cc.isPrefab = go.isPrefab;
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type vt = value.GetType();
            // Dictionaries are handed to the clone as the same instance. Unity does not serialize
            // dictionaries, so its clone keeps whatever its own constructor made.
            if (vt.IsValueType || value is string || value is IDictionary) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(vt.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (vt.IsSerializable && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(vt, true);
                for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            // Any other object reaches the clone as the same reference, even a non-serializable
            // class held in a public or [SerializeField] field. Unity copies only serializable
            // data and leaves such a field as the clone's constructor made it.
            return value;
        }

        // ------------------------------------------------------------ destroy
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (destroys.Any(d => d.target == (object)obj && d.at <= Time.time + t)) return;
            destroys.Add(new PendingDestroy { target = obj, at = Time.time + t });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.isPrefab) Deactivate(go);
                foreach (GameObject g in Hierarchy(go).ToList())
                {
                    foreach (Component c in g.components.ToList())
                    {
                        if (c is MonoBehaviour mb && mb.awoken && !go.isPrefab) Send(mb, "OnDestroy");
                        Forget(c);
                    }
                    g.destroyed = true;
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            coroutines.RemoveAll(x => x.owner == c);
            invokes.RemoveAll(x => x.owner == c);
        }

        // ------------------------------------------------------------ coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.finished) coroutines.Add(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waiting)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case AsyncOperation op: return op.isDone;
                // Any other yielded object lets the coroutine go on at the next frame's coroutine
                // pass, after Update. Unity resumes its other yield instructions, such as
                // WaitForEndOfFrame or WaitForFixedUpdate, at their own points in the frame.
                default: return true;
            }
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(co.owner, "coroutine", ex); co.finished = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.finished = true;
        }

        // ------------------------------------------------------------ scenes
        internal static void LoadScene(string name)
        {
            foreach (GameObject go in roots.ToList())
                if (!go.keptOnLoad) DestroyNow(go);
            destroys.RemoveAll(d => d.target.destroyed);
            Physics2D.Reset();
            SceneManagement.SceneManager.activeScene = new SceneManagement.Scene(name);
            Time.levelLoadTime = Time.time;
            building = true;
            var before = new HashSet<GameObject>(roots);
            try { StandIn.scenes[name](); }
            finally { building = false; }
            // Awake and OnEnable of the whole new scene come before any Start.
            foreach (GameObject go in roots.Where(r => !before.Contains(r)).ToList())
                if (go.activeInHierarchy) Activate(go);
        }

        // ------------------------------------------------------------ the frame
        internal static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = SceneObjects().Where(g => g.activeInHierarchy)
                    .SelectMany(g => g.components.OfType<MonoBehaviour>())
                    .Where(mb => !mb.started && mb.awoken && mb.enabled && !mb.destroyed).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        static void Each(string message, Func<GameObject, bool> only = null)
        {
            foreach (MonoBehaviour mb in SceneObjects().Where(g => g.activeInHierarchy && (only == null || only(g))).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message);
        }

        internal static void Frame()
        {
            Time.frameDelta = StandIn.FrameTime * Time.timeScale;
            // Input edges for this frame.
            Input.down = !Input.held && nextHeld;
            Input.up = Input.held && !nextHeld;
            Input.held = nextHeld;
            Input.keysDown.Clear();
            Input.keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();

            RunStarts();

            // Fixed steps of scaled time: physics, triggers, FixedUpdate.
            fixedAccumulator += Time.frameDelta;
            float frameStart = Time.time;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedStepDelta = Time.fixedDeltaTime;
                try
                {
                    Each("FixedUpdate");
                    Physics2D.Step();
                }
                finally { Time.fixedStepDelta = -1; }
            }
            Time.time = frameStart + Time.frameDelta;

            Physics2D.MouseEvents();
            Each("Update");

            // Invokes whose time has come.
            foreach (PendingInvoke inv in invokes.Where(i => i.at <= Time.time + 1e-5f).OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                Send(inv.owner, inv.method);
            }

            // Coroutines resume after Update.
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.finished || co.owner.destroyed) { coroutines.Remove(co); continue; }
                if (Ready(co)) { Advance(co); if (co.finished) coroutines.Remove(co); }
            }

            Animator.UpdateAll();
            Each("LateUpdate");
            // Before drawing, the scripts of each object with a renderer hear that it is about to be drawn.
            Each("OnWillRenderObject", g => g.components.Any(c => c is Renderer || c is ParticleSystem));
            GUI.labels.Clear();
            // OnGUI runs once per frame here. Unity calls it several times a frame, once per GUI
            // event such as layout, repaint and input.
            Each("OnGUI");

            // Destroys at the end of the frame.
            foreach (PendingDestroy d in destroys.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
        }
    }
}
