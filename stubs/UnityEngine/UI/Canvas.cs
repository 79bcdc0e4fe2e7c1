// Stands in for UnityEngine.Canvas (each frame a root canvas is fitted to the screen: overlay in pixels, camera
// mode on the camera's plane), CanvasGroup, and UnityEngine.UI.CanvasScaler (scale with screen size,
// width/height match) and GraphicRaycaster (graphics under a screen point, front-most first: overlay canvases,
// then by camera depth, sorting order and drawing order).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace,
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private float m_PlaneDistance = 100f;
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public float scaleFactor { get; set; } = 1f;

        public bool isRootCanvas
        {
            get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; }
        }

        internal void Fit()
        {
            var rt = transform as RectTransform;
            if (rt == null || m_RenderMode == RenderMode.WorldSpace || !isRootCanvas)
            {
                return;
            }
            var scaler = GetComponent<UI.CanvasScaler>();
            if (scaler != null && scaler.enabled)
            {
                scaleFactor = scaler.ScaleFactor();
            }
            var screen = new Vector2(Screen.width, Screen.height);
            var size = screen / scaleFactor;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = size;
            var camera = m_Camera;
            if (m_RenderMode == RenderMode.ScreenSpaceOverlay || camera == null)
            {
                rt.rotation = Quaternion.identity;
                rt.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
                rt.position = new Vector3(screen.x * 0.5f, screen.y * 0.5f, 0f);
                return;
            }
            var camTransform = camera.transform;
            var distance = m_PlaneDistance;
            var scale = camera.orthographic
                ? 2f * camera.orthographicSize / size.y
                : 2f * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) / size.y;
            rt.rotation = camTransform.rotation;
            rt.localScale = new Vector3(scale, scale, scale);
            rt.position = camera.ScreenToWorldPoint(new Vector3(
                camera.pixelRect.x + camera.pixelRect.width * 0.5f,
                camera.pixelRect.y + camera.pixelRect.height * 0.5f,
                distance));
        }

        internal static void FitAll()
        {
            foreach (var canvas in FindObjectsOfType<Canvas>())
            {
                if (canvas.isActiveAndEnabled)
                {
                    canvas.Fit();
                }
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        public bool ignoreParentGroups
        {
            get { return m_IgnoreParentGroups; }
            set { m_IgnoreParentGroups = value; }
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        /// <summary>
        /// Unity's ScaleMode also has ConstantPhysicalSize, and its ScaleWithScreenSize can expand
        /// or shrink as well as match width against height; this stub offers only the match.
        /// </summary>
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
        }

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] private float m_MatchWidthOrHeight;

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set
            {
                // The stub refits the canvas at once and does not clamp the value. Unity clamps it
                // to 0..1, and the new value takes effect when the scaler next handles its Update.
                m_MatchWidthOrHeight = value;
                var canvas = GetComponent<Canvas>();
                if (canvas != null && canvas.isActiveAndEnabled)
                {
                    canvas.Fit();
                }
            }
        }

        internal float ScaleFactor()
        {
            // ConstantPixelSize always gives 1 here, where Unity uses the scaler's own scale
            // factor setting.
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize || m_ReferenceResolution.x <= 0f || m_ReferenceResolution.y <= 0f)
            {
                return 1f;
            }
            var logWidth = Mathf.Log(Screen.width / m_ReferenceResolution.x, 2f);
            var logHeight = Mathf.Log(Screen.height / m_ReferenceResolution.y, 2f);
            return Mathf.Pow(2f, Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight));
        }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        private static readonly List<GraphicRaycaster> s_Raycasters = new List<GraphicRaycaster>();

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Raycasters.Add(this);
        }

        protected override void OnDisable()
        {
            s_Raycasters.Remove(this);
            base.OnDisable();
        }

        internal static bool BlocksNothing(Transform start)
        {
            for (var t = start; t != null; t = t.parent)
            {
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        return true;
                    }
                    if (group.enabled && group.ignoreParentGroups)
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        private static bool Contains(RectTransform rt, Vector2 screenPoint, Camera camera)
        {
            Vector2 local;
            return rt != null
                && RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, screenPoint, camera, out local)
                && rt.rect.Contains(local);
        }

        private static bool InsideMasks(Graphic graphic, Vector2 screenPoint, Camera camera)
        {
            for (var t = graphic.transform.parent; t != null; t = t.parent)
            {
                var mask = t.GetComponent<Mask>();
                var rectMask = t.GetComponent<RectMask2D>();
                if ((mask != null && mask.isActiveAndEnabled) || (rectMask != null && rectMask.isActiveAndEnabled))
                {
                    if (!Contains(t as RectTransform, screenPoint, camera))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static int Front(Vector4 a, Vector4 b)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (a[i] != b[i])
                {
                    return a[i].CompareTo(b[i]);
                }
            }
            return 0;
        }

        internal static List<Graphic> RaycastAll(Vector2 screenPoint)
        {
            var hits = new List<KeyValuePair<Vector4, Graphic>>();
            foreach (var raycaster in s_Raycasters.ToArray())
            {
                if (raycaster == null || !raycaster.isActiveAndEnabled)
                {
                    continue;
                }
                var canvas = raycaster.GetComponent<Canvas>();
                if (canvas == null || !canvas.isActiveAndEnabled)
                {
                    continue;
                }
                var camera = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
                var graphics = canvas.GetComponentsInChildren<Graphic>();
                for (int i = 0; i < graphics.Length; ++i)
                {
                    var graphic = graphics[i];
                    if (!graphic.isActiveAndEnabled || !graphic.raycastTarget || graphic.canvas != canvas)
                    {
                        continue;
                    }
                    // The stub does not check that the point lies on the screen or inside the
                    // camera's viewport. Unity's GraphicRaycaster drops such points before it
                    // tests any graphic.
                    if (BlocksNothing(graphic.transform) || !Contains(graphic.rectTransform, screenPoint, camera) || !InsideMasks(graphic, screenPoint, camera))
                    {
                        continue;
                    }
                    // The order keys are overlay first, then camera depth, sorting order and child
                    // index. sortingLayerName and overrideSorting play no part, unlike Unity's
                    // event system, which compares sorting layers before sorting orders.
                    hits.Add(new KeyValuePair<Vector4, Graphic>(new Vector4(camera == null ? 1f : 0f, camera == null ? 0f : camera.depth, canvas.sortingOrder, i), graphic));
                }
            }
            hits.Sort((a, b) => Front(b.Key, a.Key));
            var result = new List<Graphic>();
            foreach (var hit in hits)
            {
                result.Add(hit.Value);
            }
            return result;
        }

        internal static void ResetAll()
        {
            s_Raycasters.Clear();
        }
    }
}
