// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, and the empty
// UnityEngine.UI and UnityEngine.EventSystems that the scripts only name in `using`). It renders
// nothing: what a player would see or hear is printed as a line on Engine.Output. It holds the
// members that src/ calls, and Engine, the few calls that the host needs to build and load a
// scene, run a frame and set the pointer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine.UI { }
namespace UnityEngine.EventSystems { }

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        // As in Unity the scene changes at the end of the frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.build.Count)
                Engine.pending = Engine.build[sceneBuildIndex];
            else
                Engine.Print("scene " + sceneBuildIndex + " is not in the build");
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: the scenes it can load, the frame loop, the pointer and
    /// where the printed lines go.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        public static TextWriter Output = Console.Out;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> build = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pending;
        static readonly List<(Object target, float due)> doomed = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static int frame;
        static bool building, held;

        public static float time => frame * FrameTime;

        public static void Print(string line)
        {
            if (!building)
                Output.WriteLine(line);
        }

        public static string At(Vector3 p)
        {
            // Adding 0 turns -0 into 0, so a position at the origin prints without a sign.
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1:0.00}", p.x + 0f, p.y + 0f);
        }

        /// <summary>Destroys every object, kept ones too, and drops all waiting work.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                Destroy(go);
            doomed.Clear();
            routines.Clear();
            invokes.Clear();
            pending = null;
            held = Input.down = Input.up = false;
        }

        /// <summary>Unloads the scene (all but the objects kept by DontDestroyOnLoad) and builds the named one.</summary>
        public static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action buildScene))
            {
                Print("scene " + name + " is not in the build");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept)
                    Destroy(go);
            building = true;
            buildScene();
            building = false;
            Print("scene " + name);
        }

        public static void SetPointer(Vector3 screen, bool pressed)
        {
            Input.mousePosition = screen;
            Input.down |= pressed && !held;
            Input.up |= !pressed && held;
            held = pressed;
        }

        public static void Frame()
        {
            frame++;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started)
                    b.Call("Update");
            Input.down = Input.up = false;

            foreach (var r in routines.ToArray())
                if (r.owner == null)
                    routines.Remove(r);
                else if (Due(r.due))
                {
                    routines.Remove(r);
                    Step(r.owner, r.routine);
                }
            foreach (var i in invokes.ToArray())
                if (i.owner == null)
                    invokes.Remove(i);
                else if (Due(i.due))
                {
                    invokes.Remove(i);
                    i.owner.Call(i.method);
                }
            foreach (GameObject go in objects.ToArray())
            {
                Animator animator = go.GetComponent<Animator>();
                if (animator != null && animator.enabled && go.activeInHierarchy)
                    go.transform.position += animator.velocity * FrameTime;
            }

            foreach (var d in doomed.ToArray())
                if (Due(d.due))
                {
                    doomed.Remove(d);
                    // Only GameObjects are destroyed here, so destroying a component does nothing,
                    // while Unity removes the component.
                    if (d.target is GameObject go && go != null)
                        Destroy(go);
                }
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Load(name);
            }
        }

        static bool Due(float due)
        {
            return time >= due - 0.0001f;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour b && b.enabled)
                            list.Add(b);
            return list;
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, routine.Current is WaitForSeconds w ? time + w.seconds : time + FrameTime));
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, time + delay));
        }

        internal static void Doom(Object target, float delay)
        {
            doomed.Add((target, time + delay));
        }

        static void Destroy(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray())
                Destroy(child.gameObject);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public bool Contains(Vector3 point)
        {
            return Math.Abs(point.x - center.x) <= size.x / 2 && Math.Abs(point.y - center.y) <= size.y / 2
                && Math.Abs(point.z - center.z) <= size.z / 2;
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Destroys the object at the end of the frame, or at the end of the frame after the delay.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Doom(obj, t);
        }

        /// <summary>
        /// Takes a GameObject only: a component makes the cast throw InvalidCastException here,
        /// while Unity keeps the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // A component as original throws here, while Unity clones its GameObject and returns
            // the copied component.
            GameObject copy = Clone((GameObject)(Object)original, null);
            copy.name = original.name + "(Clone)";
            // Awake runs only for the copy's own scripts, even on an inactive copy. Unity wakes
            // scripts across the whole copied hierarchy, and only on active objects.
            foreach (Component c in copy.components)
                if (c is MonoBehaviour b)
                    b.Call("Awake");
            return (T)(Object)copy;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name);
            copy.activeSelf = original.activeSelf;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            copy.transform.parent = parent;
            copy.transform.localPosition = parent == null ? original.transform.position : original.transform.localPosition;
            foreach (Component c in original.components)
                if (!(c is Transform))
                {
                    // MemberwiseClone shares reference fields such as lists between the original
                    // and the copy, while Unity copies serialized fields.
                    var clone = (Component)c.MemberwiseClone();
                    clone.gameObject = copy;
                    if (clone is MonoBehaviour b)
                        b.started = false;
                    copy.components.Add(clone);
                }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            activeSelf = true;
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != activeSelf)
                Engine.Print((value ? "shown " : "hidden ") + name);
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake runs even when the object is inactive, while Unity delays it until the object
            // becomes active.
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // Matches the whole name only, while Unity treats a name containing '/' as a hierarchy
            // path.
            return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>Positions add up along the parents; a parent's scale and rotation don't move its children.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>A direct child by name, shown or hidden.</summary>
        public Transform Find(string n)
        {
            return children.Find(c => c.gameObject.name == n);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Its bounds are the size that the scene gives, scaled by the object's scale, around its position.</summary>
    public class SpriteRenderer : Behaviour
    {
        public Vector3 size = Vector3.one;
        public Color color = new Color(1, 1, 1, 1);

        public Bounds bounds
        {
            get
            {
                // Rotation and the parents' scale are ignored, while Unity's bounds are the
                // world-space box of the transformed sprite.
                Vector3 s = transform.localScale;
                return new Bounds(transform.position, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            Engine.Print("sound " + Named(clip));
        }

        public void Stop()
        {
            Engine.Print("sound stopped " + Named(clip));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Engine.Print("sound " + Named(oneShot));
        }

        string Named(AudioClip c)
        {
            return c != null ? c.name : gameObject.name;
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Engine.Print("particles " + gameObject.name + " " + Engine.At(transform.position));
        }
    }

    /// <summary>Stands in for the walk clip: while enabled it moves its object at velocity, in units a second.</summary>
    public class Animator : Behaviour
    {
        public Vector3 velocity;
    }

    /// <summary>An orthographic camera on a screen 640 pixels high.</summary>
    public class Camera : Behaviour
    {
        const float pixelHeight = 640;
        public float aspect = 16f / 9;
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                // The first active object with a Camera, while Unity's main camera is the first
                // enabled one tagged MainCamera.
                GameObject go = Engine.objects.Find(o => o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return go?.GetComponent<Camera>();
            }
        }

        float PixelsPerUnit => pixelHeight / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelHeight * aspect / 2) / PixelsPerUnit, c.y + (p.y - pixelHeight / 2) / PixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + pixelHeight * aspect / 2, (p.y - c.y) * PixelsPerUnit + pixelHeight / 2, p.z - c.z);
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down, up;

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 ever reports, while Unity also tracks buttons 1 and 2.
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // A null message throws here, while Unity logs it as Null.
            Engine.Print(message.ToString());
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Engine.Print("open " + url);
        }
    }
}
