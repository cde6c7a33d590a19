// Stand-in for Unity's physics (UnityEngine): rigid bodies that integrate their velocity each fixed
// step, colliders and contacts. There is no solver: no gravity, no contacts found; the host delivers them.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        Vector3? moveTarget;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 target) => moveTarget = target;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += mode switch
            {
                ForceMode.VelocityChange => force,
                ForceMode.Impulse => force / mass,
                ForceMode.Acceleration => force * Time.fixedDeltaTime,
                _ => force / mass * Time.fixedDeltaTime,
            };
        }

        internal void Integrate(float dt)
        {
            bool moved = moveTarget.HasValue;
            if (moved) { position = moveTarget.Value; moveTarget = null; }
            if (isKinematic) return;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            var step = velocity * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
            if (!moved) position += step;
            if ((constraints & RigidbodyConstraints.FreezeRotation) == 0 && angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.Euler(angularVelocity * (dt * Mathf.Rad2Deg)) * transform.rotation;
        }
    }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public PhysicMaterial material, sharedMaterial;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class MeshCollider : Collider { }
    public class Collider2D : Behaviour { public Bounds bounds => new Bounds(transform.position, transform.lossyScale); }
    public class BoxCollider2D : Collider2D { }

    public class Collision
    {
        public Collision(GameObject other, Vector3 relativeVelocity) { gameObject = other; this.relativeVelocity = relativeVelocity; }
        public GameObject gameObject { get; }
        public Vector3 relativeVelocity { get; }
        public Transform transform => gameObject.transform;
        public Collider collider => gameObject.GetComponent<Collider>();
        public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        // No solver: a ray hits nothing.
        public static bool Raycast(Ray ray, out RaycastHit hit) { hit = default; return false; }
    }
}
