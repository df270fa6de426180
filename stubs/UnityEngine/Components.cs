// A plain stand-in for the Unity engine: physics, sound, sprites, animation state, input and time.
// Nothing is drawn or played; each component keeps its state where it can be read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse
    }

    /// <summary>
    /// Moves its object by its velocity each physics step; no gravity, no drag, a mass of 1.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force;
        }
    }

    public class Collider2D : Component
    {
        static int nextId;
        internal int id = ++nextId;

        public bool isTrigger { get; set; }

        internal override void Cloned()
        {
            id = ++nextId;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public Transform transform { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Keeps its parameters; there is no state machine and nothing is animated.
    /// </summary>
    public class Animator : Component
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// A trigger stays set here as a true bool until SetBool clears it; Unity resets a trigger
        /// once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        /// <summary>
        /// Play does nothing in this stub, unlike Unity, which switches the Animator to the named
        /// state.
        /// </summary>
        public void Play(string stateName)
        {
        }

        internal override void Cloned()
        {
            floats = new Dictionary<string, float>(floats);
            bools = new Dictionary<string, bool>(bools);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop in this stub; in Unity it turns false by itself when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts FrameTime here, so deltaTime never varies; in Unity it follows the
        /// real time each frame took.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float fixedDeltaTime => Engine.FrameTime;
    }

    public enum KeyCode
    {
        E,
        O,
        Space,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9
    }

    public static class Input
    {
        internal static HashSet<KeyCode> wanted = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        /// <summary>
        /// Turns the keys asked for since the last frame into this frame's downs and ups.
        /// </summary>
        internal static void NextFrame()
        {
            down = new HashSet<KeyCode>(wanted);
            down.ExceptWith(held);
            up = new HashSet<KeyCode>(held);
            up.ExceptWith(wanted);
            held = new HashSet<KeyCode>(wanted);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene changes at the end of the frame: the old objects go and the start builds the new ones.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}
