// A stand-in for the Unity engine: bodies, colliders, rays and the camera. It computes no contacts:
// the host hands them in as Collisions.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public float mass = 1f;
        private bool m_kinematic;

        // A kinematic body stands still.
        public bool isKinematic
        {
            get { return m_kinematic; }
            set { m_kinematic = value; if (value) { velocity = Vector3.zero; angularVelocity = Vector3.zero; } }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!m_kinematic) velocity = velocity + Push(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (!m_kinematic) angularVelocity = angularVelocity + Push(torque, mode);
        }

        // A force acts for one physics step, an impulse at once.
        private Vector3 Push(Vector3 force, ForceMode mode)
        {
            return force / mass * (mode == ForceMode.Force ? Host.FixedStep : 1f);
        }

        // One physics step: the body moves and turns by its velocities, slowed by its drag. No gravity.
        internal void Step()
        {
            if (m_kinematic) return;
            transform.position = transform.position + velocity * Host.FixedStep;
            transform.Rotate(angularVelocity * Host.FixedStep * (180f / (float)Math.PI), Space.World);
            velocity = velocity * Math.Max(0f, 1f - drag * Host.FixedStep);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        // The box about the object's place that Physics.Raycast tests.
        public Vector3 size = Vector3.one;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        // The host's: a contact with the other collider at that point.
        public Collision(Collider other, Vector3 point)
        {
            collider = other;
            contacts = new ContactPoint[] { new ContactPoint { point = point } };
        }

        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        // The nearest enabled collider of an active object that the ray passes through. Rays here all
        // point along +z, as Camera.ScreenPointToRay gives them.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject o in Host.s_objects)
            {
                Collider box = o.GetComponent<Collider>();
                if (!o.m_active || box == null || !box.enabled) continue;
                Vector3 at = o.transform.position - ray.origin, half = box.size / 2f;
                if (Math.Abs(at.x) <= half.x && Math.Abs(at.y) <= half.y && at.z + half.z >= 0f && at.z - half.z < nearest)
                {
                    nearest = at.z - half.z;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60f;

        // The camera of the object tagged MainCamera.
        public static Camera main
        {
            get
            {
                GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
                return tagged.Length > 0 ? tagged[0].GetComponent<Camera>() : null;
            }
        }

        // Plainly: the screen's pixels are the world's x and y, and the ray points along +z.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, pos.y, transform.position.z), new Vector3(0f, 0f, 1f));
        }
    }
}
