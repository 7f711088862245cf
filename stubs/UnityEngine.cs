// A plain stand-in for the Unity engine, not a rebuilt engine: only the members that the game, the
// DOTween replacement and the example call, and Engine, the frame loop that the example drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        /// <summary>
        /// Color carries no channels in this stub, so white equals every other color, unlike
        /// Unity's (1, 1, 1, 1).
        /// </summary>
        public static Color white => new Color();
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) => rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s per frame here; Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down, held;
        /// <summary>
        /// Only button 0 is ever down in this stub; Unity reports the other mouse buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
    }

    /// <summary>
    /// There is no == overload here, so a destroyed object stays unequal to null, unlike Unity,
    /// where it compares equal to null.
    /// </summary>
    public class Object
    {
        // The clone and its children get Awake at once, as in Unity.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var go = original.copy();
            go.name = original.name + "(Clone)";
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.awaken();
            return go;
        }

        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static T[] FindObjectsOfType<T>() where T : class =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.parts.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true, dead;
        internal List<Component> parts = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            parts.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            awaken();
        }

        public T GetComponent<T>() where T : class => parts.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            parts.Add(c);
            awaken();
            return c;
        }

        public bool CompareTag(string t) => tag == t;

        public static GameObject Find(string n) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == n);

        public static GameObject FindGameObjectWithTag(string t) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == t);

        /// <summary>
        /// A message that no component takes is dropped silently here; Unity's SendMessage by
        /// default logs an error.
        /// </summary>
        public void SendMessage(string method, object arg)
        {
            foreach (var m in parts.OfType<MonoBehaviour>().ToList())
                Engine.send(m, method, arg);
        }

        internal void awaken()
        {
            if (!activeInHierarchy)
                return;
            foreach (var m in parts.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
            {
                m.awoken = true;
                Engine.send(m, "Awake", null);
            }
            foreach (Transform t in transform)
                t.gameObject.awaken();
        }

        internal GameObject copy()
        {
            var go = new GameObject(name) { tag = tag, active = active };
            go.transform.position = transform.position;
            go.transform.localScale = transform.localScale;
            go.transform.rotation = transform.rotation;
            foreach (var c in parts.Skip(1))
            {
                // Components are copied shallowly, keeping references into the original's tree and
                // its awoken flag, while Unity points such references at the clone's own objects
                // and calls Awake on every active clone.
                var k = c.copy();
                k.gameObject = go;
                go.parts.Add(k);
            }
            foreach (Transform t in transform)
                t.gameObject.copy().transform.SetParent(go.transform);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);

        public T[] GetComponentsInChildren<T>() where T : class =>
            transform.tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.parts.OfType<T>()).ToArray();

        internal Component copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.step(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 pos;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;
        internal Transform parent;
        readonly List<Transform> children = new List<Transform>();

        // Children keep their place relative to the parent.
        public Vector3 position
        {
            get => pos;
            set
            {
                var d = value - pos;
                foreach (var t in tree())
                    t.pos = t.pos + d;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> tree() => children.SelectMany(c => c.tree()).Prepend(this);

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void Rotate(Vector3 euler)
        {
            var e = rotation.eulerAngles + euler;
            rotation.eulerAngles = new Vector3(wrap(e.x), wrap(e.y), wrap(e.z));
        }

        static float wrap(float a) => (a % 360 + 360) % 360;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the first active camera and ignores tags; Unity's Camera.main looks for an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
        /// <summary>
        /// Adds the camera's position to the point, with no projection from screen pixels as in
        /// Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + p;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool freezeRotation;
        public void AddForce(Vector2 force) => velocity = velocity + force * Time.deltaTime;
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// A Collider2D here is an axis-aligned box with a size that ignores rotation and scale; in
        /// Unity, Collider2D is an abstract base and size belongs to BoxCollider2D.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool holds(Vector2 p, Vector2 s) =>
            Math.Abs(p.x - transform.position.x) * 2 <= size.x + s.x && Math.Abs(p.y - transform.position.y) * 2 <= size.y + s.y;
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        internal Vector3? offset;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point) =>
            Object.FindObjectsOfType<Collider2D>().LastOrDefault(c => c.enabled && c.holds(point, Vector2.zero));
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Empty here; Unity's Animator switches to the named state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public class ParticleSystem : Component { }

    public class Sprite : Object { }

    public class RuntimeAnimatorController : Object { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    // Kept in a plain text file in the working directory, one "key<TAB>value" a line.
    public static class PlayerPrefs
    {
        const string file = "playerprefs.txt";
        static Dictionary<string, string> cache;

        static Dictionary<string, string> data => cache ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out var v) ? v : defaultValue;
        public static int GetInt(string key) => data.TryGetValue(key, out var v) ? int.Parse(v) : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            data[key] = value;
            // Every set rewrites the file at once; Unity writes PlayerPrefs to disk on quit or on
            // PlayerPrefs.Save.
            File.WriteAllLines(file, data.Select(p => p.Key + "\t" + p.Value));
        }

        public static void DeleteAll()
        {
            data.Clear();
            File.Delete(file);
        }
    }

    // The frame loop: the example and the tests feed input and run frames of Time.deltaTime.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Press(float x, float y)
        {
            Move(x, y);
            Input.down = Input.held = true;
        }

        public static void Move(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void Release() => Input.held = false;
        public static void Focus(bool focus) => broadcast("OnApplicationFocus", focus);
        public static void Quit() => broadcast("OnApplicationQuit", null);

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0; i--)
                Frame();
        }

        // Ends every object, coroutine and tween.
        public static void Clear()
        {
            foreach (var o in objects)
                o.dead = true;
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            Input.down = Input.held = false;
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            if (Input.down)
                Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))?.gameObject.SendMessage("OnMouseDown", null);
            var live = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var m in live.Where(m => !m.started && runs(m)))
            {
                m.started = true;
                send(m, "Start", null);
            }
            foreach (var m in live.Where(m => m.started && runs(m)))
                send(m, "Update", null);
            foreach (var r in routines.Where(r => Time.time >= r.at - 0.0001f).ToList())
            {
                routines.Remove(r);
                step(r.owner, r.routine);
            }
            physics();
            Input.down = false;
            foreach (var o in doomed.ToList())
            {
                o.transform.SetParent(null);
                foreach (var t in o.transform.tree())
                {
                    t.gameObject.dead = true;
                    objects.Remove(t.gameObject);
                }
            }
            doomed.Clear();
        }

        static bool runs(MonoBehaviour m) => m.enabled && m.gameObject.activeInHierarchy;

        static void broadcast(string method, object arg)
        {
            foreach (var m in Object.FindObjectsOfType<MonoBehaviour>())
                send(m, method, arg);
        }

        // Calls a message as Unity does; an exception is logged and the frame goes on.
        internal static void send(MonoBehaviour m, string method, object arg)
        {
            var info = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(m, info.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        // Runs a coroutine to its next yield; it stops with its object.
        internal static void step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy || !routine.MoveNext())
                return;
            // Any yield other than WaitForSeconds, WaitForEndOfFrame included, resumes one frame
            // later here; Unity resumes WaitForEndOfFrame at the end of the same frame.
            float wait = routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime;
            routines.Add((owner, routine, Time.time + wait));
        }

        // Bodies move; a hinged body follows its connected body; a new overlap of two boxes, one at
        // least with a body, is a collision; a body meeting a box with no body bounces off in x.
        static void physics()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                var hinge = body.GetComponent<HingeJoint2D>();
                if (hinge != null && hinge.enabled && hinge.connectedBody != null)
                {
                    var anchor = hinge.connectedBody.transform.position;
                    hinge.offset ??= body.transform.position - anchor;
                    body.transform.position = anchor + hinge.offset.Value;
                    continue;
                }
                if (hinge != null)
                    hinge.offset = null;
                body.velocity = body.velocity + Vector2.up * (-9.81f * body.gravityScale * Time.deltaTime);
                body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);
            }
            // Triggers never get a message here; Unity sends OnTriggerEnter2D for them.
            var boxes = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Collider2D a = boxes[i], b = boxes[j];
                    var ra = a.GetComponent<Rigidbody2D>();
                    var rb = b.GetComponent<Rigidbody2D>();
                    if (ra == null && rb == null || !a.holds(b.transform.position, b.size) || !now.Add((a, b)) || touching.Contains((a, b)))
                        continue;
                    // Flipping only the x velocity is this stub's bounce; Unity's solver instead
                    // resolves the contact along its normal.
                    if (rb == null)
                        ra.velocity = new Vector2(-ra.velocity.x, ra.velocity.y);
                    if (ra == null)
                        rb.velocity = new Vector2(-rb.velocity.x, rb.velocity.y);
                    a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            touching = now;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
