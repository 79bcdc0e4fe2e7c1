/*
 * Static helpers that connect AnimationId values to clip names on a UDFAnimation and, when asked,
 * start or stop the matching effects on an AnimationEffectComponent on the same GameObject. Each
 * string overload turns the name into an AnimationId with GetAnimationType and then calls the id
 * overload. The id overloads reject a null component or an id the enum does not define before
 * doing any work.
 */
using com.bribevex.Common;
using System;
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class AnimationUtils
    {
        public static string GetAnimationName(UDFAnimation udfAnimation, AnimationId animationId)
        {
            if (null == udfAnimation || !TypeUtils.IsEnumDefined<AnimationId>(animationId))
            {
                return string.Empty;
            }
            return udfAnimation.GetAnimationName(animationId);
        }

        public static AnimationId GetAnimationType(string animationName)
        {
            // Parses what StringUtils.GetSplitStringExceptFirst returns for the name split on '_'
            // as an AnimationId, with the enum's invalid value as the default, so a name that does
            // not map gives an id the other methods reject.
            return StringUtils.ToEnum<AnimationId>(StringUtils.GetSplitStringExceptFirst(animationName, '_'), TypeUtils.GetEnumInvalid<AnimationId>());
        }

        public static bool PlayAnimation(UDFAnimation udfAnimation, string animationName, bool isPlayEffect = true)
        {
            return PlayAnimation(udfAnimation, GetAnimationType(animationName), isPlayEffect);
        }

        public static bool PlayAnimation(UDFAnimation udfAnimation, AnimationId animationId, bool isPlayEffect = true)
        {
            if (null == udfAnimation || !TypeUtils.IsEnumDefined<AnimationId>(animationId))
            {
                return false;
            }
            // Play returns an empty string when no Anims entry maps to the id, and that is
            // reported as failure.
            string animationName = udfAnimation.Play(animationId);
            if (string.IsNullOrEmpty(animationName))
            {
                return false;
            }
            Animation animationComponent = udfAnimation.gameObject.GetComponent<Animation>();
            if (isPlayEffect)
            {
                AnimationEffectComponent animationEffectComponent = udfAnimation.gameObject.GetComponent<AnimationEffectComponent>();
                // The effect starts only if the clip state already exists; if Play had to load the
                // clip asynchronously, the state is missing at this point, so no effect plays even
                // though true is still returned.
                if (null != animationEffectComponent && null != animationComponent && null != animationComponent[animationName])
                {
                    animationEffectComponent.PlayEffect(animationName, animationComponent[animationName].speed);
                }
            }
            return true;
        }

        public static void StopPlayAnimation(UDFAnimation udfAnimation, string animationName, bool isFadeOut = true)
        {
            StopPlayAnimation(udfAnimation, GetAnimationType(animationName), isFadeOut);
        }

        public static void StopPlayAnimation(UDFAnimation udfAnimation, AnimationId animationId, bool isFadeOut = true)
        {
            if (null == udfAnimation)
            {
                return;
            }

            // The animation is stopped before any effect handling, so it stops even when there is
            // no effect component.
            udfAnimation.Stop(animationId);

            AnimationEffectComponent animationEffectComponent = udfAnimation.gameObject.GetComponent<AnimationEffectComponent>();
            if (null == animationEffectComponent)
            {
                return;
            }
            // An id outside the enum cannot be turned into a name, so every effect on the
            // component is stopped instead.
            if (!TypeUtils.IsEnumDefined<AnimationId>(animationId))
            {
                animationEffectComponent.StopAll(true);
                return;
            }
            string animationName = udfAnimation.GetAnimationName(animationId);
            if (string.IsNullOrEmpty(animationName))
            {
                return;
            }
            animationEffectComponent.StopEffect(animationName, isFadeOut);
        }

        public static void GetAnimationLength(UDFAnimation udfAnimation, string animationName, Action<float> action)
        {
            GetAnimationLength(udfAnimation, GetAnimationType(animationName), action);
        }

        public static void GetAnimationLength(UDFAnimation udfAnimation, AnimationId animationId, Action<float> action)
        {
            if (null == udfAnimation || !TypeUtils.IsEnumDefined<AnimationId>(animationId))
            {
                // The callback still runs, with 0, when the input is rejected; otherwise
                // UDFAnimation.GetLength calls it, possibly after an asynchronous load, and passes
                // -1 for looping clips.
                action(0.0f);
                return;
            }

            udfAnimation.GetLength(animationId, action);
        }

        public static bool IsAnimationForBattle(string animationName)
        {
            // Contains is an ordinal, case-sensitive substring test: "Tank_UIIdle" gives false
            // because it contains "UI", and a null or empty name also gives false.
            return !string.IsNullOrEmpty(animationName) && !animationName.Contains("UI") && !animationName.Contains("ZhuiJi");
        }
    }
}
