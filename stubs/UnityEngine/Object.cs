// A plain stand-in for the Unity engine: objects, components, scripts and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Equals stays reference equality, so the engine's own lists and maps are not fooled by ==.
#pragma warning disable CS0660, CS0661
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is dropped here, unlike Unity, which gives the copy that
            // rotation.
            return Engine.Instantiate(original, position);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(go => go.components.Cast<Object>().Prepend(go)).OfType<T>()
                .Where(o => !o.destroyed).ToArray();
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }
    }

#pragma warning restore CS0660, CS0661

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        internal GameObject(GameObject original)
        {
            name = original.name;
            tag = original.tag;
            active = original.active;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Transform t)
            {
                transform = t;
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was && !activeInHierarchy)
            {
                // Deactivating an object stops the coroutines of every script below it.
                foreach (MonoBehaviour script in Engine.Tree(this).SelectMany(go => go.components).OfType<MonoBehaviour>())
                {
                    script.StopAllCoroutines();
                }
            }
            else if (!was && activeInHierarchy)
            {
                Engine.Awaken(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the named method, whatever its access, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(script, methodName, value);
            }
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that no active object carries gives null here. Unity instead throws when the
            // tag is not defined in its tag list.
            return Engine.Active().FirstOrDefault(go => go.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual void Cloned()
        {
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine at once up to its first yield; the engine resumes it each frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            Engine.Advance(this, coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal override void Cloned()
        {
            awoken = false;
            started = false;
            coroutines = new List<Coroutine>();
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitingFor;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Keeps a local position and scale under its parent; position is the world position.
    /// </summary>
    public class Transform : Component
    {
        Vector3 localPosition;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Quaternion rotation { get; set; }

        internal Vector3 lossyScale => parent is null ? localScale : Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            // Only the parent's position and scale enter here, and its rotation is ignored. In
            // Unity a rotated parent also turns its children's world positions.
            get => parent is null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent is null)
                {
                    localPosition = value;
                }
                else
                {
                    Vector3 scale = parent.lossyScale;
                    Vector3 offset = value - parent.position;
                    localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
                }
            }
        }

        public Transform parent => parentTransform;

        /// <summary>
        /// Keeps the world position, as Unity does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
        }

        /// <summary>
        /// Adds the angles to the rotation, which only turns sprites.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = Quaternion.Euler(rotation.eulerAngles.x + xAngle, rotation.eulerAngles.y + yAngle, rotation.eulerAngles.z + zAngle);
        }

        internal override void Cloned()
        {
            parentTransform = null;
            children = new List<Transform>();
        }

        static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
