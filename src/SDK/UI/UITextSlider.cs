/*
 * A Slider subclass that sets its fill from a current/max pair. It can show the pair as text and
 * as a whole-number percentage. A second bar's width follows a separate pre value. When text is
 * turned off, the max indicator is shown instead of the texts.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    [RequireComponent(typeof(Slider))]
    public class UITextSlider : Slider
    {
        /// <summary>
        /// 已经达成的数值
        /// </summary>
        [SerializeField]
        private RectTransform _pre;

        [SerializeField]
        private Text _percentRect;

        /// <summary>
        /// 显示的数字
        /// </summary>
        [SerializeField]
        private Text _percentValueRect;

        /// <summary>
        /// 用于数值已经达到最大情况下的替代显示
        /// </summary>
        [SerializeField]
        private GameObject _max;

        /// <summary>
        /// 数值
        /// </summary>
        public override float value
        {
            get
            {
                if (wholeNumbers)
                {
                    return Mathf.Round(base.value);
                }
                return base.value;
            }
            set
            {
                base.value = value;
            }
        }

        /// <summary>
        /// 设置数字
        /// <param name="isShowText">是否显示数字</param>
        /// </summary>
        public void SetValue(long current, long max, long pre = 0, bool isShowText = true, string text = null)
        {
            // Max(!isShowText) hides both texts and shows the max object when text is off, and
            // does the opposite when it is on.
            Max(!isShowText);

            if (null != _percentValueRect && isShowText)
            {
                // An explicit text is used first. Otherwise the label reads pre/max when pre is
                // non-zero, and current/max when it is zero.
                _percentValueRect.text = text ?? StringUtils.LinkText(pre == 0 ? current : pre, "/", max);
            }

            // The slider clamps the ratio to its range, so a current above max shows a full bar.
            this.value = (float)MathUtils.SafeDivideDouble(current, max);

            if (null != _percentRect && isShowText)
            {
                // The percentage is cut off, not rounded. With the default 0 to 1 range, current 2
                // and max 3 give 0.666…, shown as 66%.
                _percentRect.text = StringUtils.LinkText((long)(this.value * 100), "%");
            }

            if (_pre != null)
            {
                float width = 0.0f;
                // The width is the slider's own width times pre/max, clamped to 0–1. For example,
                // width 400, pre 50 and max 200 give 100.
                width = GetComponent<RectTransform>().sizeDelta.x * Mathf.Clamp(MathUtils.SafeDivideFloat(pre, max), 0f, 1f);
                _pre.sizeDelta = new Vector2(width, _pre.sizeDelta.y);
            }
        }

        public void Max(bool isMax = true)
        {
            if (_percentRect != null)
            {
                _percentRect.gameObject.SetActiveSilent(!isMax);
            }
            if (_percentValueRect != null)
            {
                _percentValueRect.gameObject.SetActiveSilent(!isMax);
            }
            if (_max != null)
            {
                _max.SetActiveSilent(isMax);
            }
        }
    }
}
