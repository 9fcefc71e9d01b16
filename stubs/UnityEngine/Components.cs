// Stand-in for the engine's built-in components (UnityEngine): bodies, colliders, renderers,
// sprites, the animator, the camera. Rendering, sound and the physics simulation are not rebuilt:
// they keep the values set on them. The camera's coordinate conversions and the collider bounds
// behind Physics2D.RaycastAll are real. Written from the game's calls. Not the engine's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        [SerializeField] private float m_Mass = 1f;

        /// <summary>Forces change the velocity at once: an impulse by force / mass, a force over one fixed step.</summary>
        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            var change = force / m_Mass;
            velocity += mode == ForceMode2D.Impulse ? change : change * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] private Vector2 m_Offset;
        [SerializeField] private bool m_IsTrigger;

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        protected virtual Vector2 LocalSize => Vector2.zero;

        public Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                var size = Vector2.Scale(LocalSize, new Vector2(System.Math.Abs(scale.x), System.Math.Abs(scale.y)));
                // The size is scaled by the object's scale but not rotated with it, whereas
                // Unity's bounds are the world-space box around the rotated collider.
                return new Bounds(transform.TransformPoint(m_Offset), size);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        protected override Vector2 LocalSize => m_Size;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
        /// <summary>
        /// This gives the first Collider2D on the other object, while Unity gives the collider that
        /// actually made contact.
        /// </summary>
        public Collider2D collider => gameObject.GetComponent<Collider2D>();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>Every enabled collider of an active object that the ray crosses, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (!collider.enabled)
                {
                    continue;
                }
                var b = collider.bounds;
                var enter = 0f;
                var exit = float.MaxValue;
                // Each collider is tested only as its axis-aligned bounds, and layers are ignored,
                // unlike Unity, which tests the collider's real shape and by default skips the
                // Ignore Raycast layer.
                if (Slab(origin.x, dir.x, b.min.x, b.max.x, ref enter, ref exit) && Slab(origin.y, dir.y, b.min.y, b.max.y, ref enter, ref exit))
                {
                    hits.Add(new RaycastHit2D { collider = collider, distance = enter });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        private static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (System.Math.Abs(dir) < 1e-8f)
            {
                return origin >= min && origin <= max;
            }
            var t1 = (min - origin) / dir;
            var t2 = (max - origin) / dir;
            enter = System.Math.Max(enter, System.Math.Min(t1, t2));
            exit = System.Math.Min(exit, System.Math.Max(t1, t2));
            return enter <= exit;
        }
    }

    public class Material : Object
    {
    }

    public class Texture2D : Object
    {
    }

    /// <summary>Blank placeholder art: a sprite of one unit square, centred on its pivot.</summary>
    public class Sprite : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }

    public class Renderer : Component
    {
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private Material m_Material;
        [SerializeField] private bool m_Enabled = true;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public override Bounds bounds
        {
            get
            {
                if (m_Sprite == null)
                {
                    return base.bounds;
                }
                var b = m_Sprite.bounds;
                // As with colliders, rotation is ignored, while Unity's renderer bounds enclose
                // the rotated sprite.
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
            }
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>Keeps the triggers and bools set on it; no animation is played.</summary>
    public class Animator : Behaviour
    {
        private readonly HashSet<string> _triggers = new HashSet<string>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        [SerializeField] private RuntimeAnimatorController m_Controller;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        /// <summary>
        /// A trigger stays set until ResetTrigger is called, whereas in Unity a transition that
        /// uses it clears it.
        /// </summary>
        public void SetTrigger(string name) => _triggers.Add(name);
        public void ResetTrigger(string name) => _triggers.Remove(name);
        public bool IsTriggerSet(string name) => _triggers.Contains(name);
        public void SetBool(string name, bool value) => _bools[name] = value;
        /// <summary>
        /// An id is stored under its decimal text, so GetBool(name) never sees it, unlike Unity,
        /// where the id is the parameter's hash and names the same bool.
        /// </summary>
        public void SetBool(int id, bool value) => _bools[id.ToString()] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out var value) && value;
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
    }

    /// <summary>An orthographic camera looking down the z axis.</summary>
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The camera tagged MainCamera; the player makes one at (0, 0, -10) when the scene has none.</summary>
        public static Camera main
        {
            get
            {
                var found = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
                if (found != null)
                {
                    return found;
                }
                // Unity returns null here instead of creating a camera.
                var go = new GameObject("Main Camera") { tag = "MainCamera" };
                go.transform.position = new Vector3(0f, 0f, -10f);
                return go.AddComponent<Camera>();
            }
        }

        private float Width => m_OrthographicSize * 2f * aspect;
        private float Height => m_OrthographicSize * 2f;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var c = transform.position;
            // The camera's rotation is ignored, unlike Unity, which converts through the camera's
            // full transform.
            return new Vector3((position.x - c.x) / Width + 0.5f, (position.y - c.y) / Height + 0.5f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3(c.x + (position.x - 0.5f) * Width, c.y + (position.y - 0.5f) * Height, c.z + position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
    }
}
