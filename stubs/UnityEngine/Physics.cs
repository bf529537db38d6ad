// Stand-in for the Unity engine: rigidbodies and colliders hold their state, with no simulation;
// the host delivers collisions (EngineHost.Collide / Trigger). Ray and sphere casts test the
// scene's SphereColliders by geometry. Written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        // A force acts for one physics step: the velocity changes by force / mass * step.
        public void AddForce(Vector3 force)
        {
            // In this stub the velocity changes at once, while Unity's AddForce applies the force
            // during the next physics step. The constraints are also ignored here.
            if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        PhysicMaterial mMaterial;

        public PhysicMaterial sharedMaterial { get { return mMaterial; } set { mMaterial = value; } }

        public PhysicMaterial material
        {
            // Unity gives the collider its own copy of a shared material; this stub returns the
            // shared material itself and creates one only when none is set.
            get { return mMaterial ?? (mMaterial = new PhysicMaterial()); }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class MeshCollider : Collider { }

    public class Collision
    {
        readonly GameObject mOther;

        public Collision(GameObject other) { mOther = other; }

        /// <summary>
        /// This stub returns the first Collider on the other object, whereas Unity reports the
        /// collider that took part in the contact.
        /// </summary>
        public Collider collider { get { return mOther.GetComponent<Collider>(); } }
        public GameObject gameObject { get { return mOther; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 mDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            mDirection = direction.normalized;
        }

        public Vector3 direction { get { return mDirection; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return SphereCast(origin, 0, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return SphereCast(ray.origin, 0, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // Sweeps a sphere (radius 0 for a ray) along the direction and reports the nearest
        // SphereCollider it meets; colliders it starts inside or touching are not hit, as in Unity.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (GameObject go in Engine.sObjects.ToArray())
            {
                if (!go.activeInHierarchy || go.mDestroyed || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (SphereCollider sphere in go.GetComponents<SphereCollider>())
                {
                    if (!sphere.enabled) continue;
                    Vector3 c = sphere.WorldCenter;
                    float r = sphere.WorldRadius + radius;
                    Vector3 toStart = origin - c;
                    float startDistance = toStart.sqrMagnitude - r * r;
                    if (startDistance <= 0) continue;
                    float b = Vector3.Dot(toStart, dir);
                    float disc = b * b - startDistance;
                    if (disc < 0) continue;
                    float t = -b - (float)Math.Sqrt(disc);
                    if (t < 0 || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                    Vector3 normal = (origin + dir * t - c).normalized;
                    hitInfo = new RaycastHit { distance = t, normal = normal, point = c + normal * sphere.WorldRadius, collider = sphere };
                    found = true;
                }
            }
            return found;
        }
    }
}
