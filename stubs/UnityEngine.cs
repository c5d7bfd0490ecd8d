// Stand-in for the Unity engine: not Unity's code, only the members that the game's scripts call,
// and in Engine a small loop for a host to drive. It draws nothing: GUI calls are written down in
// Engine.drawn for the host to read, and math is handed on to System.Numerics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Numerics = System.Numerics;

namespace UnityEngine
{
    // The loop: scenes in build order, the objects of the loaded scene and what the host feeds in
    public static class Engine
    {
        public static List<(string name, Action build)> scenes = new();
        public static List<GameObject> objects = new();
        public static List<string> drawn = new();
        // keys held; pressed: went down since the last frame; down: went down in the last frame
        public static HashSet<string> keys = new(), pressed = new();
        internal static HashSet<string> down = new();
        public static string typed, clicked, pending;
        public static bool quit;
        public static int level;
        public static float time;
        internal static List<GameObject> kept = new();
        internal static Dictionary<GameObject, float> doomed = new();
        internal static List<Routine> routines = new();

        public static void Reset()
        {
            objects.Clear(); kept.Clear(); doomed.Clear(); routines.Clear(); keys.Clear(); pressed.Clear();
            quit = false;
        }

        // One frame: Awake and Start of new scripts, Update, coroutines that are due, one OnGUI
        // pass, delayed Destroys, then a scene load that was asked for
        public static void Frame()
        {
            time += Time.deltaTime;
            (down, pressed) = (pressed, new());
            List<MonoBehaviour> scripts = objects.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            // Awake runs here, in the first frame after a script is added, unlike Unity, which
            // calls Awake while AddComponent or Instantiate is making an active object's script.
            foreach (MonoBehaviour b in scripts.Where(b => !b.awake)) { b.awake = true; b.Call("Awake", null); }
            foreach (MonoBehaviour b in scripts.Where(b => !b.started)) { b.started = true; b.Call("Start", null); }
            foreach (MonoBehaviour b in scripts) b.Call("Update", null);
            foreach (Routine r in routines.ToList())
                if (r.resume <= time && objects.Contains(r.owner.gameObject)) Step(r);
            drawn.Clear();
            foreach (MonoBehaviour b in scripts) b.Call("OnGUI", null);
            typed = clicked = null;
            foreach (GameObject o in doomed.Where(d => d.Value <= time).Select(d => d.Key).ToList())
            {
                Remove(o);
                doomed.Remove(o);
            }
            if (pending == null) return;
            level = scenes.FindIndex(s => s.name == pending);
            pending = null;
            drawn.Clear();
            objects.Where(o => !kept.Contains(o)).ToList().ForEach(Remove);
            routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
            scenes[level].build();
        }

