/*
 * Places and shows the beginner tutorial pointer over a world-space target. Show maps the target
 * through the UI camera into the parent's local space. In the answer case it puts the panel
 * exactly there. Otherwise it offsets and horizontally clamps the panel, sliding the arrow to stay
 * over the target. Hide deactivates the pointer.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomBeginnerGuidElementView : UIElementView
    {
        /// <summary>
        /// Allowed local x range for the panel in the non-answer case; past it only the arrow
        /// moves.
        /// </summary>
        public const int xMin = 190;
        public const int xMax = 530;
        [AutoUIInject("JianTou")]
        public RectTransform JianTou;
        [AutoUIInject("Hint")]
        public RectTransform Hint;

        public IdiomBeginnerGuidElementView(Transform elementViewTransform,
        EventTriggerListener.PointerDelegate onClickDelegate)
        : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Show(Vector2 position,bool isAnswer)
        {
            var screenPoint = Singleton<UIModel>.Instance.UI2DCamera.WorldToScreenPoint(position);
            Vector2 point;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(Transform.parent.GetComponent<RectTransform>(),
                screenPoint, Singleton<UIModel>.Instance.UI2DCamera,
                out point);
            LogManager.LogError("  ", point);
            if (!isAnswer)
            {
                // Shift by half a word size right and down, e.g. WordSize 100 moves the point by
                // (50, -50).
                point += new Vector2(Singleton<IdiomModel>.Instance.WordSize / 2, -Singleton<IdiomModel>.Instance.WordSize / 2);
                RectTransform.anchoredPosition = new Vector2(Mathf.Clamp(point.x, xMin, xMax), point.y);
                // The arrow takes the clamped-off overflow: point.x 100 puts the panel at 190 and
                // the arrow at -90; point.x 600 puts the panel at 530 and the arrow at 70.
                if (point.x < xMin)
                {
                    JianTou.anchoredPosition = new Vector2(point.x - xMin, JianTou.anchoredPosition.y);
                }
                else if (point.x > xMax)
                {
                    JianTou.anchoredPosition = new Vector2(point.x - xMax, JianTou.anchoredPosition.y);
                }
                else
                {
                    JianTou.anchoredPosition = new Vector2(0, JianTou.anchoredPosition.y);
                }
            }
            else
            {
                RectTransform.anchoredPosition = point;
            }

            RectTransform.gameObject.SetActiveSilent(true);
             // Moving it to the last sibling draws it above the parent's other children.
             RectTransform.transform.SetAsLastSibling();
        }

        public void Hide()
        {
            RectTransform.gameObject.SetActiveSilent(false);
        }
    }


}
