/*
 * Overrides the UDFAnimationBase preload hooks by forwarding each one to an
 * AnimationEffectComponent on the same GameObject, so effect preloading goes along with the
 * animation component. When that component is absent, each override does nothing.
 */
namespace com.bribevex.SDK
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;

    using com.bribevex.Common;

    /// <summary>
    /// UDFAnimation
    /// </summary>
    public class UDFAnimation : UDFAnimationBase
    {
        public override IEnumerator PreloadAsync(AnimationId[] animationIds)
        {
            AnimationEffectComponent animationEffectComponent = GetComponent<AnimationEffectComponent>();
            if (animationEffectComponent != null)
            {
                // When Unity runs this as a coroutine, yielding the nested enumerator makes the
                // caller wait until the effect preload finishes.
                yield return animationEffectComponent.PreloadAsync(animationIds);
            }
        }

        public override IEnumerator PreloadEffectShowAsync(AnimationId[] animationIds)
        {
            AnimationEffectComponent animationEffectComponent = GetComponent<AnimationEffectComponent>();
            if (animationEffectComponent != null)
            {
                yield return animationEffectComponent.PreloadShowEffectsAsync(animationIds);
            }
        }

        public override void PreloadEffectHide()
        {
            AnimationEffectComponent animationEffectComponent = GetComponent<AnimationEffectComponent>();
            if (animationEffectComponent != null)
            {
                animationEffectComponent.PreloadHideEffects();
            }
        }
    }
}
