/*
 * Moves a dynamic effect view from one transform's spot to another's inside the view's parent
 * RectTransform. SetPlayParam takes the two transforms through GetTwo. It chooses UI2DCamera or
 * UI3DCamera for each end from From2D and To2D, and converts both world positions into the parent
 * rectangle. It then places the view at the start and starts the first RectPosition tween toward
 * the end. Subclasses set the flags in their constructors.
 */
using UnityEngine;

namespace com.bribevex.Logic.UI
{
    using com.bribevex.Context.UI;
    using Common;
    using SDK;
    using SDK.UI;
    using UnityEngine.Events;

    public abstract class UIDynamicEffectControllerMoveBetweenTwo : UIDynamicEffectControllerBetweenTwo
    {
        protected UIDynamicEffectControllerMoveBetweenTwo(UIDynamicEffectControllerData uiDynamicEffectControllerData,
            UIDynamicEffectName uiDynamicEffectName, TweenGroup view, // 动态效果聚合对象
            UnityAction<IUIDynamicEffectController> destroyEvent) :
            base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {
        }

        /// <summary>
        /// False by default, which selects UI3DCamera for that end; true selects UI2DCamera.
        /// </summary>
        protected bool From2D { get; set; } = false; // 起始 Transform 是不是UI2D坐标
        protected bool To2D { get; set; } = false; // 结束 Transform 是不是UI2D坐标
        protected override void SetPlayParam(object[] modeParams) // 设置播放参数
        {
            Transform tf1;
            Transform tf2;
            GetTwo(out tf1, out tf2, modeParams);

            // Each missing end logs its own message with the effect Name and leaves the view and
            // tween untouched.
            if (null == tf1)
            {
                LogManager.LogError(Name, " invalid ui dynamic effect mode param: can't find From Transform");
                return;
            }

            if (null == tf2)
            {
                LogManager.LogError(Name, " invalid ui dynamic effect mode param: can't find To Transform");
                return;
            }

            RectTransform rectangle = View.transform.parent.GetComponent<RectTransform>();
            // Captured before the view is moved below, so both ends are passed through Frozen with
            // the view's original anchored position.
            Vector3 viewPoint = View.gameObject.GetComponent<RectTransform>().anchoredPosition3D; // 有可能会是使用三维坐标的对象
            // Zero:是不是点 这个效果如果有多个点位就需要在动效内部控制
            SDK.Tween tween = null;
            // Only the first RectPosition tween is driven; any other such tweens on the view keep
            // their own data.
            var tweens = View.GetUIActorsFromType(ActingType.RectPosition);
            if (tweens.Count >= 1)
            {
                tween = tweens[0];
            }

            if (null == tween)
            {
                LogManager.LogError("Can't find RectPosition WidgetActor");
                return;
            }

            Vector3
                transform1Position =
                    ((Vector3)rectangle.GetPointInRectangle(tf1.position, From2D ? UIModel.Instance.UI2DCamera : UIModel.Instance.UI3DCamera))
                        .Frozen(Vector3.forward, viewPoint); // 动效对象在起开点

            // Set before PerformActing so the view already sits where the tween begins.
            View.transform.GetComponent<RectTransform>().anchoredPosition3D = transform1Position;
            tween.TweenData.From = transform1Position;
            tween.TweenData.To =
                ((Vector3)rectangle.GetPointInRectangle(tf2.position,
                        To2D ? UIModel.Instance.UI2DCamera : UIModel.Instance.UI3DCamera)).Frozen(Vector3.forward,
                    viewPoint); // 动效对象在结束点
            // Starts the tween only after both From and To are filled.
            tween.PerformActing();
        }
    }
}
