// Stands in for UnityEngine physics queries: Ray, RaycastHit, Collider (an oriented box, centre and size in the
// object's local space) and Physics.Raycast (nearest enabled collider of an active object on the ray);
// Rigidbody keeps its settings and nothing is simulated.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get { return m_Direction; }
            set { m_Direction = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + m_Direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        internal bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            var origin = transform.InverseTransformPoint(ray.origin) - m_Center;
            var direction = transform.InverseTransformDirection(ray.direction);
            var scale = transform.lossyScale;
            direction = new Vector3(direction.x / Safe(scale.x), direction.y / Safe(scale.y), direction.z / Safe(scale.z));
            var half = m_Size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; ++axis)
            {
                if (Mathf.Approximately(direction[axis], 0f))
                {
                    if (origin[axis] < -half[axis] || origin[axis] > half[axis])
                    {
                        return false;
                    }
                    continue;
                }
                var t1 = (-half[axis] - origin[axis]) / direction[axis];
                var t2 = (half[axis] - origin[axis]) / direction[axis];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (far < Mathf.Max(near, 0f))
            {
                return false;
            }
            // When the ray starts inside the box, near is negative and the hit is taken at the
            // ray's origin with distance 0, unlike Unity, whose raycasts do not detect a collider
            // that contains the ray's origin.
            var local = origin + direction * Mathf.Max(near, 0f) + m_Center;
            distance = Vector3.Distance(ray.origin, transform.TransformPoint(local));
            return true;
        }

        private static float Safe(float value)
        {
            return Mathf.Approximately(value, 0f) ? 1f : value;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            var found = false;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                float distance;
                if (!collider.enabled || !collider.gameObject.activeInHierarchy || !collider.Intersect(ray, out distance))
                {
                    continue;
                }
                if (!found || distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = collider, distance = distance, point = ray.GetPoint(distance) };
                    found = true;
                }
            }
            return found;
        }
    }

    public sealed class Rigidbody : Component
    {
        [SerializeField] private bool m_UseGravity = true;

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }
    }
}
