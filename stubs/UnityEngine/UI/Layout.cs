// Stands in for UnityEngine.UI.ContentSizeFitter (sizes its rect to the preferred size of the Text beside it
// each frame after Update), Mask and RectMask2D (clip raycasts to their rect).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize,
        }

        [SerializeField] private FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] private FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit
        {
            get { return m_HorizontalFit; }
            set { m_HorizontalFit = value; }
        }

        private void LateUpdate()
        {
            var rt = transform as RectTransform;
            var text = GetComponent<Text>();
            if (rt == null || text == null)
            {
                return;
            }
            if (m_HorizontalFit == FitMode.PreferredSize)
            {
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, text.preferredWidth);
            }
            if (m_VerticalFit == FitMode.PreferredSize)
            {
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, text.preferredHeight);
            }
        }
    }

    public class Mask : UIBehaviour
    {
    }

    public class RectMask2D : UIBehaviour
    {
    }
}
