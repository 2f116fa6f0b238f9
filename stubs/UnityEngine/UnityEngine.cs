// Stand-in for the Unity engine: only the members the game's scripts, its host and its tests call,
// with a plain player loop and physics step (no gravity, no collision response, no drawing).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3();
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator /(Vector3 a, float f) => a * (1 / f);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Quaternion { public Vector3 eulerAngles; }

    public struct Bounds { public Vector3 min, max; }

    public struct LayerMask { public int value; }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;
        public static float Abs(float f) => MathF.Abs(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }

    /// <summary>
    /// Fixed at 0.1 seconds for every frame, unlike Unity, where it is the measured duration of the
    /// last frame.
    /// </summary>
    public static class Time { public static float deltaTime = 0.1f; }

    /// <summary>
    /// Draws nothing here, whereas Unity draws the ray in the Scene view.
    /// </summary>
    public static class Debug { public static void DrawRay(Vector3 start, Vector3 dir) { } }

    public static class Application
    {
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Input
    {
        public static HashSet<string> held = new(), last = new();
        public static Dictionary<string, float> axes = new();
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => held.Contains(name) && !last.Contains(name);
        /// <summary>
        /// Returns the raw value given for the frame, without the smoothing Unity applies to
        /// keyboard axes.
        /// </summary>
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    }

    public class GameObject
    {
        public string name, tag = "Untagged";
        public int layer;
        public Transform transform;
        readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public IEnumerable<T> GetComponents<T>() => components.OfType<T>();
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position, localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        public Transform parent;
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class SpriteRenderer : Component { public bool enabled = true; }

    public class Animator : Component
    {
        public Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class LineRenderer : Component
    {
        public float endWidth;
        readonly Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public abstract class Collider2D : Component
    {
        public bool enabled = true, isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds => new Bounds { min = transform.position - (Vector3)size / 2, max = transform.position + (Vector3)size / 2 };
    }

    public class Collision2D { public GameObject gameObject; }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static void IgnoreLayerCollision(int a, int b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = ((Vector3)direction).normalized;
            var hit = new RaycastHit2D();
            float nearest = distance;
            foreach (var c in Engine.All<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Bounds b = c.bounds;
                float lo = 0, hi = nearest;
                bool Slab(float o, float dir, float min, float max)
                {
                    if (dir == 0) return o >= min && o <= max;
                    float t1 = (min - o) / dir, t2 = (max - o) / dir;
                    lo = Math.Max(lo, Math.Min(t1, t2));
                    hi = Math.Min(hi, Math.Max(t1, t2));
                    return lo <= hi;
                }
                if (Slab(origin.x, d.x, b.min.x, b.max.x) && Slab(origin.y, d.y, b.min.y, b.max.y))
                {
                    hit.collider = c;
                    nearest = lo;
                }
            }
            return hit;
        }

        internal static void Step()
        {
            foreach (var rb in Engine.All<Rigidbody2D>())
            {
                Vector3 p = rb.transform.position;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) == 0) p.x += rb.velocity.x * Time.deltaTime;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) == 0) p.y += rb.velocity.y * Time.deltaTime;
                rb.transform.position = p;
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var colliders = Engine.All<Collider2D>().Where(c => c.enabled).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Bounds p = a.bounds, q = b.bounds;
                    if (ignored.Contains((a.gameObject.layer, b.gameObject.layer))
                        || p.min.x > q.max.x || q.min.x > p.max.x || p.min.y > q.max.y || q.min.y > p.max.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Sent whether or not either object has a Rigidbody2D, unlike Unity, which
                    // sends contact messages only when at least one does; only Enter messages
                    // exist here, with no Stay or Exit.
                    Contact(a, b);
                    Contact(b, a);
                }
            touching = now;
        }

        static void Contact(Collider2D self, Collider2D other)
        {
            foreach (var behaviour in self.gameObject.GetComponents<MonoBehaviour>())
            {
                if (self.isTrigger || other.isTrigger) behaviour.Send("OnTriggerEnter2D", other);
                else behaviour.Send("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
            }
        }
    }

    public static class Engine
    {
        public static List<GameObject> objects = new();

        internal static List<T> All<T>() => objects.SelectMany(o => o.GetComponents<T>()).ToList();

        public static void Clear()
        {
            objects.Clear();
            Input.held.Clear();
            Input.last.Clear();
            Input.axes.Clear();
            Application.quitRequested = false;
            SceneManagement.SceneManager.loading = null;
        }

        public static void Frame()
        {
            var fresh = All<MonoBehaviour>().Where(b => !b.started).ToList();
            fresh.ForEach(b => b.Send("Awake"));
            fresh.ForEach(b => { b.started = true; b.Send("Start"); });
            // Physics steps exactly once per frame, before Update, whereas Unity steps it on a
            // fixed timestep that may run zero or several times in a frame.
            Physics2D.Step();
            All<MonoBehaviour>().ForEach(b => b.Send("Update"));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loading;
        /// <summary>
        /// Only records the name and loads nothing; Unity loads the scene itself.
        /// </summary>
        public static void LoadScene(string name) => loading = name;
    }
}
