// Stand-in for the Unity engine (namespace UnityEngine): the object model, time, input, camera,
// resources, PlayerPrefs and the application facts that the game's scripts use; the player loop,
// math, 2D physics and the animator are in the files beside it. A plain replacement written from those scripts'
// calls; nothing is drawn and nothing sounds. The host drives it through StandIn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class MissingReferenceException : Exception { }

    public class Object
    {
        internal bool destroyed;
        static int created;
        internal readonly int id = ++created;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child's call marks its whole root hierarchy as kept; Unity acts only on root
            // objects and warns when given another.
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, position, rotation); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keptOnLoad;
        internal bool isPrefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isPrefab = Engine.buildingPrefab;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (!isPrefab) Engine.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Engine.FillSerializedDefaults(c);
            components.Add(c);
            if (activeInHierarchy && !isPrefab && !Engine.building) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) Engine.Send(mb, methodName);
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && !gameObject.isPrefab && !Engine.building && this is MonoBehaviour mb && mb.awoken)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
                if (value && this is Animator anim && gameObject != null && gameObject.activeInHierarchy) anim.Reset();
            }
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal bool finished;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
        }
        public void StopCoroutine(IEnumerator routine) { Engine.coroutines.ForEach(c => c.finished |= c.owner == this && c.stack.Contains(routine)); }
        public void StopAllCoroutines() { Engine.coroutines.ForEach(c => c.finished |= c.owner == this); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, at = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate }); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;
        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
    }

    /// <summary>Position follows the parents; rotation stays local; lossyScale multiplies the parents' scales.</summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parent rotation and scale are not applied, unlike Unity: under a parent at (1, 0, 0)
            // with scale 2, a localPosition of (1, 0, 0) is (2, 0, 0) here but (3, 0, 0) in Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        /// <summary>
        /// Unity's rotation combines every parent's rotation with this one; here a child under a
        /// turned parent reports only its own.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform p = parentTransform; p != null; p = p.parentTransform) s = Vector3.Scale(s, p.localScale);
                return s;
            }
        }

        public Transform parent { get { return parentTransform; } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            bool was = gameObject.activeInHierarchy;
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.gameObject.isPrefab) MarkPrefab(gameObject);
            }
            else if (!gameObject.isPrefab) Engine.roots.Add(gameObject);
            // Only the world position is kept; Unity's worldPositionStays also keeps the world
            // rotation and scale by adjusting the local ones.
            if (worldPositionStays) position = world;
            bool now = gameObject.activeInHierarchy;
            if (!gameObject.isPrefab && !Engine.building)
            {
                if (!was && now) Engine.Activate(gameObject);
                else if (was && !now) Engine.Deactivate(gameObject);
            }
        }
        static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            foreach (Transform c in go.transform.children) MarkPrefab(c.gameObject);
        }
        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentTransform == null ? Engine.roots.IndexOf(gameObject) : parentTransform.children.IndexOf(this); }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        /// <summary>
        /// Moves along the world axes; Unity's Translate with three floats moves in the object's
        /// own space, so a turned object goes another way there.
        /// </summary>
        public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Errors go to standard output exactly like Log, while Unity marks them as error entries.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static class Time
    {
        internal static float fixedStepDelta = -1;
        internal static float frameDelta;
        public static float time { get; internal set; }
        public static float unscaledDeltaTime { get { return StandIn.FrameTime; } }
        public static float deltaTime { get { return fixedStepDelta >= 0 ? fixedStepDelta : frameDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        internal static string persistentPath;
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                    persistentPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "SaveData");
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
        }
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static string lastOpenedURL { get; private set; }
        public static bool quitRequested { get; private set; }
        public static void OpenURL(string url)
        {
            // Nothing is opened: the address is only stored and printed, where Unity hands it to
            // the system browser.
            lastOpenedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }
        public static void Quit()
        {
            // The process is not ended, only quitRequested set and prefs saved, whereas Unity's
            // player shuts down.
            quitRequested = true;
            PlayerPrefs.Save();
            Console.WriteLine("Application.Quit");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at 1920 by 1080 and changes only through the internal setter, where Unity reports
        /// the real window or display size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in one JSON file under persistentDataPath, read on first use and written
        /// only by Save, which Quit calls; Unity keeps them in a per-platform store.
        /// </summary>
        static Dictionary<string, JsonElement> values;
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    string file = FilePath;
                    values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        internal static void Unload() { values = null; }
        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out JsonElement v) ? v.GetInt32() : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static Object Load(string path) { return registered.TryGetValue(path, out Object o) ? o : null; }
        public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return systemTypeInstance.IsInstanceOfType(o) ? o : null; }
    }

    public enum KeyCode { Escape = 27 }
    public enum TouchPhase { Began, Moved, Ended }
    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> touchList = new List<Touch>();
        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 is modelled: any other button reads as never pressed, where Unity also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Touch[] touches { get { return touchList.ToArray(); } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Orthographic only, and the camera's rotation is ignored: with the default 1920 by
            // 1080 screen and orthographicSize 5, one pixel is 5 / 540 world units, so screen
            // (1500, 540) maps to 5 units right of the camera. Unity also handles perspective
            // cameras.
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }

    // ---------------------------------------------------------------- rendering state (nothing is drawn)
    public class Texture : Object { public int width, height; }
    /// <summary>A blank texture of a size; PNG bytes carry that size (pixels are not kept).</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(new byte[width * 4], 0, width * 4); }
            var packed = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Chunk(MemoryStream png, string type, byte[] data)
        {
            var be = new byte[4];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(be, data.Length);
            png.Write(be, 0, 4);
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(body, 0, body.Length);
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(be, Crc(body));
            png.Write(be, 0, 4);
        }
        static uint Crc(byte[] bytes)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
        /// <summary>Takes the size of the PNG image in the data.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is accepted and only its size is read from the header; Unity also
            // decodes JPG and loads the pixels.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    /// <summary>Downloads a URL; the texture is made from the image it holds.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly System.Threading.Tasks.Task<byte[]> download;
        public WWW(string url) { download = new System.Net.Http.HttpClient().GetByteArrayAsync(url); }
        public override bool keepWaiting { get { return !download.IsCompleted; } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (download.IsCompletedSuccessfully) t.LoadImage(download.Result);
                return t;
            }
        }
    }
    public class Sprite : Object
    {
        /// <summary>
        /// Every argument is ignored and the sprite keeps no texture, rect or pivot, unlike
        /// Unity's.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }
    public class Material : Object
    {
    }
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }
    public class MeshRenderer : Renderer { }
    public enum TextAnchor { UpperRight, MiddleCenter }
    public class Font : Object { public Material material; }
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public Font font;
        public string text = "";
        public Color color = Color.white;
        public TextAnchor anchor;
        public int fontSize;
    }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
    public static class GUI
    {
        /// <summary>What OnGUI drew this frame.</summary>
        public static readonly List<string> labels = new List<string>();
        /// <summary>
        /// Only the text is recorded, with no position or style, whereas Unity draws it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }

    // ---------------------------------------------------------------- particles
    public struct ParticleCollisionEvent { }
    public class ParticleSystem : Component
    {
        /// <summary>Nothing is drawn, so there is no particle state to step.</summary>
        public void Simulate(float t, bool withChildren, bool restart) { }
    }
    public static class ParticlePhysicsExtensions
    {
        /// <summary>
        /// No collisions are ever reported: the list is emptied and 0 returned, where Unity fills
        /// it with the particle system's collisions with that object.
        /// </summary>
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            return 0;
        }
    }

    // ---------------------------------------------------------------- audio state (nothing sounds)
    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, time;
        /// <summary>Plays the clip when the object becomes active.</summary>
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        public bool isPlaying { get { return playing; } }
        /// <summary>
        /// isPlaying stays true until Stop, even after a clip would have ended; in Unity it turns
        /// false once playback finishes.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }
}
