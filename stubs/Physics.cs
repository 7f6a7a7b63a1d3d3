// Stand-in for the engine: box colliders, character controllers, rigidbodies, raycasts and trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Treats each collider as an unrotated box: controllers and rigidbodies only shift their
    /// transforms, raycasts return the nearest box entered, and Simulate compares trigger overlaps
    /// with those from its previous call.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The world box that holds the turned box.</summary>
        public override Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 e = size * 0.5f, ax = r * Vector3.right * e.x, ay = r * Vector3.up * e.y, az = r * Vector3.forward * e.z;
                var extents = new Vector3(System.MathF.Abs(ax.x) + System.MathF.Abs(ay.x) + System.MathF.Abs(az.x),
                    System.MathF.Abs(ax.y) + System.MathF.Abs(ay.y) + System.MathF.Abs(az.y),
                    System.MathF.Abs(ax.z) + System.MathF.Abs(ay.z) + System.MathF.Abs(az.z));
                return new Bounds(transform.position + r * center, extents * 2f);
            }
        }
    }

    public class CharacterController : Collider
    {
        public float height = 2f, radius = 0.5f;
        public Vector3 center = new Vector3(0f, 1f, 0f);
        public override Bounds bounds => new Bounds(transform.position + center, new Vector3(radius * 2f, height, radius * 2f));
        /// <summary>
        /// Shifts the transform by the full motion with no collision, unlike Unity, whose Move
        /// stops at colliders and slides along them.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;

        /// <summary>True when another solid collider lies within a hand's breadth below the controller.</summary>
        public bool isGrounded
        {
            get
            {
                // Looks for a solid box in a thin slab under the controller each time it is read,
                // whereas Unity reports contact during the last Move.
                Bounds b = bounds;
                var below = new Bounds(new Vector3(b.center.x, b.min.y - 0.05f, b.center.z), new Vector3(b.size.x, 0.1f, b.size.z));
                return Physics.Colliders().Any(c => c != this && !c.isTrigger && c.bounds.Intersects(below));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>The built-in layers at their indices; other names are numbered from 8 in the order first asked.</summary>
        public static int NameToLayer(string layerName)
        {
            // An undefined name gets a new index here, while Unity returns -1 for it.
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Colliders() =>
            GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<Collider>().ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance);

        /// <summary>The nearest collider that the ray enters, skipping those that hold its origin.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || b.Contains(ray.origin)) continue;
                if (!b.IntersectRay(ray, out float distance) || distance > maxDistance) continue;
                maxDistance = distance;
                found = true;
                hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * distance, distance = distance };
            }
            return found;
        }

        /// <summary>Moves rigidbodies by their velocity, then sends trigger enter and exit messages to both objects.</summary>
        internal static void Simulate()
        {
            foreach (Rigidbody r in GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<Rigidbody>().ToList())
                r.transform.position += r.velocity * Time.deltaTime;
            List<Collider> colliders = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                foreach (Collider other in colliders)
                    if (other.gameObject != trigger.gameObject && !now.Contains((other, trigger)) && trigger.bounds.Intersects(other.bounds))
                        now.Add((trigger, other));
            foreach (var (a, b) in now.Except(touching).ToList()) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
            foreach (var (a, b) in touching.Except(now).ToList()) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
            touching = now;
        }

        static void Send(Collider to, string message, Collider other)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour b in to.gameObject.Components.OfType<MonoBehaviour>().ToList()) EngineLoop.Call(b, message, other);
        }
    }
}
