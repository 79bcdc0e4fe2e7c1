/*
 * Moves a ScrollRect's content to a normalized 0 to 1 value. It uses the attached Scrollbar for
 * the configured axis when there is one, and otherwise moves the Content rect directly, either at
 * once or through a DOTween tween. After each move it raises ScrollRect.onValueChanged and its own
 * virtual OnValueChanged. When the inherited IsDynamicCut flag is set, that handler toggles each
 * active element's Mask depending on whether the element lies fully outside the viewport.
 * GetScrollbarValue reads the value back with the same axis rules, and FucusCenter turns a
 * horizontal distance into a value; ScrollRect is null-checked only in SetScrollbarValue.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    /// <inheritdoc />
    /// <summary>
    /// ScrollRect的Content脚本，用于动态添加和删除节点填充Content,
    /// PS: 该脚本挂载在Content身上
    /// </summary>
    [DisallowMultipleComponent]
    public class UIScrollViewContent : UIContent
    {
        /// <summary>
        /// Selects the scroll axis; any other value falls through both switches, so
        /// SetScrollbarValue does nothing and GetScrollbarValue returns 0.
        /// </summary>
        protected enum Arrangement
        {
            /// <summary>
            /// 水平
            /// </summary>
            Horizontal,
            /// <summary>
            /// 垂直
            /// </summary>
            Vertical,
        }

        [SerializeField] protected Arrangement _arrangement;
        /// <summary>
        /// 滚动条
        /// </summary>
        public ScrollRect ScrollRect;


        public UIScrollViewContent()
        {
        }


        /// <summary>
        /// 设置标记位数据
        /// </summary>
        /// <param name="value"></param>
        /// <param name="changeTime"></param>
        public void SetScrollbarValue(float value, float changeTime = 0)
        {
            // Clamping happens before the null check; 1.4 becomes 1 and -0.2 becomes 0.
            value = Mathf.Clamp(value, 0, 1);
            if (null == ScrollRect)
            {
                return;
            }

            switch (_arrangement)
            {
                case Arrangement.Vertical:
                    if (null != ScrollRect.verticalScrollbar)
                    {
                        // The Scrollbar moves the content through the ScrollRect's own binding;
                        // the events are then raised with the unused axis set to 0.
                        ScrollRect.verticalScrollbar.value = value;
                        ScrollRect.onValueChanged.Invoke(new Vector2(0, value));
                        OnValueChanged(new Vector2(0, value));
                    }
                    else
                    {
                        // The current value is the tween's start point, held in a local that the
                        // tween's getter and setter close over.
                        var scrollbarValue = GetScrollbarValue();
                        // A changeTime that MathUtils.IsEqual treats as zero jumps at once; any
                        // other value tweens over changeTime seconds and rewrites the content on
                        // every tween update.
                        if (MathUtils.IsEqual(changeTime, 0))
                        {
                            SetVerticalScrollbarValue(value);                
                        }
                        else
                        {
                            DOTween.To(() => scrollbarValue, x => scrollbarValue = x, value, changeTime)
                                .OnUpdate(() =>
                                {
                                    SetVerticalScrollbarValue(scrollbarValue);
                                });
                        }              
                    } 
                    break;
                case Arrangement.Horizontal:
                    if (null != ScrollRect.horizontalScrollbar)
                    {
                        ScrollRect.horizontalScrollbar.value = value;
                        ScrollRect.onValueChanged.Invoke(new Vector2(value, 0));
                        OnValueChanged(new Vector2(value, 0));
                    }
                    else
                    {
                        var scrollbarValue = GetScrollbarValue();
                        if (MathUtils.IsEqual(changeTime, 0))
                        {
                            SetHorizontalScrollbarValue(value);                
                        }
                        else
                        {
                            DOTween.To(() => scrollbarValue, x => scrollbarValue = x, value, changeTime)
                                .OnUpdate(() =>
                                {
                                    SetHorizontalScrollbarValue(scrollbarValue);
                                });
                        }
                    }
                    break;
            }
        }

        private void SetVerticalScrollbarValue(float value)
        {
            if (null == Content)
            {
                return;
            }

            // The content is inset from the top by minus value times the overflow. With content
            // 1000 high, viewport 400 and value 0.5, the inset is -300, which moves it up by 300.
            // Overflow is floored at 0, so content shorter than the viewport never moves.
            Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,
                Math.Max(Content.rect.height - ScrollRect.viewport.rect.height, 0) * -value, Content.rect.height);
            ScrollRect.onValueChanged.Invoke(new Vector2(0, value));
            OnValueChanged(new Vector2(0, value));
        }

        private void SetHorizontalScrollbarValue(float value)
        {
            if (null == Content)
            {
                return;
            }

            // Same rule from the left edge: with value 1 the content's left edge sits a full
            // overflow left of its parent, showing its right end.
            Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
                Math.Max(Content.rect.width - ScrollRect.viewport.rect.width, 0) * -value, Content.rect.width);
            ScrollRect.onValueChanged.Invoke(new Vector2(value, 0));
            OnValueChanged(new Vector2(value, 0));
        }

        /// <summary>
        /// 缓动的回调接口，滚动活动范围的元素将不会在范围内将不会被删除，而是屏蔽，
        /// 这样的设定能够保证滚动中给予操作的UI控件可进行后续操作
        /// </summary>
        /// <param name="vt2"></param>
        protected virtual void OnValueChanged(Vector2 vt2)
        {
            // Elements are not removed here; only their masks are switched.
            if (!IsDynamicCut)
            {
                return;
            }
            // 关闭超出范围的遮罩，至于元素超出范围的对边屏蔽起来
            foreach (var element in ActiveElements)
            {
                // GetComponentInChildren also checks the element itself. Elements with no Mask are
                // logged and skipped.
                var mask = element.transform.GetComponentInChildren<Mask>();
                if (null == mask)
                {
                    LogManager.LogError(element.ToString(), "not mask component");
                    continue;
                }
                RectTransformHelper.SetElementMask(mask.gameObject, IsOutsideViewport(element.transform));
            }
        }

        /// <summary>
        /// True only when the element's world rectangle lies wholly beyond one side of the
        /// viewport; a partly visible element counts as inside. Corners 0 and 2 are bottom-left and
        /// top-right, and a target that is not a RectTransform gives false.
        /// </summary>
        private bool IsOutsideViewport(Transform target)
        {
            var rect = target as RectTransform;
            if (null == rect)
            {
                return false;
            }
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            var elementMin = corners[0];
            var elementMax = corners[2];
            ScrollRect.viewport.GetWorldCorners(corners);
            return elementMax.x < corners[0].x || elementMin.x > corners[2].x ||
                   elementMax.y < corners[0].y || elementMin.y > corners[2].y;
        }


        /// <summary>
        /// 获取滚动条的标记位数据
        /// </summary>
        /// <returns></returns>
        public float GetScrollbarValue()
        {
            switch (_arrangement)
            {
                case Arrangement.Vertical:
                    if (null != ScrollRect.verticalScrollbar)
                    {
                        return ScrollRect.verticalScrollbar.value;
                    }

                    // Content that fits inside the viewport reports 0.
                    if (Content.rect.height <= ScrollRect.viewport.rect.height)
                    {
                        return 0;
                    }

                    // Offset divided by overflow: content 1000 high, viewport 400 and anchored y
                    // 300 give 300/600 = 0.5.
                    return Mathf.Clamp(
                        Content.anchoredPosition.y / (Content.rect.height - ScrollRect.viewport.rect.height),
                        0, 1);
                case Arrangement.Horizontal:
                    if (null != ScrollRect.horizontalScrollbar)
                    {
                        return ScrollRect.horizontalScrollbar.value;
                    }

                    if (Content.rect.width <= ScrollRect.viewport.rect.width)
                    {
                        return 0;
                    }

                    // Negated because horizontal scrolling moves the content left: x -150 with an
                    // overflow of 300 gives 0.5.
                    return Mathf.Clamp(
                        -Content.anchoredPosition.x / (Content.rect.width - ScrollRect.viewport.rect.width), 0, 1);

                default:
                    return 0;
            }
        }

        /// <summary>
        /// 焦点位置移动
        /// </summary>
        /// <param name="focusWidth"></param>
        public void FucusCenter(float focusWidth)
        {
            float value;
            // Uses widths whatever _arrangement is, and aims to centre the point focusWidth from
            // the content's left edge. Content 1000, viewport 400 and focus 500 give (500-200)/600
            // = 0.5. Focus 900 leaves 100, less than half the viewport, so the value is 1.
            if (Content.rect.width < ScrollRect.viewport.rect.width)
            {
                value = 0.0f;
            }
            else if (Content.rect.width - focusWidth < ScrollRect.viewport.rect.width * 0.5f)
            {
                value = 1;
            }
            else
            {
                value = MathUtils.MinMax(
                    MathUtils.SafeDivideFloat(focusWidth - ScrollRect.viewport.rect.width * 0.5f,
                        Content.rect.width - ScrollRect.viewport.rect.width), 0,
                    1);
            }

            SetScrollbarValue(value);
        }
    }
}
