// Stand-in for the Unity engine (UnityEngine): plain physics. Colliders are boxes or spheres around
// their transform; a Rigidbody moves by its velocity; each fixed step, overlapping pairs where one
// side has a Rigidbody get OnTrigger* (either is a trigger) or OnCollision* messages; rays test
// enabled colliders on the layer mask. Bodies with gravity rest on the ground plane y = 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public struct LayerMask
    {
        /// <summary>
        /// The layer names are fixed here, unlike Unity, where they come from the project's Tags
        /// and Layers settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "PlayerCar", "AICar", "NPC", "Road", "Building", "Minimap", "Ground", "Ragdoll" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names.Length; i++) if (names[i] == layerName && layerName != "") return i;
            return -1;
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal virtual Vector3 HalfSize { get { return Vector3.one * 0.5f; } }
        internal virtual bool IsSphere { get { return false; } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal Vector3 WorldHalf
        {
            get
            {
                Vector3 s = transform.lossyScale, h = HalfSize;
                h = new Vector3(Mathf.Abs(h.x * s.x), Mathf.Abs(h.y * s.y), Mathf.Abs(h.z * s.z));
                if (IsSphere) { float r = Mathf.Max(h.x, h.y, h.z); return new Vector3(r, r, r); }
                Quaternion q = transform.rotation;
                Vector3 ax = q * new Vector3(h.x, 0, 0), ay = q * new Vector3(0, h.y, 0), az = q * new Vector3(0, 0, h.z);
                return new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            }
        }
        public Bounds bounds { get { return new Bounds(WorldCenter, WorldHalf * 2f); } }
        internal bool Live { get { return enabled && !destroyed && gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy; } }
        public Vector3 ClosestPointOnBounds(Vector3 p) { return bounds.ClosestPoint(p); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 HalfSize { get { return new Vector3(radius, radius, radius); } }
        internal override bool IsSphere { get { return true; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        /// <summary>
        /// A capsule is tested here as a box of these half sizes, unlike Unity, where its ends are
        /// rounded.
        /// </summary>
        internal override Vector3 HalfSize { get { return new Vector3(radius, height * 0.5f, radius); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;
        [System.NonSerialized] Vector3 force, impulse;
        [System.NonSerialized] bool sleeping;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: impulse += f / mass; break;
                default: impulse += f; break;
            }
        }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddForceAtPosition(Vector3 f, Vector3 position) { AddForceAtPosition(f, position, ForceMode.Force); }
        public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode)
        {
            AddForce(f, mode);
            Vector3 arm = position - transform.position;
            // Torque here is the cross product with a fixed scale, divided only by mass, unlike
            // Unity, which uses the body's inertia tensor and centre of mass.
            angularVelocity += Vector3.Cross(arm, f) * (mode == ForceMode.Force || mode == ForceMode.Impulse ? 1f / mass : 1f) * 0.01f;
        }
        public void AddTorque(Vector3 t) { angularVelocity += t / mass * Time.fixedDeltaTime; }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion q) { transform.rotation = q; }
        public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() { return sleeping; }

        internal void Integrate(float dt)
        {
            // A body here sleeps only after Sleep is called, unlike Unity, which also puts slow
            // bodies to sleep on its own.
            if (isKinematic || sleeping) { force = impulse = Vector3.zero; return; }
            Vector3 v = velocity + impulse + force * dt;
            if (useGravity) v += Physics.gravity * dt;
            v *= Mathf.Clamp01(1f - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            velocity = v;
            force = impulse = Vector3.zero;
            Vector3 p = transform.position + velocity * dt;
            // Unity has no built-in ground plane; here any body with gravity is held at
            // groundHeight and its vertical velocity is set to zero.
            if (useGravity && p.y < Physics.groundHeight) { p.y = Physics.groundHeight; velocity = new Vector3(velocity.x, 0, velocity.z); }
            transform.position = p;
            Vector3 w = angularVelocity;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            angularVelocity = w * Mathf.Clamp01(1f - angularDrag * dt);
            if (angularVelocity.sqrMagnitude > 0f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity.normalized) * transform.rotation;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static float groundHeight = 0f;
        public const int DefaultRaycastLayers = -5;
        static readonly HashSet<long> touching = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void Clear() { touching.Clear(); pairs.Clear(); }

        static List<Collider> Colliders()
        {
            List<Collider> l = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is Collider col && col.Live) l.Add(col);
            return l;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca = a.WorldCenter, cb = b.WorldCenter, ha = a.WorldHalf, hb = b.WorldHalf;
            if (a.IsSphere && b.IsSphere) return (ca - cb).sqrMagnitude <= (ha.x + hb.x) * (ha.x + hb.x);
            if (a.IsSphere || b.IsSphere)
            {
                Collider s = a.IsSphere ? a : b, box = a.IsSphere ? b : a;
                Vector3 c = s.WorldCenter, p = box.bounds.ClosestPoint(c);
                return (p - c).sqrMagnitude <= s.WorldHalf.x * s.WorldHalf.x;
            }
            return Mathf.Abs(ca.x - cb.x) <= ha.x + hb.x && Mathf.Abs(ca.y - cb.y) <= ha.y + hb.y && Mathf.Abs(ca.z - cb.z) <= ha.z + hb.z;
        }

        static void Send(Collider to, string message, object arg)
        {
            if (to.destroyed || to.gameObject == null) return;
            Rigidbody rb = to.attachedRigidbody;
            SendTo(to.gameObject, message, arg);
            if (rb != null && rb.gameObject != to.gameObject) SendTo(rb.gameObject, message, arg);
        }
        static void SendTo(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken && go.activeInHierarchy)
                    Engine.Call(mb, message, new object[] { arg });
        }

        static Collision MakeCollision(Collider self, Collider other, Vector3 point)
        {
            Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
            Vector3 vs = rs == null ? Vector3.zero : rs.velocity, vo = ro == null ? Vector3.zero : ro.velocity;
            Vector3 n = (self.WorldCenter - other.WorldCenter).normalized;
            return new Collision
            {
                collider = other, rigidbody = ro, relativeVelocity = vo - vs,
                contacts = new[] { new ContactPoint { point = point, normal = n, thisCollider = self, otherCollider = other } }
            };
        }

        /// <summary>One fixed step: moves the bodies, then sends the contact messages.</summary>
        public static void Simulate(float dt)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null) rb.Integrate(dt);
            }
            List<Collider> cols = Colliders();
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (!Overlap(a, b)) continue;
                    long key = Key(a, b);
                    now.Add(key);
                    pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool first = !touching.Contains(key);
                    if (trigger)
                    {
                        Send(a, first ? "OnTriggerEnter" : "OnTriggerStay", b);
                        Send(b, first ? "OnTriggerEnter" : "OnTriggerStay", a);
                    }
                    else
                    {
                        // Overlapping non-trigger colliders only get messages here, unlike Unity,
                        // which also pushes the bodies apart and changes their velocities.
                        Vector3 point = a.bounds.ClosestPoint(b.WorldCenter);
                        Send(a, first ? "OnCollisionEnter" : "OnCollisionStay", MakeCollision(a, b, point));
                        Send(b, first ? "OnCollisionEnter" : "OnCollisionStay", MakeCollision(b, a, point));
                    }
                }
            foreach (long key in touching)
            {
                if (now.Contains(key)) continue;
                KeyValuePair<Collider, Collider> p;
                if (!pairs.TryGetValue(key, out p)) continue;
                pairs.Remove(key);
                if (p.Key.destroyed || p.Value.destroyed) continue;
                bool trigger = p.Key.isTrigger || p.Value.isTrigger;
                if (trigger) { Send(p.Key, "OnTriggerExit", p.Value); Send(p.Value, "OnTriggerExit", p.Key); }
                else
                {
                    Send(p.Key, "OnCollisionExit", MakeCollision(p.Key, p.Value, p.Key.WorldCenter));
                    Send(p.Value, "OnCollisionExit", MakeCollision(p.Value, p.Key, p.Value.WorldCenter));
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            Ray ray = new Ray(origin, direction);
            bool any = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // As in Unity, a ray that starts inside a collider does not hit that collider.
                if (c.IsSphere ? (origin - c.WorldCenter).sqrMagnitude < c.WorldHalf.x * c.WorldHalf.x : c.bounds.Contains(origin)) continue;
                float d;
                if (c.IsSphere)
                {
                    Vector3 oc = ray.origin - c.WorldCenter;
                    float r = c.WorldHalf.x, bq = Vector3.Dot(oc, ray.direction), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
                    if (disc < 0f) continue;
                    d = -bq - Mathf.Sqrt(disc);
                    if (d < 0f) d = 0f;
                }
                else if (!c.bounds.IntersectRay(ray, out d)) continue;
                if (d < 0f) d = 0f;
                if (d > maxDistance || (any && d >= hit.distance)) continue;
                Vector3 p = ray.GetPoint(d);
                // The normal here points from the collider's centre to the hit point, unlike
                // Unity, where it is the surface normal, so on a box face it is usually slanted.
                hit = new RaycastHit { point = p, distance = d, collider = c, normal = (p - c.WorldCenter).normalized };
                any = true;
            }
            return any;
        }
    }
}
