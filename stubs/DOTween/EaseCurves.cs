// Stand-in for DOTween's easing: the standard easing formulas for the Ease values, on a 0..1 factor.
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        private const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InExpo:
                    return t <= 0f ? 0f : (t >= 1f ? 1f : (float)Math.Pow(2, 10 * (t - 1)));
                case Ease.InBack:
                    return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                // Any ease not listed runs linearly here, while DOTween gives each Ease its own
                // curve.
                default:
                    return t;
            }
        }
    }
}
