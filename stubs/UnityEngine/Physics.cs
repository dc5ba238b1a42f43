// Stand-in for the Unity engine's physics and navigation (colliders, Rigidbody, Physics, NavMeshAgent). No physics
// world: rays hit nothing, forces do nothing; a rigidbody moves its transform when told to, and a navigation agent walks
// straight to its destination at its speed (the missing nav mesh taken to cover the whole scene), stepped by the player
// loop through Simulation.Update.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // The world box that holds a local box (center, half size) of this collider's transform.
        internal Bounds WorldBounds(Vector3 center, Vector3 extents)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 e = new Vector3(
                Math.Abs(m.m00) * extents.x + Math.Abs(m.m01) * extents.y + Math.Abs(m.m02) * extents.z,
                Math.Abs(m.m10) * extents.x + Math.Abs(m.m11) * extents.y + Math.Abs(m.m12) * extents.z,
                Math.Abs(m.m20) * extents.x + Math.Abs(m.m21) * extents.y + Math.Abs(m.m22) * extents.z);
            return new Bounds(m.MultiplyPoint3x4(center), e * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get { return WorldBounds(center, size * 0.5f); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            get { return WorldBounds(center, new Vector3(radius, radius, radius)); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        private bool m_Sleeping;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void AddForce(Vector3 force)
        {
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
        }

        public void Sleep()
        {
            m_Sleeping = true;
        }

        public void WakeUp()
        {
            m_Sleeping = false;
        }
    }

    public sealed class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return new RaycastHit[0];
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            return new RaycastHit[0];
        }
    }

    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        LowQualityObstacleAvoidance = 1,
        MedQualityObstacleAvoidance = 2,
        GoodQualityObstacleAvoidance = 3,
        HighQualityObstacleAvoidance = 4,
    }

    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> s_Agents = new List<NavMeshAgent>();

        private bool m_HasPosition;
        private Vector3 m_Position;
        private bool m_HasPath;
        private Vector3 m_Destination;
        private bool m_Stopped;
        private bool m_UpdatePosition = true;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool updateRotation { get; set; } = true;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled; }
        }

        // While false, the agent walks on its own (nextPosition) and leaves the transform to the scripts; set true again,
        // it walks on from where the transform is.
        public bool updatePosition
        {
            get { return m_UpdatePosition; }
            set
            {
                if (value && !m_UpdatePosition)
                {
                    m_HasPosition = false;
                }
                m_UpdatePosition = value;
            }
        }

        public Vector3 nextPosition
        {
            get { return Position; }
            set
            {
                m_Position = value;
                m_HasPosition = true;
            }
        }

        private Vector3 Position
        {
            get
            {
                if (m_UpdatePosition || !m_HasPosition)
                {
                    m_Position = transform.position;
                    m_HasPosition = true;
                }
                return m_Position;
            }
        }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(Position, m_Destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            if (!s_Agents.Contains(this))
            {
                s_Agents.Add(this);
            }
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_Position = newPosition;
            m_HasPosition = true;
            m_HasPath = false;
            return true;
        }

        public void Stop()
        {
            m_Stopped = true;
        }

        public void Resume()
        {
            m_Stopped = false;
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (NavMeshAgent a in s_Agents.ToArray())
            {
                if (a == null)
                {
                    s_Agents.Remove(a);
                }
                else if (a.isActiveAndEnabled)
                {
                    a.Step(deltaTime);
                }
            }
        }

        private void Step(float deltaTime)
        {
            if (!m_HasPath || m_Stopped)
            {
                return;
            }
            Vector3 from = Position;
            Vector3 to = Vector3.MoveTowards(from, m_Destination, speed * deltaTime);
            Vector3 d = m_Destination - from;
            if (d.magnitude <= stoppingDistance)
            {
                return;
            }
            m_Position = to;
            if (m_UpdatePosition)
            {
                transform.position = to;
            }
            Vector3 flat = new Vector3(d.x, 0f, d.z);
            if (updateRotation && flat.sqrMagnitude > 1E-06f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }

    // The per-frame part of the engine's simulation that the stand-in keeps: legacy animation time and agent walking.
    // The player loop calls it once a frame, after the scripts' Update.
    internal static class Simulation
    {
        internal static void Update(float deltaTime)
        {
            Animation.UpdateAll(deltaTime);
            NavMeshAgent.UpdateAll(deltaTime);
        }
    }
}
