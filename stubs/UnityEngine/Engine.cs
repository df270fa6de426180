// A plain stand-in for the Unity engine: the frame loop, scene loading, prefab copies and 2D physics.
// Engine itself is not Unity's API: it is what the host and the tests drive the game through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        static List<GameObject> objects = new List<GameObject>();
        static List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Dictionary<long, (Collider2D a, Collider2D b)> touching = new Dictionary<long, (Collider2D, Collider2D)>();
        static Action<int> build;
        static bool loading;
        static int frame;
        internal static int? pendingScene;

        static double time => frame * (double)FrameTime;

        public static int SceneIndex { get; private set; }

        /// <summary>
        /// Loads a scene at once through the given start: every old object goes, then the new ones are built and awoken.
        /// </summary>
        public static void Load(Action<int> builder, int sceneIndex)
        {
            build = builder;
            Input.wanted.Clear();
            Input.axes.Clear();
            LoadScene(sceneIndex);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                Input.wanted.Add(key);
            }
            else
            {
                Input.wanted.Remove(key);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.axes[axisName] = value;
        }

        public static void Run(float seconds)
        {
            Step((int)Math.Round(seconds / FrameTime));
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            frame++;
            Input.NextFrame();
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                if (Running(script) && !script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            // FixedUpdate runs exactly once a frame, before physics and Update, as both time steps
            // equal FrameTime; in Unity it can run zero or several times in one frame.
            Send("FixedUpdate");
            Physics();
            Send("Update");
            foreach (MonoBehaviour script in Scripts().Where(s => s.coroutines.Count > 0))
            {
                foreach (Coroutine coroutine in script.coroutines.ToList())
                {
                    if (Running(script) && script.coroutines.Contains(coroutine) && Ready(coroutine))
                    {
                        Advance(script, coroutine);
                    }
                }
            }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var entry in destroyQueue.Where(e => e.time <= time + 1e-6).ToList())
            {
                destroyQueue.Remove(entry);
                if (entry.obj is GameObject go)
                {
                    go.transform.SetParent(null);
                    foreach (GameObject dead in Tree(go).ToList())
                    {
                        // Scripts here are only flagged destroyed and dropped, with no OnDisable
                        // or OnDestroy call; Unity calls both when it destroys an enabled script.
                        dead.destroyed = true;
                        dead.components.ForEach(c => c.destroyed = true);
                        objects.Remove(dead);
                    }
                }
                else if (entry.obj is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            if (pendingScene is int index)
            {
                LoadScene(index);
            }
        }

        static void LoadScene(int index)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                // As with Destroy, the old scripts get no OnDestroy on a scene change, unlike
                // Unity.
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroyQueue.Clear();
            touching.Clear();
            pendingScene = null;
            SceneIndex = index;
            loading = true;
            build(index);
            loading = false;
            // Awake only once the whole scene stands.
            foreach (GameObject go in objects.Where(o => o.transform.parent is null).ToList())
            {
                Awaken(go);
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> Active()
        {
            return objects.Where(go => go.activeInHierarchy).ToList();
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject go in Tree(child.gameObject))
                {
                    yield return go;
                }
            }
        }

        static List<MonoBehaviour> Scripts()
        {
            return Active().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(s => s.awoken).ToList();
        }

        static bool Running(MonoBehaviour script)
        {
            return !script.destroyed && script.gameObject.activeInHierarchy;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (Running(script) && script.started)
                {
                    Call(script, message);
                }
            }
        }

        /// <summary>
        /// Calls Awake on the scripts of an active object and its children that have not had it yet.
        /// </summary>
        internal static void Awaken(GameObject root)
        {
            if (loading || !root.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour script in Tree(root).Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!script.awoken && Running(script))
                {
                    script.awoken = true;
                    // Only Awake is called here; Unity also calls OnEnable right after Awake on
                    // each enabled script.
                    Call(script, "Awake");
                }
            }
        }

        /// <summary>
        /// Calls a method of the script by name, whatever its access, with the argument if it takes one.
        /// </summary>
        internal static void Call(MonoBehaviour script, string name, object argument = null)
        {
            Type type = script.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(script, method.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, an exception in one script is reported and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static bool Ready(Coroutine coroutine)
        {
            return coroutine.waitingFor != null ? coroutine.waitingFor.done
                : frame >= coroutine.resumeFrame && time >= coroutine.resumeTime - 1e-6;
        }

        internal static void Advance(MonoBehaviour script, Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                script.coroutines.Remove(coroutine);
                return;
            }
            object wait = coroutine.routine.Current;
            coroutine.waitingFor = wait as Coroutine;
            coroutine.resumeFrame = frame + 1;
            coroutine.resumeTime = wait is WaitForSeconds seconds ? time + seconds.seconds : 0;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is not null && !obj.destroyed)
            {
                destroyQueue.Add((obj, time + delay));
            }
        }

        /// <summary>
        /// Copies the original's object with its children; references that pointed into the original point into the copy.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3 position) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject root = Copy(source, null, copies);
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type t = component.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object copy))
                        {
                            field.SetValue(component, copy);
                        }
                    }
                }
            }
            Awaken(root);
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source);
            copies[source] = copy;
            foreach (Component component in source.components)
            {
                Component clone = (Component)component.Copy();
                clone.Cloned();
                copy.Attach(clone);
                copies[component] = clone;
            }
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            Register(copy);
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        /// <summary>
        /// Moves the bodies, puts a body back out of any solid collider that has no body and stops it,
        /// then sends the trigger and collision messages for the pairs that touch.
        /// </summary>
        static void Physics()
        {
            // Only BoxCollider2D takes part in this physics; Unity also handles its other 2D
            // collider shapes.
            List<BoxCollider2D> colliders = Active().SelectMany(go => go.components.OfType<BoxCollider2D>()).ToList();
            // Bodies are pushed out only of solid colliders without a Rigidbody2D, so two solid
            // bodies pass through each other here and just get OnCollisionEnter2D, where Unity
            // would separate them.
            List<BoxCollider2D> walls = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            List<BoxCollider2D> onBodies = colliders.Where(c => c.GetComponent<Rigidbody2D>() != null).ToList();
            Dictionary<long, (Collider2D body, Vector2 push)> pushes = new Dictionary<long, (Collider2D, Vector2)>();
            foreach (Rigidbody2D body in Active().SelectMany(go => go.components.OfType<Rigidbody2D>()).ToList())
            {
                body.transform.position += (Vector3)(body.velocity * FrameTime);
                foreach (BoxCollider2D box in onBodies.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                {
                    foreach (BoxCollider2D wall in walls)
                    {
                        Vector2 push = Penetration(box, wall);
                        if (push != Vector2.zero)
                        {
                            body.transform.position += (Vector3)push;
                            body.velocity = Vector2.zero;
                            pushes[Key(box, wall)] = (box, push);
                        }
                    }
                }
            }

            Dictionary<long, (Collider2D a, Collider2D b)> now = new Dictionary<long, (Collider2D, Collider2D)>();
            foreach (BoxCollider2D a in onBodies)
            {
                foreach (BoxCollider2D b in colliders.Where(c => c.gameObject != a.gameObject))
                {
                    long key = Key(a, b);
                    if (pushes.ContainsKey(key) || Penetration(a, b) != Vector2.zero)
                    {
                        now[key] = (a, b);
                    }
                }
            }

            foreach (var (key, (a, b)) in now)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Message(a, b, touching.ContainsKey(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                }
                else if (!touching.ContainsKey(key))
                {
                    // The normal points from the other collider towards a.
                    Vector2 normal = !pushes.TryGetValue(key, out var push) ? Penetration((BoxCollider2D)a, (BoxCollider2D)b)
                        : ReferenceEquals(push.body, a) ? push.push : push.push * -1;
                    // Only OnCollisionEnter2D is sent, once when a solid pair starts touching;
                    // this stub never sends OnCollisionStay2D or OnCollisionExit2D, which Unity
                    // sends.
                    Collide(a, b, normal);
                }
            }
            foreach (var (key, (a, b)) in touching.Where(t => !now.ContainsKey(t.Key)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Message(a, b, "OnTriggerExit2D");
                }
            }
            touching = now;
        }

        static void Message(Collider2D a, Collider2D b, string message)
        {
            if (!a.destroyed && a.gameObject.activeInHierarchy)
            {
                a.gameObject.SendMessage(message, b);
            }
            if (!b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.gameObject.SendMessage(message, a);
            }
        }

        static void Collide(Collider2D a, Collider2D b, Vector2 normalForA)
        {
            normalForA.Normalize();
            foreach (var (self, other, normal) in new[] { (a, b, normalForA), (b, a, normalForA * -1) })
            {
                if (!self.destroyed && self.gameObject.activeInHierarchy)
                {
                    Collision2D collision = new Collision2D { transform = other.transform, contacts = new[] { new ContactPoint2D { normal = normal } } };
                    self.gameObject.SendMessage("OnCollisionEnter2D", collision);
                }
            }
        }

        static long Key(Collider2D a, Collider2D b)
        {
            return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
        }

        /// <summary>
        /// The shortest move that puts a out of b, zero when they do not overlap.
        /// </summary>
        static Vector2 Penetration(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 scaleA = a.transform.lossyScale;
            Vector3 scaleB = b.transform.lossyScale;
            // Boxes sit at their transform's position with no offset and no rotation; Unity's
            // BoxCollider2D takes both into account.
            Vector3 delta = a.transform.position - b.transform.position;
            float overlapX = (Math.Abs(a.size.x * scaleA.x) + Math.Abs(b.size.x * scaleB.x)) / 2 - Math.Abs(delta.x);
            float overlapY = (Math.Abs(a.size.y * scaleA.y) + Math.Abs(b.size.y * scaleB.y)) / 2 - Math.Abs(delta.y);
            if (overlapX <= 0 || overlapY <= 0)
            {
                return Vector2.zero;
            }
            return overlapX < overlapY
                ? new Vector2(delta.x < 0 ? -overlapX : overlapX, 0)
                : new Vector2(0, delta.y < 0 ? -overlapY : overlapY);
        }
    }
}
