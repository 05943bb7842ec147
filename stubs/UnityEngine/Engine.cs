// A stand-in for the Unity engine, not Unity itself: the frame loop, input, time, scene loading and
// the plain values that the scripts, iTween and the example call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public static class Engine {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<System.Action> scenes = new List<System.Action>();
        internal static readonly Dictionary<string, float> held = new Dictionary<string, float>();
        internal static readonly HashSet<string> down = new HashSet<string>();
        internal static int pendingScene = -1;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
        }

        /// <summary>Holds one button at the given axis value (none for null), pressed anew.</summary>
        public static void Press(string button, float value) {
            held.Clear();
            if (button != null) held[button] = value;
            down.Clear();
            down.UnionWith(held.Keys);
        }

        public static void Load(int index) {
            objects.ToList().ForEach(Object.Destroy);
            routines.Clear();
            contacts.Clear();
            scenes[index]();
        }

        /// <summary>Runs one frame: Start, Update, coroutines, triggers, then a pending scene load.</summary>
        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started)) {
                b.started = true;
                GameObject.Call(b, "Start");
            }
            foreach (MonoBehaviour b in Live<MonoBehaviour>()) {
                if (b.started && b.gameObject.activeSelf && !b.destroyed) GameObject.Call(b, "Update");
            }
            foreach (Routine r in routines.ToList()) {
                if (Time.time >= r.until) Resume(r);
            }
            // Triggers here run after Update and coroutines, only between BoxColliders and
            // CharacterControllers compared as boxes from position and scale, and reach only the
            // box's object; Unity runs trigger callbacks in its physics step before Update and
            // sends them to both colliders' objects.
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (BoxCollider box in Live<BoxCollider>()) {
                foreach (CharacterController body in Live<CharacterController>()) {
                    if (box.enabled && box.gameObject.activeSelf && body.enabled && Overlap(box.transform, body.transform)) {
                        now.Add((box, body));
                        box.gameObject.SendMessage(contacts.Contains((box, body)) ? "OnTriggerStay" : "OnTriggerEnter", body);
                    }
                }
            }
            foreach ((Collider box, Collider body) in contacts.Where(c => !now.Contains(c))) {
                box.gameObject.SendMessage("OnTriggerExit", body);
            }
            contacts = now;
            down.Clear();
            if (pendingScene >= 0) {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
            }
        }

        internal static void Resume(Routine r) {
            routines.Remove(r);
            if (r.owner.destroyed || !r.steps.MoveNext()) return;
            r.until = Time.time + (r.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
            routines.Add(r);
        }

        static List<T> Live<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<T>()).ToList();

        static bool Overlap(Transform a, Transform b) {
            Vector3 d = a.position - b.position, size = (a.localScale + b.localScale) / 2;
            return Mathf.Abs(d.x) < size.x && Mathf.Abs(d.y) < size.y && Mathf.Abs(d.z) < size.z;
        }
    }

    public static class Input {
        public static bool GetButtonDown(string buttonName) => Engine.down.Contains(buttonName);
        public static bool GetButton(string buttonName) => Engine.held.ContainsKey(buttonName);
        /// <summary>
        /// Returns the held value at once, with no smoothing, unlike Unity, where keyboard axes
        /// ramp toward the value.
        /// </summary>
        public static float GetAxis(string axisName) => Engine.held.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Time {
        public static float deltaTime;
        public static float time;
    }

    public static class Mathf {
        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
        public static float Abs(float f) => f < 0 ? -f : f;
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";

        /// <summary>
        /// Unlike Unity's SmoothDamp, this neither caps the speed nor stops at the target when a
        /// step would pass it.
        /// </summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
            float omega = 2 / smoothTime, x = omega * Time.deltaTime;
            float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
            Vector3 change = current - target;
            Vector3 temp = (currentVelocity + change * omega) * Time.deltaTime;
            currentVelocity = (currentVelocity - temp * omega) * decay;
            return target + (change + temp) * decay;
        }
    }

    public struct Quaternion {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect(Vector2 position, Vector2 size) { x = position.x; y = position.y; width = size.x; height = size.y; }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
    }
}
