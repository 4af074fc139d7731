// Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement), which can't be had
// here. Only the members that the game's scripts call, plus Engine, through which the host builds
// scenes and runs frames. No rendering and no physics simulation: objects are points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: scene builders, the scene's objects and the frame.</summary>
    public static class Engine
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static int scene = -1;
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static AsyncOperation request;
        private static bool building;
        private static int frame;

        /// <summary>Destroys the current scene's objects and builds the scene of that build index.</summary>
        public static void Load(int index)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            request = null;
            scene = index;
            building = true;
            scenes[index]();
            building = false;
            foreach (GameObject go in objects.ToArray())
            {
                Wake(go);
            }
        }

        public static IEnumerable<Component> Active()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);
        }

        public static void Frame(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NewFrame();
            MonoBehaviour[] all = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in all.Where(b => !b.started))
            {
                if (Runs(b))
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            Send(all, "Update");
            Step(false);
            Send(all, "LateUpdate");
            Step(true);
            if (request != null && request.allowSceneActivation)
            {
                AsyncOperation op = request;
                Load(op.scene);
                op.isDone = true;
            }
        }

        public static void Focus(bool hasFocus)
        {
            foreach (MonoBehaviour b in Active().OfType<MonoBehaviour>().ToArray())
            {
                b.Send("OnApplicationFocus", hasFocus);
            }
        }

        private static bool Runs(MonoBehaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void Send(MonoBehaviour[] all, string message)
        {
            foreach (MonoBehaviour b in all)
            {
                if (b.started && Runs(b))
                {
                    b.Send(message);
                }
            }
        }

        /// <summary>Awake for the behaviours of an object that has just become active.</summary>
        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }
            // Only Awake is sent, never OnEnable or OnDisable, which Unity sends each time a
            // behaviour becomes active or inactive.
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    b.Send("Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Coroutine routine = new Coroutine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
            return routine;
        }

        /// <summary>Resumes the coroutines whose wait is over: at the frame's end those that wait for it.</summary>
        private static void Step(bool endOfFrame)
        {
            foreach (Coroutine r in routines.ToArray())
            {
                if (!routines.Contains(r) || (r.current is WaitForEndOfFrame) != endOfFrame || (r.frame == frame && !endOfFrame))
                {
                    continue;
                }
                if (r.current is WaitForSeconds && (r.left -= Time.deltaTime) > 0.0001f)
                {
                    continue;
                }
                // Any yielded value other than WaitForSeconds or WaitForEndOfFrame resumes on the
                // next frame. Yielding a Coroutine or AsyncOperation therefore waits one frame,
                // while Unity waits until it finishes.
                Advance(r);
            }
        }

        private static void Advance(Coroutine routine)
        {
            routine.frame = frame;
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.current = routine.body.Current;
            if (routine.current is WaitForSeconds wait)
            {
                routine.left = wait.seconds;
            }
        }
    }

    public class Object
    {
        public string name;
        /// <summary>
        /// No == overload here, so a destroyed object doesn't compare equal to null as it does in
        /// Unity.
        /// </summary>
        internal bool destroyed;

        /// <summary>The first active object, in creation order, holding a T.</summary>
        public static T FindObjectOfType<T>() where T : class
        {
            // Unity promises no order among matches.
            return Engine.Active().OfType<T>().FirstOrDefault();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { layer = original.layer };
            copy.activeSelf = original.activeSelf;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components)
            {
                // This is a shallow copy: fields, including lists, still point at what the
                // original's do. Unity's Instantiate copies serialized fields and points
                // references inside the cloned hierarchy at the clone.
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                }
                copy.components.Add(k);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>The object and its children leave the scene, and their coroutines stop.</summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects are destroyed, and at once. Unity waits until after the current
            // Update loop and also removes a component passed in.
            if (obj is GameObject go && !go.destroyed)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                go.destroyed = true;
                go.transform.SetParent(null);
                Engine.objects.Remove(go);
                Engine.routines.RemoveAll(r => r.owner.gameObject == go);
            }
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object in the scene. Every object here has a RectTransform, which is a Transform.</summary>
        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a plain Transform here, and a RectTransform only to UI objects.
            transform = new RectTransform { gameObject = this };
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return transform as T ?? components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartRoutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(r => r.body == routine);
        }

        /// <summary>Calls the message of that name, private ones too, when the script has it.</summary>
        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal object current;
        internal float left;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class AsyncOperation
    {
        internal int scene;
        public bool allowSceneActivation;
        public bool isDone { get; internal set; }
        /// <summary>
        /// This reads 0.9 from the start. Unity climbs from 0 and holds at 0.9 only once loading is
        /// done while activation waits.
        /// </summary>
        public float progress => isDone ? 1f : 0.9f;
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);

        public Vector3 position
        {
            // Offsets are simply added. The parent's rotation and scale, which Unity applies, are
            // ignored.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            rotation = rotation * Quaternion.AngleAxis(angle, axis);
        }

        /// <summary>For the host: the local position stays as it is.</summary>
        public void SetParent(Transform newParent)
        {
            // Unity's SetParent(parent) keeps the world position by default instead.
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        /// <summary>Moves at most maxDistanceDelta, landing exactly on target once it is within reach.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta || distance == 0f ? target : current + toTarget * (maxDistanceDelta / distance);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            return Vector3.MoveTowards(current, target, maxDistanceDelta);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>Degrees about z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, Vector3.right) * AngleAxis(z, new Vector3(0, 0, 1));
        }

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * MathF.PI / 360f;
            Vector3 a = axis * (MathF.Sin(half) / axis.magnitude);
            return new Quaternion(a.x, a.y, a.z, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }
    }

    /// <summary>Only passed to ReadPixels, which has no screen to read.</summary>
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary>An int from min to max, max excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);

        public static void InitState(int seed) => random = new System.Random(seed);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1f;
    }

    /// <summary>Kept in memory, and in the host's file when it names one, written on each change.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, double> values = new Dictionary<string, double>();
        private static string path;

        public static string file
        {
            set
            {
                path = value;
                values.Clear();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.LastIndexOf('\t');
                        values[line.Substring(0, tab)] = double.Parse(line.Substring(tab + 1), CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        public static int GetInt(string key) => (int)Get(key);
        public static float GetFloat(string key) => (float)Get(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        private static double Get(string key) => values.TryGetValue(key, out double value) ? value : 0;

        private static void Set(string key, double value)
        {
            values[key] = value;
            Save();
        }

        private static void Save()
        {
            if (path != null)
            {
                // Unity writes to disk only on quit or PlayerPrefs.Save.
                File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
            }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets the next frame's key, mouse button, mouse position and touches.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static bool mouseHeld;
        public static KeyCode? nextKey;
        private static bool held, wasHeld;
        private static KeyCode? key;

        internal static void NewFrame()
        {
            wasHeld = held;
            held = mouseHeld;
            key = nextKey;
            nextKey = null;
        }

        public static bool GetKeyDown(KeyCode k) => key == k;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// This is fixed; Unity reports the platform the game is running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-cache")).FullName;

        public static void OpenURL(string url) => Debug.Log("OpenURL (no browser here): " + url);
    }

    /// <summary>There is no Java VM off Android: as on any other player, using it throws.</summary>
    public class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className) => throw new InvalidOperationException("No Java VM off Android: " + className);

        public T CallStatic<T>(string methodName, params object[] args) => throw new InvalidOperationException("No Java VM off Android");

        public void Dispose()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class QualitySettings
    {
        private static int level = 2;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Math.Clamp(index, 0, 2);
        public static int GetQualityLevel() => level;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 360 by 640 screen, where Unity reports the real one.
        /// </summary>
        public static int width => 360;
        public static int height => 640;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Texture
    {
        private readonly int width, height;
        private readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>No renderer here: the screen reads blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels);

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    /// <summary>No sound here.</summary>
    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }
    }

    /// <summary>Records its triggers; a trigger whose clip has an animation event sends that message.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, string> events = new Dictionary<string, string>();
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            // The message is sent at once, inside SetTrigger. Unity sends an animation event when
            // the playing clip reaches the event's time.
            if (events.TryGetValue(name, out string message))
            {
                foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    b.Send(message);
                }
            }
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public static class Physics
    {
        /// <summary>True when an active object on a layer in the mask lies within radius of the segment.</summary>
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
        {
            Vector3 d = end - start;
            float length2 = d.x * d.x + d.y * d.y + d.z * d.z;
            // Objects count as points at their position and need no collider, unlike Unity, which
            // tests colliders.
            foreach (GameObject go in Engine.objects)
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
                {
                    continue;
                }
                Vector3 p = go.transform.position - start;
                float t = length2 == 0f ? 0f : Math.Clamp((p.x * d.x + p.y * d.y + p.z * d.z) / length2, 0f, 1f);
                if ((p - d * t).magnitude <= radius)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A load asked for during a frame happens at its end.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.request = new AsyncOperation { scene = sceneBuildIndex, allowSceneActivation = true };
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Engine.request = new AsyncOperation { scene = sceneBuildIndex };
        }
    }
}
