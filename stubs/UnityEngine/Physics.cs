// Stand-in for the Unity engine's physics and navigation (colliders, Rigidbody, Physics, NavMeshAgent). No dynamics:
// forces do nothing and a rigidbody moves its transform when told to. Rays hit the active, enabled colliders of the
// loaded scenes (box, sphere and capsule by their shape, a mesh by its bounds), nearest first; each physics step sends
// OnTriggerEnter/OnTriggerExit where a trigger and another collider, one of them on a rigidbody, come to overlap or part.
// A navigation agent walks straight to its destination at its speed (the missing nav mesh taken to cover the whole
// scene), stepped by the player loop through Simulation.Update.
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
        public float distance { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public class Collider : Component
    {
        // Every collider made, scene's and prefab's; Physics keeps the live ones of the scenes.
        internal static readonly List<Collider> s_All = new List<Collider>();

        public Collider()
        {
            s_All.Add(this);
        }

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

        // Where the ray enters this collider within maxDistance, as its distance along the ray; a ray that starts
        // inside misses, as in the engine. A collider without a shape of its own is taken by its bounds.
        internal virtual bool Cast(Ray ray, float maxDistance, out float distance)
        {
            Bounds b = bounds;
            return CastBox(ray.origin, ray.direction, b.min, b.max, maxDistance, out distance);
        }

        // The slab test of a ray (origin o, direction d, not needed unit) against the box min..max.
        internal static bool CastBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, float maxDistance, out float distance)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-12f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i];
                float t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0f && near <= maxDistance;
        }

        // Where the ray (unit direction) enters a sphere.
        internal static bool CastSphere(Ray ray, Vector3 center, float radius, out float distance)
        {
            Vector3 m = ray.origin - center;
            float b = Vector3.Dot(m, ray.direction);
            float c = Vector3.Dot(m, m) - radius * radius;
            float disc = b * b - c;
            distance = disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
            return disc >= 0f && distance >= 0f;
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

        // The box in its own space: the ray taken there keeps its length scale, so the distance holds in the world.
        internal override bool Cast(Ray ray, float maxDistance, out float distance)
        {
            Matrix4x4 m = transform.worldToLocalMatrix;
            Vector3 half = size * 0.5f;
            return CastBox(m.MultiplyPoint3x4(ray.origin), m.MultiplyVector(ray.direction), center - half, center + half, maxDistance, out distance);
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

        // The engine scales the radius by the largest axis of the transform's scale.
        internal override bool Cast(Ray ray, float maxDistance, out float distance)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return CastSphere(ray, transform.TransformPoint(center), r, out distance) && distance <= maxDistance;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        public override Bounds bounds
        {
            get
            {
                Vector3 e = new Vector3(radius, radius, radius);
                e[direction] = Math.Max(height * 0.5f, radius);
                return WorldBounds(center, e);
            }
        }

        // A cylinder along the axis (x, y or z by direction) closed by two half spheres: the radius scaled by the larger
        // of the two other axes, the height by the axis's own scale.
        internal override bool Cast(Ray ray, float maxDistance, out float distance)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s[(direction + 1) % 3]), Math.Abs(s[(direction + 2) % 3]));
            float half = Math.Max(height * 0.5f * Math.Abs(s[direction]) - r, 0f);
            Vector3 local = Vector3.zero;
            local[direction] = 1f;
            Vector3 axis = (transform.rotation * local).normalized;
            Vector3 p0 = transform.TransformPoint(center) - axis * half;
            distance = float.PositiveInfinity;
            float t;
            // The side: the ray and the axis taken across the axis.
            Vector3 m = ray.origin - p0;
            Vector3 dp = ray.direction - axis * Vector3.Dot(ray.direction, axis);
            Vector3 mp = m - axis * Vector3.Dot(m, axis);
            float a = Vector3.Dot(dp, dp);
            float b = Vector3.Dot(mp, dp);
            float c = Vector3.Dot(mp, mp) - r * r;
            if (a > 1E-12f && b * b - a * c >= 0f)
            {
                t = (-b - (float)Math.Sqrt(b * b - a * c)) / a;
                float along = Vector3.Dot(m + ray.direction * t, axis);
                if (t >= 0f && along >= 0f && along <= 2f * half)
                {
                    distance = t;
                }
            }
            // The ends.
            if (CastSphere(ray, p0, r, out t))
            {
                distance = Math.Min(distance, t);
            }
            if (CastSphere(ray, p0 + axis * (2f * half), r, out t))
            {
                distance = Math.Min(distance, t);
            }
            return !float.IsPositiveInfinity(distance) && distance <= maxDistance;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        // The world box around the mesh's vertices (a point at the transform without a mesh).
        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null || sharedMesh.vertices.Length == 0)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Matrix4x4 m = transform.localToWorldMatrix;
                Bounds b = new Bounds(m.MultiplyPoint3x4(sharedMesh.vertices[0]), Vector3.zero);
                foreach (Vector3 v in sharedMesh.vertices)
                {
                    b.Encapsulate(m.MultiplyPoint3x4(v));
                }
                return b;
            }
        }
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
        // Every layer but Ignore Raycast (2), as the engine's default mask.
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers);
        }

        // Each collider the ray enters, nearest first (the engine leaves the order open; nearest first is one of its orders).
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in ActiveColliders())
            {
                float distance;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(ray, maxDistance, out distance))
                {
                    RaycastHit hit = new RaycastHit();
                    hit.collider = c;
                    hit.distance = distance;
                    hit.point = ray.origin + ray.direction * distance;
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // The enabled colliders on active objects of the loaded scenes.
        internal static List<Collider> ActiveColliders()
        {
            Collider.s_All.RemoveAll(c => c.m_Destroyed || c.gameObject == null);
            return Collider.s_All.FindAll(c => c.enabled && c.gameObject.activeInHierarchy && !c.transform.root.gameObject.m_IsPrefab);
        }

        // The pairs of a trigger and another collider that overlapped at the last step.
        private static readonly HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();

        // One physics step, after the scripts' FixedUpdate: a pair of a trigger and another collider, one of them on a
        // rigidbody (its own object's or an ancestor's), whose bounds come to overlap gets OnTriggerEnter on both objects,
        // and OnTriggerExit when they part. A pair gone with a collider disabled or destroyed ends without a message,
        // as in the engine.
        internal static void Step()
        {
            List<Collider> colliders = ActiveColliders();
            HashSet<Collider> present = new HashSet<Collider>(colliders);
            Dictionary<Collider, Bounds> bounds = new Dictionary<Collider, Bounds>();
            foreach (Collider c in colliders)
            {
                bounds[c] = c.bounds;
            }
            HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider a = colliders[i];
                bool movingA = Attached(a) != null;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !(movingA || Attached(b) != null)
                        || !Overlap(bounds[a], bounds[b]))
                    {
                        continue;
                    }
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
                    touching.Add(pair);
                    if (!s_Touching.Contains(pair) && !s_Touching.Contains(new KeyValuePair<Collider, Collider>(b, a)))
                    {
                        Send(pair, "OnTriggerEnter");
                    }
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in s_Touching)
            {
                if (!touching.Contains(pair) && !touching.Contains(new KeyValuePair<Collider, Collider>(pair.Value, pair.Key))
                    && present.Contains(pair.Key) && present.Contains(pair.Value))
                {
                    Send(pair, "OnTriggerExit");
                }
            }
            s_Touching.Clear();
            s_Touching.UnionWith(touching);
        }

        private static Rigidbody Attached(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                foreach (Component r in t.gameObject.m_Components)
                {
                    if (r is Rigidbody)
                    {
                        return (Rigidbody)r;
                    }
                }
            }
            return null;
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y
                && a.min.z <= b.max.z && a.max.z >= b.min.z;
        }

        // Each collider's object hears of the other collider.
        private static void Send(KeyValuePair<Collider, Collider> pair, string message)
        {
            pair.Key.gameObject.SendMessage(message, pair.Value, SendMessageOptions.DontRequireReceiver);
            if (pair.Key != null && pair.Value != null)
            {
                pair.Value.gameObject.SendMessage(message, pair.Key, SendMessageOptions.DontRequireReceiver);
            }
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
