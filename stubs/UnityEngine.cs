// Stand-in for the Unity engine (UnityEngine and its UI, Video, SceneManagement and Networking
// namespaces): only the members that src/ calls, plus the small engine loop that the host drives
// (Engine). The renderer is not rebuilt: the screen is a blank frame; EncodeToPNG writes a real PNG.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The engine loop: the objects of the loaded scene, the build scenes, frames and coroutines.</summary>
    public static class Engine
    {
        public static readonly List<Action> buildScenes = new List<Action>();
        public static List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        static int frame;
        static double time;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due, int frame)> waiting = new();
        static List<(MonoBehaviour owner, IEnumerator routine)> endOfFrame = new();

        /// <summary>Calls a message (a method without parameters) by name; logs what it throws.</summary>
        internal static void Send(Component component, string message)
        {
            var method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try { method?.Invoke(component, null); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        public static void Log(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);

        internal static void Awake(GameObject gameObject)
        {
            foreach (var component in gameObject.components.ToList().Where(c => !c.awoken))
            {
                component.awoken = true;
                Send(component, "Awake");
            }
        }

        internal static void Load(int index)
        {
            foreach (var gameObject in objects.ToList()) Destroy(gameObject);
            loading = true;
            try { buildScenes[index](); }
            finally { loading = false; }
            foreach (var gameObject in objects.ToList().Where(o => o.activeSelf)) Awake(gameObject);
        }

        internal static void Destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (var component in gameObject.components)
            {
                component.destroyed = true;
                if (component.awoken) Send(component, "OnDestroy");
            }
        }

        /// <summary>Runs the coroutine to its next yield and files it under what it waits for.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                // Coroutines stop only when their owner is destroyed; Unity also stops them when
                // the owner's GameObject is deactivated.
                if (!owner || !routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Log(e);
                return;
            }
            if (routine.Current is WaitForEndOfFrame) endOfFrame.Add((owner, routine));
            else waiting.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }

        /// <summary>One frame: Start where due, Update, the coroutines due, then the end of the frame.</summary>
        public static void Frame()
        {
            frame++;
            time = frame * (double)Time.deltaTime;
            var behaviours = objects.ToList().SelectMany(o => o.components).OfType<Behaviour>().ToList();
            bool Runs(Behaviour b) => b.enabled && b.gameObject.activeSelf && !b.destroyed;
            foreach (var behaviour in behaviours.Where(b => !b.hasStarted && Runs(b)))
            {
                behaviour.hasStarted = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(Runs)) Send(behaviour, "Update");
            var due = waiting.Where(w => w.frame < frame && w.due <= time).ToList();
            waiting.RemoveAll(due.Contains);
            foreach (var (owner, routine, _, _) in due) Step(owner, routine);
            var ending = endOfFrame;
            endOfFrame = new();
            foreach (var (owner, routine) in ending) Step(owner, routine);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object exists) => exists != null && !exists.destroyed;

        public static T FindObjectOfType<T>() => Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// Destruction happens at once here, with OnDestroy called during the call; Unity delays it
        /// until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) Engine.Destroy(gameObject);
            else obj.destroyed = true;
        }

        public override string ToString() => (this is Component c ? c.gameObject.name : name) + " (" + GetType().FullName + ")";
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf && !Engine.loading) Engine.Awake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && !Engine.loading) Engine.Awake(this);
        }

        /// <summary>
        /// Any tag string is accepted here; Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool hasStarted;
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Vector3 angles;
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition { get => position; set => position = value; }

        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        static float Wrap(float degrees) => (degrees % 360 + 360) % 360;

        /// <summary>Z, then X, then Y, as Unity applies them; the Z turn leaves forward as it is.</summary>
        public Vector3 forward
        {
            get
            {
                double x = angles.x * Math.PI / 180, y = angles.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(y) * Math.Cos(x)), (float)-Math.Sin(x), (float)(Math.Cos(y) * Math.Cos(x)));
            }
        }

        /// <summary>
        /// relativeTo is ignored, so Space.Self moves along world axes too; Unity turns the
        /// translation by the object's rotation for Space.Self.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) => position += translation;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => FormattableString.Invariant($"({x:0.####}, {y:0.####}, {z:0.####})");
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color green => new Color(0, 1, 0);
        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
    }

    public struct Rect
    {
        /// <summary>
        /// The values are dropped here, unlike Unity's Rect, which keeps them.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 s here, unlike Unity, where it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public static class Application
    {
        public static event Action quitting;
        public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Program", "cache")).FullName;
        /// <summary>
        /// Only raises quitting and returns; in a Unity player Quit also ends the application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera's enabled flag is not checked here; Unity's Camera.main takes only an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public static class RenderSettings
    {
        public static Color ambientLight, ambientEquatorColor;
    }

    public static class Screen
    {
        /// <summary>
        /// Plain assignable fields here; in Unity these are read-only properties that give the real
        /// screen size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>The screen is blank, so the pixels read stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Unloads the scene and loads the build scene of that index.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // The scene is replaced during this call; Unity's LoadScene finishes the load in the
            // next frame.
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.buildScenes.Count)
                Console.WriteLine("Scene with build index " + sceneBuildIndex + " couldn't be loaded: it is not in the build settings");
            else Engine.Load(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }
    public class InputField : MonoBehaviour { public string text = ""; }
    public class Image : MonoBehaviour { public Color color = Color.white; }
    public class Button : MonoBehaviour { }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler started;
        /// <summary>
        /// started fires during Play here; Unity raises it later, once playback has begun.
        /// </summary>
        public void Play() => started?.Invoke(this);
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Only the namespace is used (by a using in shareButton.cs).</summary>
    internal static class Namespace { }
}
