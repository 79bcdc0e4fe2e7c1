/*
 * Sets up a move effect whose two endpoints are both read through the UI 2D camera, then feeds a
 * line renderer tween from them. SetPlayParam first runs the base setup, which places the view and
 * starts its RectPosition tween. It then looks up the first LineRendererStartPosition tween and
 * gives it an offset running from zero to the start point minus the end point, leaving the view at
 * the start point.
 */
using UnityEngine;

namespace com.bribevex.Logic.UI
{
    using com.bribevex.Context.UI;
    using Common;
    using SDK;
    using SDK.UI;
    using UnityEngine.Events;

    public class UIDynamicEffectControllerLineRenderMove2To2D : UIDynamicEffectControllerMoveBetweenTwo
    {
        public UIDynamicEffectControllerLineRenderMove2To2D(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view,
            UnityAction<IUIDynamicEffectController> destroyEvent = null) :
            base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {
            // Both flags make every GetPointInRectangle call, in the base and here, use UI2DCamera
            // instead of UI3DCamera.
            From2D = true;
            To2D = true;
        }

        protected override void SetPlayParam(object[] modeParams) // 设置播放参数
        { 
            // Runs first so the RectPosition tween is set and started; if the base returns early
            // on a missing transform, this method still goes on and stops at its own null check
            // without logging.
            base.SetPlayParam(modeParams);

            // 查找这个效果上的WidgetActor,并且设置From To 设置坐标
            SDK.Tween tween = null;
            var tweens = View.GetUIActorsFromType(ActingType.LineRendererStartPosition);
            if (tweens.Count >= 1)
            {
                tween = tweens[0];
            }

            if (null == tween)
            {
                LogManager.LogError("Can't find LineRendererStartPosition WidgetActor 0");
                return;
            }

            Transform tf1;
            Transform tf2;
            GetTwo(out tf1, out tf2, modeParams);

            if (null == tf1 || null == tf2)
            {
                return;
            }

            RectTransform rectangle = View.transform.parent.GetComponent<RectTransform>();
            // Read after the base call, which may already have moved the view to the start point.
            Vector3 viewPoint = View.gameObject.GetComponent<RectTransform>().anchoredPosition3D; // 有可能会是使用三维坐标的对象

            Vector3
                transform1Position =
                    ((Vector3)rectangle.GetPointInRectangle(tf1.position,
                        From2D ? UIModel.Instance.UI2DCamera : UIModel.Instance.UI3DCamera)).Frozen(Vector3.forward,
                        viewPoint); // 动效对象在起开点
            Vector3
                transform2Position = ((Vector3)rectangle.GetPointInRectangle(tf2.position,
                        To2D ? UIModel.Instance.UI2DCamera : UIModel.Instance.UI3DCamera)).Frozen(Vector3.forward,
                    viewPoint); // 动效对象在结束点

            tween.TweenData.From = Vector3.zero;
            // For a start of (100, 50, 0) and an end of (300, 50, 0), To becomes (-200, 0, 0).
            tween.TweenData.To = transform1Position - transform2Position;
            // Puts the view back at the start point that the line offset is measured from.
            View.gameObject.GetComponent<RectTransform>().anchoredPosition3D = transform1Position;
        }
    }
}
