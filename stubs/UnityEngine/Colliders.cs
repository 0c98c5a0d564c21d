// Stand-in for the Unity engine (not the engine): Rigidbody and the colliders, each taken as a box
// oriented and scaled by its transform. Written from what the game calls and the engine's public
// documentation.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        /// <summary>
        /// centerOfMass starts at zero until it is set, unlike Unity, which computes it from the
        /// attached colliders.
        /// </summary>
        public Vector3 centerOfMass { get; set; }
        [NonSerialized] Vector3 pendingAcceleration;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        // Gravity, forces, wheel torque and drag for one step; frozen axes do not move.
        internal void Integrate(float dt)
        {
            Vector3 v = velocity + pendingAcceleration * dt;
            pendingAcceleration = Vector3.zero;
            if (useGravity) v += Physics.gravity * dt;
            // The push is added whether or not the wheel touches anything, whereas in Unity a
            // wheel drives its body only while it is on the ground.
            foreach (WheelCollider w in GetComponentsInChildren<WheelCollider>())
                if (w.enabled && w.attachedRigidbody == this)
                    v += Quaternion.AngleAxis(w.steerAngle, w.transform.up) * w.transform.forward * (w.motorTorque / Mathf.Max(w.radius, 0.01f) / mass * dt);
            v *= Mathf.Clamp01(1f - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            velocity = v;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                if (!GetBox(out Box b)) return new Bounds(transform.position, Vector3.zero);
                return new Bounds(b.center, new Vector3(b.Radius(Vector3.right), b.Radius(Vector3.up), b.Radius(Vector3.forward)) * 2f);
            }
        }

        internal virtual bool GetBox(out Box box)
        {
            box = default(Box);
            return false;
        }

        internal Box LocalBox(Vector3 center, Vector3 size)
        {
            return new Box(transform.TransformPoint(center), transform.rotation, Vector3.Scale(size, transform.lossyScale));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool GetBox(out Box box)
        {
            box = LocalBox(center, size);
            return true;
        }
    }

    // A capsule is taken as the box around it.
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override bool GetBox(out Box box)
        {
            Vector3 size = Vector3.one * (2f * radius);
            size[direction] = Mathf.Max(height, 2f * radius);
            box = LocalBox(center, size);
            return true;
        }
    }

    // A mesh is taken as its renderer's bounds.
    public class MeshCollider : Collider
    {
        internal override bool GetBox(out Box box)
        {
            Renderer r = GetComponent<Renderer>();
            box = r == null ? default(Box) : new Box(r.bounds.center, Quaternion.identity, r.bounds.size);
            return r != null;
        }
    }

    // No volume of its own: its motor torque pushes its Rigidbody along its forward turned by
    // steerAngle.
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float motorTorque { get; set; }
        public float steerAngle { get; set; }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }

        internal override bool GetBox(out Box box)
        {
            // The controller stays upright whatever its transform's rotation.
            box = new Box(transform.position + Vector3.Scale(center, transform.lossyScale), Quaternion.identity,
                          Vector3.Scale(new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius), transform.lossyScale));
            return true;
        }

        // Moves, then steps out of solid colliders; CollidedBelow when it stands on something.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            transform.position += motion;
            CollisionFlags flags = Physics.Resolve(Physics.Colliders(), this, transform, c => c.transform.IsChildOf(transform) || c.attachedRigidbody != null && c.attachedRigidbody == attachedRigidbody, null);
            velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }
    }
}
