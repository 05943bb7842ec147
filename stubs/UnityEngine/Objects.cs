// A stand-in for the Unity engine, not Unity itself: the objects, components and behaviours that
// the scripts, iTween and the example call, each doing plainly what the engine does.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Copies only the object's own components, member by member, so arrays and lists stay
        /// shared with the original and children are not copied; Unity copies the whole hierarchy
        /// and its serialized values.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            foreach (Component c in original.components.Where(c => !(c is Transform))) {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.started = false;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            copy.transform.localScale = original.transform.localScale;
            return copy;
        }

        public static void Destroy(Object o) {
            // Takes effect at once, unlike Unity, which destroys at the end of the frame, and
            // children are not destroyed with their parent.
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is GameObject g) {
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { active = value; }
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new() {
            // Awake is never called, unlike Unity, which calls it when a component is added to an
            // active object.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>Calls the method of that name, private ones too, on each of its components.</summary>
        public void SendMessage(string methodName, object value = null) {
            foreach (Component c in components.ToArray()) Call(c, methodName, value);
        }

        internal static void Call(Component c, string methodName, object value = null) {
            MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component {
        internal bool started;

        /// <summary>Runs at once up to the first yield; the frame loop goes on with it after each wait.</summary>
        public void StartCoroutine(IEnumerator routine) {
            Engine.Resume(new Engine.Routine { owner = this, steps = routine });
        }
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component {
        public Vector3 position;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Only records the child: its position does not follow the parent, unlike Unity.
        /// </summary>
        public void SetParent(Transform parent) { parent.children.Add(this); }
        public Transform GetChild(int index) => children[index];

        /// <summary>Turns v by this rotation as Unity does: about z, then x, then y.</summary>
        public Vector3 TransformDirection(Vector3 v) {
            v = Turn(v.x, v.y, eulerAngles.z, (a, b) => new Vector3(a, b, v.z));
            v = Turn(v.y, v.z, eulerAngles.x, (a, b) => new Vector3(v.x, a, b));
            return Turn(v.z, v.x, eulerAngles.y, (a, b) => new Vector3(b, v.y, a));
        }

        static Vector3 Turn(float a, float b, float degrees, System.Func<float, float, Vector3> back) {
            double r = degrees * System.Math.PI / 180, cos = System.Math.Cos(r), sin = System.Math.Sin(r);
            return back((float)(a * cos - b * sin), (float)(a * sin + b * cos));
        }
    }

    public class Camera : Component {
        // The default 60 degree field of view, on a square view.
        const float tanHalfView = 0.57735f;
        public Rect rect = new Rect(new Vector2(0, 0), new Vector2(1, 1));

        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 d = position - transform.position;
            float span = 2 * d.z * tanHalfView;
            return new Vector3(0.5f + d.x / span, 0.5f + d.y / span, d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) {
            float span = 2 * position.z * tanHalfView;
            return transform.position + new Vector3((position.x - 0.5f) * span, (position.y - 0.5f) * span, position.z);
        }
    }

    public class Animator : Component {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class Collider : Component {
        public bool enabled = true;
    }

    public class BoxCollider : Collider {
    }

    public class CharacterController : Collider {
        public bool isGrounded;

        /// <summary>Moves over a flat ground at y = 0: a move that would sink below it stops on it.</summary>
        public void Move(Vector3 motion) {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
        }
    }
}
