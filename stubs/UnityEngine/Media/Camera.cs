// Stands in for UnityEngine.Camera: the enabled cameras (main = the first tagged MainCamera), viewport rect,
// field of view, clip planes, target texture, projection matrix (from those, or as set), and the point conversions
// of a plain pinhole (or orthographic) camera looking along its transform's forward; nothing is rendered.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox,
        Nothing,
    }

    public enum DepthTextureMode
    {
        None,
        Depth,
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private float m_FarClipPlane = 1000f;
        [SerializeField] private float m_Depth;
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] private RenderTexture m_TargetTexture;
        private Matrix4x4 m_CustomProjection;
        private bool m_HasCustomProjection;

        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        public float depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }

        public int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }

        public CameraClearFlags clearFlags
        {
            get { return m_ClearFlags; }
            set { m_ClearFlags = value; }
        }

        public DepthTextureMode depthTextureMode { get; set; }

        public Rect rect
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_HasCustomProjection)
                {
                    return m_CustomProjection;
                }
                var depth = m_FarClipPlane - m_NearClipPlane;
                var m = new Matrix4x4();
                if (m_Orthographic)
                {
                    m.m00 = 1f / (m_OrthographicSize * Aspect);
                    m.m11 = 1f / m_OrthographicSize;
                    m.m22 = -2f / depth;
                    m.m23 = -(m_FarClipPlane + m_NearClipPlane) / depth;
                    m.m33 = 1f;
                    return m;
                }
                var f = 1f / Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
                m.m00 = f / Aspect;
                m.m11 = f;
                m.m22 = -(m_FarClipPlane + m_NearClipPlane) / depth;
                m.m23 = -2f * m_FarClipPlane * m_NearClipPlane / depth;
                m.m32 = -1f;
                return m;
            }
            set
            {
                m_CustomProjection = value;
                m_HasCustomProjection = true;
            }
        }

        private Vector2 TargetSize
        {
            get
            {
                return m_TargetTexture != null
                    ? new Vector2(m_TargetTexture.width, m_TargetTexture.height)
                    : new Vector2(Screen.width, Screen.height);
            }
        }

        public Rect pixelRect
        {
            get
            {
                var size = TargetSize;
                var x0 = Mathf.Clamp01(m_Rect.xMin) * size.x;
                var y0 = Mathf.Clamp01(m_Rect.yMin) * size.y;
                var x1 = Mathf.Clamp01(m_Rect.xMax) * size.x;
                var y1 = Mathf.Clamp01(m_Rect.yMax) * size.y;
                return new Rect(x0, y0, x1 - x0, y1 - y0);
            }
        }

        public int pixelWidth
        {
            get { return (int)pixelRect.width; }
        }

        public int pixelHeight
        {
            get { return (int)pixelRect.height; }
        }

        private float Aspect
        {
            get
            {
                var pixels = pixelRect;
                return pixels.height > 0f ? pixels.width / pixels.height : 1f;
            }
        }

        private float HalfHeightAt(float distance)
        {
            return m_Orthographic ? m_OrthographicSize : distance * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        /// <summary>
        /// Uses field of view or orthographic size only, so a matrix set through projectionMatrix
        /// does not change this, unlike Unity.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var halfHeight = HalfHeightAt(local.z);
            if (Mathf.Approximately(halfHeight, 0f))
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(
                0.5f + local.x / (halfHeight * Aspect) * 0.5f,
                0.5f + local.y / halfHeight * 0.5f,
                local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var viewport = WorldToViewportPoint(position);
            var pixels = pixelRect;
            return new Vector3(pixels.x + viewport.x * pixels.width, pixels.y + viewport.y * pixels.height, viewport.z);
        }

        /// <summary>
        /// Like the forward conversion, this ignores a matrix set through projectionMatrix, which
        /// Unity would use.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var halfHeight = HalfHeightAt(position.z);
            var local = new Vector3(
                (position.x - 0.5f) * 2f * halfHeight * Aspect,
                (position.y - 0.5f) * 2f * halfHeight,
                position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var pixels = pixelRect;
            var viewport = new Vector3(
                pixels.width > 0f ? (position.x - pixels.x) / pixels.width : 0.5f,
                pixels.height > 0f ? (position.y - pixels.y) / pixels.height : 0.5f,
                position.z);
            return ViewportToWorldPoint(viewport);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (m_Orthographic)
            {
                return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane)), transform.forward);
            }
            var near = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }
}
