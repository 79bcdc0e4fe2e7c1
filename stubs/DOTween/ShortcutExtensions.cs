// Stand-in for DOTween's Transform shortcuts (DG.Tweening.ShortcutExtensions): move, local move on y, scale and
// rotate tweens whose target is the transform, so DOTween.Kill(transform) finds them.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var tween = DOTween.To(() => target.position, x => target.position = x, endValue, duration);
            tween.target = target;
            return tween;
        }

        public static TweenerCore<float, float, FloatOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            var tween = DOTween.To(() => target.localPosition.y, y =>
            {
                var localPosition = target.localPosition;
                localPosition.y = y;
                target.localPosition = localPosition;
            }, endValue, duration);
            tween.target = target;
            return tween;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var tween = DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration);
            tween.target = target;
            return tween;
        }

        /// <summary>
        /// Tweens the euler angles as a Vector3, takes no RotateMode and always turns each axis the
        /// short way; DOTween's DORotate returns TweenerCore&lt;Quaternion, Vector3,
        /// QuaternionOptions&gt; and defaults to RotateMode.Fast.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            var tween = TweenManager.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, start => start, (from, to, factor) =>
            {
                var shortest = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
                return Interpolation.Lerp(from, shortest, factor);
            }));
            tween.target = target;
            return tween;
        }
    }
}
