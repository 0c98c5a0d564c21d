// Stand-in for the Unity engine (not the engine): a plain physics step and queries. Every collider
// is a box (see Collider.GetBox); rigidbodies move by their velocity, are pushed out of solid
// colliders, and contacts and triggers that begin are reported. Written from what the game calls
// and the engine's public documentation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform { get { return collider == null ? null : rigidbody != null ? rigidbody.transform : collider.transform; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    // An oriented box: centre, three unit axes and the half size along each.
    internal struct Box
    {
        public Vector3 center;
        public Vector3[] axes;
        public Vector3 half;

        public Box(Vector3 center, Quaternion rotation, Vector3 size)
        {
            this.center = center;
            axes = new[] { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward };
            half = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
        }

        public float Radius(Vector3 axis)
        {
            return half.x * Mathf.Abs(Vector3.Dot(axes[0], axis)) + half.y * Mathf.Abs(Vector3.Dot(axes[1], axis)) + half.z * Mathf.Abs(Vector3.Dot(axes[2], axis));
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            Array.Clear(ignored, 0, ignored.Length);
            contacts.Clear();
            triggers.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        #region Queries

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

        // The nearest collider on a layer in the mask; colliders that hold the origin are not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.GetBox(out Box box)) continue;
                if (RayBox(origin, direction, box, out float d, out Vector3 n) && d <= maxDistance && (!found || d < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + direction * d, normal = n, distance = d, collider = c };
                }
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end) { RaycastHit h; return Linecast(start, end, out h); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, DefaultRaycastLayers); }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
        }

        static bool RayBox(Vector3 origin, Vector3 dir, Box box, out float distance, out Vector3 normal)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            normal = Vector3.zero;
            distance = 0f;
            Vector3 p = origin - box.center;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(box.axes[i], p), f = Vector3.Dot(box.axes[i], dir), h = box.half[i];
                if (Mathf.Abs(f) < 1e-9f)
                {
                    if (e < -h || e > h) return false;
                    continue;
                }
                float t1 = (-h - e) / f, t2 = (h - e) / f;
                Vector3 n1 = -box.axes[i];
                if (t1 > t2)
                {
                    float t = t1; t1 = t2; t2 = t;
                    n1 = box.axes[i];
                }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = n1;
                }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0f) return false;
            distance = tmin;
            return true;
        }

        // Separating-axis test; the normal points from b towards a, depth is the overlap along it.
        internal static bool Overlap(Box a, Box b, out Vector3 normal, out float depth)
        {
            normal = Vector3.up;
            depth = float.PositiveInfinity;
            Vector3 d = a.center - b.center;
            var axes = new List<Vector3>(15);
            axes.AddRange(a.axes);
            axes.AddRange(b.axes);
            foreach (Vector3 u in a.axes)
                foreach (Vector3 v in b.axes)
                {
                    Vector3 c = Vector3.Cross(u, v);
                    if (c.sqrMagnitude > 1e-6f) axes.Add(c.normalized);
                }
            for (int i = 0; i < axes.Count; i++)
            {
                float dist = Vector3.Dot(d, axes[i]);
                float o = a.Radius(axes[i]) + b.Radius(axes[i]) - Mathf.Abs(dist);
                if (o <= 0f) return false;
                if ((i < 6 ? o : o * 1.05f) < depth)
                {
                    depth = o;
                    normal = dist >= 0f ? axes[i] : -axes[i];
                }
            }
            return true;
        }

        internal static List<Collider> Colliders() { return Host.Active<Collider>().FindAll(c => c.enabled); }

        #endregion

        #region Step

        // Pushes own (and the object mover) out of every solid collider of the given list.
        internal static CollisionFlags Resolve(List<Collider> colliders, Collider own, Transform mover, Func<Collider, bool> isOwn, Action<Collider, Vector3> touched)
        {
            CollisionFlags flags = CollisionFlags.None;
            for (int pass = 0; pass < 3; pass++)
            {
                bool moved = false;
                foreach (Collider other in colliders)
                {
                    if (other.isTrigger || isOwn(other) || ignored[own.gameObject.layer, other.gameObject.layer]) continue;
                    if (!own.GetBox(out Box a) || !other.GetBox(out Box b) || !Overlap(a, b, out Vector3 n, out float depth)) continue;
                    mover.position += n * depth;
                    moved = true;
                    flags |= n.y > 0.5f ? CollisionFlags.Below : n.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
                    touched?.Invoke(other, n);
                }
                if (!moved) break;
            }
            return flags;
        }

        internal static void Step(float dt)
        {
            var contactsNow = new HashSet<(Collider, Collider)>();
            var triggersNow = new HashSet<(Collider, Collider)>();
            var events = new List<Action>();
            List<Collider> all = Colliders();
            foreach (Rigidbody rb in Host.Active<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                rb.Integrate(dt);
                Vector3 before = rb.velocity;
                rb.transform.position += rb.velocity * dt;
                foreach (Collider own in all.FindAll(c => c.attachedRigidbody == rb))
                {
                    if (!own.isTrigger)
                        Resolve(all, own, rb.transform, c => c.attachedRigidbody == rb, (other, n) =>
                        {
                            float into = Vector3.Dot(rb.velocity, n);
                            if (into < 0f) rb.velocity -= n * into;
                            if (!contactsNow.Add((own, other)) || contacts.Contains((own, other))) return;
                            Vector3 rel = before - (other.attachedRigidbody != null ? other.attachedRigidbody.velocity : Vector3.zero);
                            own.GetBox(out Box box);
                            Vector3 point = box.center - n * box.Radius(n);
                            events.Add(() => Report(own, other, rel, point, n));
                        });
                    foreach (Collider other in all)
                    {
                        if (other.attachedRigidbody == rb || !(own.isTrigger || other.isTrigger) || ignored[own.gameObject.layer, other.gameObject.layer]) continue;
                        if (!own.GetBox(out Box a) || !other.GetBox(out Box b) || !Overlap(a, b, out Vector3 n, out float depth)) continue;
                        if (triggersNow.Add((own, other)) && !triggers.Contains((own, other)))
                            events.Add(() => { Body(own).SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver); Body(other).SendMessage("OnTriggerEnter", own, SendMessageOptions.DontRequireReceiver); });
                    }
                }
            }
            contacts = contactsNow;
            triggers = triggersNow;
            foreach (Action e in events) e();
        }

        static GameObject Body(Collider c) { return c.attachedRigidbody != null ? c.attachedRigidbody.gameObject : c.gameObject; }

        static void Report(Collider own, Collider other, Vector3 rel, Vector3 point, Vector3 n)
        {
            Body(own).SendMessage("OnCollisionEnter", new Collision { relativeVelocity = rel, collider = other, contacts = new[] { new ContactPoint { point = point, normal = n, thisCollider = own, otherCollider = other } } }, SendMessageOptions.DontRequireReceiver);
            Body(other).SendMessage("OnCollisionEnter", new Collision { relativeVelocity = rel, collider = own, contacts = new[] { new ContactPoint { point = point, normal = -n, thisCollider = other, otherCollider = own } } }, SendMessageOptions.DontRequireReceiver);
        }

        #endregion
    }
}
