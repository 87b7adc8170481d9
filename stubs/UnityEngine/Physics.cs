/*
 * Stand-in for Unity's physics and navigation, as plain as src/ needs: colliders are axis-aligned
 * boxes (scale applies, rotation doesn't), rays hit the nearest non-trigger box, trigger messages
 * come from overlapping boxes (StandIn), a Rigidbody's velocity moves it with no gravity, and a
 * NavMeshAgent walks straight to its destination.
 */
using System.Linq;

namespace UnityEngine
{
    internal struct Box
    {
        public Vector3 Min, Max;

        public Box(Vector3 center, Vector3 size)
        {
            Vector3 half = new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), System.Math.Abs(size.z)) / 2;
            Min = center - half;
            Max = center + half;
        }

        public bool Intersects(Box o)
        {
            return Min.x <= o.Max.x && Max.x >= o.Min.x && Min.y <= o.Max.y && Max.y >= o.Min.y && Min.z <= o.Max.z && Max.z >= o.Min.z;
        }

        public bool Contains(Vector3 p)
        {
            return p.x >= Min.x && p.x <= Max.x && p.y >= Min.y && p.y <= Max.y && p.z >= Min.z && p.z <= Max.z;
        }

        /// <summary>The distance along the ray where it enters the box, or -1.</summary>
        public float Enter(Vector3 origin, Vector3 direction)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] lo = { Min.x, Min.y, Min.z }, hi = { Max.x, Max.y, Max.z };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Size { get { return Vector3.one; } }
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal Box Bounds { get { return new Box(transform.TransformPoint(Center), Vector3.Scale(transform.lossyScale, Size)); } }

        public override string Describe() { return (enabled ? "" : "disabled ") + (isTrigger ? "trigger" : ""); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Size { get { return size; } }
        internal override Vector3 Center { get { return center; } }
    }

    /// <summary>No gravity: always grounded; Move moves the transform.</summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2;
        private Vector3 _velocity;
        private int _moveFrame = -10;

        internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
        public bool isGrounded { get { return true; } }

        /// <summary>The last move over its frame, for that frame and the next.</summary>
        public Vector3 velocity { get { return Time.frameCount - _moveFrame <= 1 ? _velocity : Vector3.zero; } }

        public void Move(Vector3 motion)
        {
            transform.position += motion;
            _velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            _moveFrame = Time.frameCount;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct Ray { }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.MaxValue);
        }

        /// <summary>The nearest enabled, non-trigger box the ray enters within maxDistance; a box holding the origin is skipped.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (Collider c in StandIn.SceneComponents().OfType<Collider>().Where(c => c.enabled && !c.isTrigger))
            {
                Box box = c.Bounds;
                float t = box.Contains(origin) ? -1 : box.Enter(origin, d);
                if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { distance = t, point = origin + d * t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>Mass 1; a force changes the velocity over one physics step; the velocity moves it each step.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;

        public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
        public void AddRelativeForce(float x, float y, float z) { AddForce(transform.rotation * new Vector3(x, y, z)); }
        public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.deltaTime; }

        private void FixedUpdate() { transform.position += velocity * Time.deltaTime; }

        public override string Describe() { return "velocity " + velocity; }
    }

    namespace AI
    {
        public class NavMeshAgent : Behaviour
        {
            public float speed = 3.5f;
            public Vector3 destination;
            private bool _hasDestination;

            public bool SetDestination(Vector3 target)
            {
                destination = target;
                _hasDestination = true;
                return true;
            }

            private void FixedUpdate()
            {
                Vector3 toGo = destination - transform.position;
                float step = speed * Time.deltaTime;
                if (_hasDestination)
                {
                    transform.position = toGo.magnitude <= step ? destination : transform.position + toGo.normalized * step;
                }
            }

            public override string Describe() { return "speed " + speed + (_hasDestination ? " to " + destination : ""); }
        }

        public struct NavMeshHit
        {
            public Vector3 position;
        }

        /// <summary>No mesh: every point is on it.</summary>
        public static class NavMesh
        {
            public const int AllAreas = -1;

            public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
            {
                hit = new NavMeshHit { position = sourcePosition };
                return true;
            }
        }
    }

    namespace SceneManagement
    {
        /// <summary>Only needs to exist: src/ names the namespace and loads scenes through Application.</summary>
        public static class SceneManager { }
    }
}
