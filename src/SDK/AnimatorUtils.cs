/*
 * Helpers for Animator and legacy Animation components: loading a controller, restarting an
 * Animator state through a helper MonoBehaviour, posing clips at their first or last frame, and
 * replaying a recorded Animator range with a tween. The helper exists because a restart waits for
 * the end of the frame in a coroutine, and only a MonoBehaviour can run one. PlayAnimator and
 * StopAnimator get the helper with TouchComponent and forward the call to it.
 */
namespace com.bribevex.SDK
{
    using System;
    using System.Collections;
    using UnityEngine;
    using com.bribevex.Common;

    public class AnimatorMonoBehaviourHelper : MonoBehaviour
    {
        public void Play(string animationNname = null)
        {
            // StartCoroutine cannot run on an inactive GameObject, so the call is skipped there.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            StartCoroutine(PrivatePlay(animationNname));
        }

        public void Stop()
        {
            var animator = GetComponent<Animator>();
            animator.Update(0);
            // Puts the Animator into the state named "Default"; PrivatePlay calls this first, so
            // every play restarts from that state.
            animator.Play("Default");
        }

        private IEnumerator PrivatePlay(string animationNname = null)
        {
            Stop();
            // Waiting until the end of the frame lets the switch to "Default" take effect before
            // the target state plays; a null or empty name plays "Run".
            yield return new WaitForEndOfFrame();
            GetComponent<Animator>().Play(string.IsNullOrEmpty(animationNname) ? "Run" : animationNname);
        }
    }

    public static class AnimatorUtils
    {
        public static void CreateAnimator(GameObject go, string animatorControllerResourcePath)
        {
            var animator = go.TouchComponent<Animator>();
            RRuntimeAnimatorControllerLoader.Load(animatorControllerResourcePath, (isOk, controller) =>
            {
                // The controller is assigned only in the loader callback, so the Animator has none
                // until the load completes; Rebind then rebuilds its bindings for the new
                // controller.
                animator.runtimeAnimatorController = controller;
                animator.Rebind();
            });
        }

        public static void PlayAnimator(this Animator animator, string animatorName = null)
        {
            var helper = animator.gameObject.TouchComponent<AnimatorMonoBehaviourHelper>();
            helper.Play(animatorName);
        }

        public static void StopAnimator(this Animator animator)
        {
            var helper = animator.gameObject.TouchComponent<AnimatorMonoBehaviourHelper>();
            helper.Stop();
        }

        public static bool AnimationIsPlayFinsh(Animation animationComponent, string chipname = null)
        {
            //默认获取第一个片段
            if (chipname == null)
            {
                // A null clip name falls back to the component's default clip.
                chipname = animationComponent.clip.name;
            }
            if (animationComponent[chipname] == null)
            {
                return false;
            }
            // normalizedTime reaches 1 at the end of one pass; a missing state counts as not
            // finished.
            return animationComponent[chipname].normalizedTime >= 1.0f;
        }

        public static void SetAnimationFirstFarme(this Animator animator, string chipname)
        {
            // The Animator is enabled just long enough for Update(0) to apply the pose at
            // normalized time 0 on layer 0, then disabled so that pose stays frozen.
            animator.enabled = true;
            animator.Play(chipname, 0, 0);
            animator.Update(0);
            animator.enabled = false;
        }

        public static void SetAnimationLastFarme(Animation animationComponent, string chipname = null)
        {
            //默认获取第一个片段
            if (chipname == null)
            {
                chipname = animationComponent.clip.name;
            }
            if (animationComponent[chipname] == null)
            {
                return;
            }
            // The same freezing pattern for legacy Animation: enable the state, move it to
            // normalized time 1, Sample to apply the pose, then disable it again.
            animationComponent[chipname].enabled = true;
            animationComponent[chipname].normalizedTime = 1.0f;
            animationComponent.Sample();
            animationComponent[chipname].enabled = false;
        }

        public static void PlayAnimationClip(this Animator animator, float fromTime, float toTime, float time = 0f, int frameCount = 30)
        {
            // Records frameCount - 1 steps of 1/30 s into the Animator's recorder and then
            // switches to playback; with the default of 30, that is 29 steps, about 0.97 s of
            // motion.
            animator.Rebind();
            animator.StopPlayback();
            animator.recorderStartTime = 0;
            animator.StartRecording(frameCount);
            for (int i = 0; i < frameCount - 1; i++)
            {
                animator.Update(1.0f / 30.0f);
            }
            animator.StopRecording();
            animator.StartPlayback();
            // A time of -1 derives the duration from the range: from 0.2 to 0.8 with a recorded
            // span of 0.97 gives 0.6 / 0.97 * 0.97 = 0.6 s; any other time is used as given.
            var playTime = time == -1 ? MathUtils.SafeDivideFloat(Math.Abs(toTime - fromTime), animator.recorderStopTime - animator.recorderStartTime) * (animator.recorderStopTime - animator.recorderStartTime) : time;
            // Both ends are clamped into the recorded span only after the duration has been
            // computed from the unclamped values.
            fromTime = Mathf.Clamp(fromTime, animator.recorderStartTime, animator.recorderStopTime);
            toTime = Mathf.Clamp(toTime, animator.recorderStartTime, animator.recorderStopTime);
            // Each tween step sets playbackTime, moving linearly between the clamped ends, and
            // calls Update(0) to show that frame.
            TweenBase.DoValueActing((float value) => {
                animator.playbackTime = value;
                animator.Update(0);
            }, fromTime, toTime, playTime, DG.Tweening.Ease.Linear, 0f, null);
        }

        public static void LocationAnimatorFrame(this Animator animator, float time)
        {
        }

        public static void SetAnimatorLastFarme(this Animator animator, string chipname = null)
        {
            if (null == animator)
            {
                return;
            }
            // With no clip name or no controller, only Update(0) runs.
            if (string.IsNullOrEmpty(chipname) || null == animator.runtimeAnimatorController)
            {
                animator.Update(0);
                return;
            }
            var controller = animator.runtimeAnimatorController;
            var clips = controller.animationClips;
            if (clips == null || clips.Length <= 0)
            {
                animator.Update(0);
                return;
            }
            for (int i = 0, max = clips.Length; i < max; i++)
            {
                var clip = controller.animationClips[i];
                if (null == clip || clip.name != chipname)
                {
                    continue;
                }
                // The Animator is enabled and advanced by the matching clip's full length in one
                // Update; unlike SetAnimationFirstFarme, it is left enabled afterwards.
                animator.enabled = true;
                LogManager.Log("动画长度", clip.length);
                animator.Update(clip.length);
                return;
            }
            // When no clip has that name, only Update(0) runs.
            animator.Update(0);
        }
    }
}