        // Takes the object out of play; its scripts that woke get OnDestroy
        internal static void Remove(GameObject o)
        {
            objects.Remove(o);
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => b.awake)) b.Call("OnDestroy", null);
        }

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            r.resume = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public float resume;
    }

    public class Object
    {
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            // The copy is active even when the original is not, unlike Unity, where a clone keeps
            // the original's active state.
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (Component c in original.gameObject.components.Where(c => c is not Transform))
            {
                Component component = (Component)c.MemberwiseClone();
                component.gameObject = copy;
                copy.components.Add(component);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy.GetComponent<T>();
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only a GameObject may be passed, because a component makes the cast throw, unlike
            // Unity, where Destroy removes just that component.
            Engine.doomed.TryAdd((GameObject)obj, Engine.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A component passed here makes the cast throw, unlike Unity, which keeps that
            // component's GameObject.
            Engine.kept.Add((GameObject)target);
        }
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public bool active = true;
        public List<Component> components = new();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws for an undefined
        /// tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.active && o.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Animation animation => gameObject.GetComponent<Animation>();
        public Renderer renderer => gameObject.GetComponent<Renderer>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        // Calls the method on each script of the object; a message that none takes is an error
        public void SendMessage(string methodName, object value = null)
        {
            bool taken = false;
            foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList())
                taken |= b.Call(methodName, new[] { value });
            // This throws, unlike Unity, whose SendMessage only logs an error when no script takes
            // the message.
            if (!taken) throw new MissingMethodException("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(new Routine { owner = this, body = routine });
        }

        // Runs a message method if the script has it; one that returns IEnumerator runs as a coroutine
        internal bool Call(string method, object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            if (m.Invoke(this, m.GetParameters().Length == 0 ? null : args) is IEnumerator routine) StartCoroutine(routine);
            return true;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => Rotate(Numerics.Vector3.UnitZ);

        // Degrees, turned about z, then x, then y
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = forward, right = Rotate(Numerics.Vector3.UnitX), up = Rotate(Numerics.Vector3.UnitY);
                // Asin and Atan2 can give negative angles, down to -180, unlike Unity, whose
                // eulerAngles run from 0 to 360.
                return new Vector3(MathF.Asin(Math.Clamp(-f.y, -1, 1)), MathF.Atan2(f.x, f.z), MathF.Atan2(right.y, up.y)) * (180 / MathF.PI);
            }
            set
            {
                value = value * (MathF.PI / 180);
                rotation = Numerics.Quaternion.CreateFromYawPitchRoll(value.y, value.x, value.z);
            }
        }

        private Vector3 Rotate(Numerics.Vector3 axis) => Numerics.Vector3.Transform(axis, rotation.value);
    }

    public class Rigidbody : Component { }
    public class Collider : Component { }
    public class Renderer : Component { public Material material = new(); }
    public class Material { public Texture mainTexture; }
    public class Texture : Object { }
    public class GUISkin : Object { }
    public class GUILayoutOption { }

    public class Animation : Component
    {
        private string playing;
        public void Play(string animation) => playing = animation;
        public bool IsPlaying(string name) => playing == name;
    }

    // What the host's character controller hands to OnControllerColliderHit when it touches an object
    public class ControllerColliderHit
    {
        public Transform transform;
        public Collider collider;

        public ControllerColliderHit(GameObject touched)
        {
            transform = touched.transform;
            collider = new Collider { gameObject = touched };
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public struct Rect
    {
        /// <summary>
        /// The arguments are dropped, unlike Unity, whose Rect keeps its position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static implicit operator Numerics.Vector3(Vector3 v) => new(v.x, v.y, v.z);
        public static implicit operator Vector3(Numerics.Vector3 v) => new(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => Numerics.Vector3.Add(a, b);
        public static Vector3 operator -(Vector3 a, Vector3 b) => Numerics.Vector3.Subtract(a, b);
        public static Vector3 operator *(Vector3 a, float d) => Numerics.Vector3.Multiply(a, d);
        public static float Distance(Vector3 a, Vector3 b) => Numerics.Vector3.Distance(a, b);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        internal Numerics.Quaternion value;
        public static implicit operator Quaternion(Numerics.Quaternion q) => new() { value = q };
        public static Quaternion identity => Numerics.Quaternion.Identity;
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => Numerics.Quaternion.Slerp(a.value, b.value, Math.Clamp(t, 0, 1));

        // The rotation that turns the z axis to forward, with no roll
        public static Quaternion LookRotation(Vector3 forward)
        {
            float pitch = MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z));
            return Numerics.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(forward.x, forward.z), pitch, 0);
        }
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static void Label(Rect position, string text) => GUILayout.Label(text);
        public static bool Button(Rect position, string text) => GUILayout.Button(text);
        public static void Box(Rect position, string text) { }

        // Returns what the host typed, if it did, cut to maxLength
        public static string TextField(Rect position, string text, int maxLength)
        {
            text = Engine.typed ?? text ?? "";
            text = text.Substring(0, Math.Min(text.Length, maxLength));
            Engine.drawn.Add("field " + text);
            return text;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => Engine.drawn.Add("label " + text);
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) => new();
        public static GUILayoutOption Height(float height) => new();

        // True in the pass after the host clicked this caption
        public static bool Button(string text)
        {
            Engine.drawn.Add("button " + text);
            return text == Engine.clicked;
        }
    }

    public static class Input
    {
        public static bool GetKey(string name) => Engine.keys.Contains(name);
        public static bool GetKeyDown(string name) => Engine.down.Contains(name);
    }

    public static class Application
    {
        public static int loadedLevel => Engine.level;
        public static void LoadLevel(string name) => Engine.pending = name;
        public static void Quit() => Engine.quit = true;
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
        /// <summary>
        /// NextDouble is below 1, so the result never reaches max, unlike Unity, whose float Range
        /// may return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed, so each frame adds exactly 0.02 seconds to Engine.time, unlike Unity,
        /// where deltaTime varies from frame to frame.
        /// </summary>
        public const float deltaTime = 0.02f;
    }

    public static class Screen
    {
        public const int width = 800, height = 600;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
