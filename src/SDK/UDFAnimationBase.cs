/*
 * Plays legacy Animation clips that Anims lists by resource path and loads on demand: a clip is
 * found by its file name, loaded through RAnimationClipLoader if the Animation component lacks it,
 * added under that name and then played. AnimationId values map to clips by running
 * AnimationUtils.GetAnimationType on each entry's Name, so Play, Stop, GetLength and IsPlaying by
 * id all go through GetAnimationName. The last clip played is remembered in _playingAnimationName,
 * and Stop uses it to decide whether a request applies. Awake fills _animationComponent, which the
 * play and query methods depend on.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace com.bribevex.SDK
{

    using com.bribevex.Common;

    /// <summary>
    /// UDFAnimationBase
    /// </summary>
    [RequireComponent(typeof(Animation))]
    public class UDFAnimationBase : MonoBehaviour
    {
        /// <summary>
        /// Serializable, so the Anims array can be filled in the Inspector; only the resource path
        /// is stored, and the clip name is derived from it.
        /// </summary>
        [Serializable]
        public class AnimationClipAssetPath
        {
            public string ResourcePath;


            public AnimationClipAssetPath(string resourcePath)
            {
                ResourcePath = resourcePath;
            }

            public string Name
            {
                // For example, "Anim/Tank_Fire.anim" gives "Tank_Fire", which is the key that
                // clips are added and played under.
                get { return Path.GetFileNameWithoutExtension(ResourcePath); }
            }
        }

        public AnimationClipAssetPath[] Anims;

        private Animation _animationComponent;
        /// <summary>
        /// The private Play sets this and the private Stop clears it; it names the only clip
        /// Stop(string) will act on.
        /// </summary>
        private string _playingAnimationName;

        private void Awake()
        {
            _animationComponent = gameObject.TouchComponent<Animation>();
        }

        // Use this for initialization
        private void Start()
        {
        }

        /// <summary>
        /// 开始播放动画
        /// </summary>
        /// <param name="animationId"></param>
        /// <param name="wrapMode"></param>
        /// <returns></returns>
        public string Play(AnimationId animationId, WrapMode wrapMode = WrapMode.Default)
        {
            // An id with no matching Anims entry returns an empty string and plays nothing.
            string animationName = GetAnimationName(animationId);
            if (string.IsNullOrEmpty(animationName))
            {
                return string.Empty;
            }
            Play(animationName, wrapMode);
            return animationName;
        }

        public string Play(int animationIndex, WrapMode wrapMode = WrapMode.Default)
        {
            // Indexes Anims directly, so the order of that array defines the index.
            string animationName = GetAnimationName(animationIndex);
            if (string.IsNullOrEmpty(animationName))
            {
                return string.Empty;
            }
            Play(animationName, wrapMode);
            return animationName;
        }

        /// <summary>
        /// 开始播放动画
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="wrapMode"></param>
        /// <returns></returns>
        public void Play(string animName, WrapMode wrapMode = WrapMode.Default)
        {
            if (null == _animationComponent)
            {
                return;
            }
            // With no Anims entries nothing plays, even if the Animation component already holds
            // the clip.
            if (Anims == null || Anims.Length == 0)
            {
                return;
            }
            // A clip added earlier, by a previous Play or by PreloadBattleAnimationsAsync, plays
            // at once.
            if (null != _animationComponent.GetClip(animName)) //动画已经加载
            {
                Play(_animationComponent, animName, wrapMode);
            }
            else
            {
                //考虑前处理在加载资源之前
                AnimationClipAssetPath animAssetPath = IsContains(animName);
                if (null == animAssetPath)
                {
                    LogManager.LogError("UDFAnimation Play None animName = ", animName);
                    return;
                }
                // Here the clip plays only when the loader calls back, so this method can return
                // before playback starts, and IsPlaying may still be false right after it.
                RAnimationClipLoader.Load(animAssetPath.ResourcePath, (isOk, obj) =>
                {
                    if (!isOk || null == obj)
                    {
                        LogManager.LogError("UDFAnimation GetClip err! animAssetPath = ", animAssetPath.ResourcePath);
                        return;
                    }
                    // Adding the clip under animName sends the next Play of the same name down the
                    // direct branch.
                    _animationComponent.AddClip(obj, animName);
                    Play(_animationComponent, animName, wrapMode);
                });
            }
        }

        /// <summary>
        /// 重置所有动画
        /// </summary>
        public void ResetAll()
        {
            // Only clips already added to the component are touched; each is played and sampled
            // with its state enabled, then disabled, so its pose is applied without further
            // playback.
            for (int i = 0, max = Anims.Length; i < max; i++)
            {
                if (null == _animationComponent[Anims[i].Name])
                {
                    continue;
                }
                _animationComponent[Anims[i].Name].enabled = true;
                _animationComponent.Play(Anims[i].Name);
                _animationComponent.Sample();
                _animationComponent[Anims[i].Name].enabled = false;
            }
        }

        /// <summary>
        /// 重置所有动画
        /// </summary>
        public void ResetAllAtLastFrame()
        {
            for (int i = 0, max = Anims.Length; i < max; i++)
            {
                if (null == _animationComponent[Anims[i].Name])
                {
                    continue;
                }
                // Only clips stopped partway are moved: one at normalizedTime 0.4 is set to 1 and
                // sampled, while one at 0, or at 1 or beyond, is left as it is.
                if (_animationComponent[Anims[i].Name].normalizedTime >= 1.0f
                    || _animationComponent[Anims[i].Name].normalizedTime <= 0.0f)
                {
                    continue;
                }
                _animationComponent[Anims[i].Name].enabled = true;
                _animationComponent[Anims[i].Name].normalizedTime = 1.0f;
                _animationComponent.Sample();
                _animationComponent[Anims[i].Name].enabled = false;
            }
        }

        public void Stop(AnimationId animationId)
        {
            // An id with no matching clip gives an empty name, and the private Stop treats an
            // empty name as "stop whatever is current".
            Stop(GetAnimationName(animationId));
        }

        /// <summary>
        /// 获取动画名字
        /// </summary>
        /// <param name="animationId"></param>
        /// <returns></returns>
        public string GetAnimationName(AnimationId animationId)
        {
            if (!TypeUtils.IsEnumDefined<AnimationId>(animationId))
            {
                return string.Empty;
            }
            for (int i = 0; i < Anims.Length; i++)
            {
                // The first entry whose parsed type matches is returned, so if two entries map to
                // the same id, the earlier one wins.
                if (animationId == AnimationUtils.GetAnimationType(Anims[i].Name))
                {
                    return Anims[i].Name;
                }
            }
            return string.Empty;
        }

        public string GetAnimationName(int animationIndex)
        {
            // An index out of range, such as -1 or Anims.Length, logs an error and gives an empty
            // name.
            if (animationIndex < 0 || animationIndex >= Anims.Length)
            {
                LogManager.LogError(name, "上不存在动画，序号为", animationIndex);
                return string.Empty;
            }
            return Anims[animationIndex].Name;
        }

        /// <summary>
        /// 获取动画长度
        /// </summary>
        /// <param name="animationId"></param>
        /// <returns></returns>
        public void GetLength(AnimationId animationId, Action<float> action)
        {
            string animationName = GetAnimationName(animationId);
            if (string.IsNullOrEmpty(animationName))
            {
                action(0.0f);
                return;
            }
            AnimationClipAssetPath animAssetPath = IsContains(animationName);
            if (null == animAssetPath)
            {
                LogManager.LogError("UDFAnimation Play None animName = ", animationName);
                action(0.0f);
                return;
            }
            // The length comes from the loaded clip asset, so the callback may run after this
            // method returns; the clip is not added to the component here.
            RAnimationClipLoader.Load(animAssetPath.ResourcePath, (isOk, obj) =>
            {
                if (!isOk || null == obj)
                {
                    LogManager.LogError("UDFAnimation GetClip err! animAssetPath = ", animAssetPath.ResourcePath);
                    action(0.0f);
                    return;
                }
                // Looping clips report -1 instead of their length; a 2.5 s clip with any other
                // wrap mode reports 2.5.
                action(WrapMode.Loop == obj.wrapMode ? -1.0f : obj.length);
            });
        }

        /// <summary>
        /// 动画是否在播放
        /// </summary>
        /// <returns></returns>
        public bool IsPlaying()
        {
            return null != _animationComponent && _animationComponent.isPlaying;
        }

        /// <summary>
        /// 动画是否在播放
        /// </summary>
        /// <returns></returns>
        public bool IsPlaying(AnimationId animationId)
        {
            return null != _animationComponent && _animationComponent.IsPlaying(GetAnimationName(animationId));
        }

        /// <summary>
        /// Starts loads for battle clips the component does not have yet, one per frame; each load
        /// finishes in its own callback, so clips may still be arriving after the coroutine ends.
        /// </summary>
        public IEnumerator PreloadBattleAnimationsAsync()
        {
            if (null == _animationComponent || Anims == null || Anims.Length == 0)
            {
                yield break;
            }
            for (int i = 0, max = Anims.Length; i < max; i++)
            {
                if (Anims[i] == null || null != _animationComponent.GetClip(Anims[i].Name))
                {
                    continue;
                }
                // The battle filter checks the resource path, not the clip name, so a path whose
                // folder contains "UI" also excludes the clip.
                if (!AnimationUtils.IsAnimationForBattle(Anims[i].ResourcePath))
                {
                    continue;
                }
                AnimationClipAssetPath animAssetPath = Anims[i];
                // A new local is captured on each iteration, so each callback adds the clip for
                // its own entry.
                RAnimationClipLoader.Load(animAssetPath.ResourcePath, (isOk, obj) =>
                {
                    if (!isOk || null == obj)
                    {
                        LogManager.LogError("UDFAnimation PreloadBattleAnimationsAsync err! animAssetPath = ", animAssetPath.ResourcePath);
                        return;
                    }
                    _animationComponent.AddClip(obj, animAssetPath.Name);
                });
                yield return null;
            }
        }

        /// <summary>
        /// These base hooks only wait one frame, and PreloadEffectHide does nothing; UDFAnimation
        /// overrides all three.
        /// </summary>
        public virtual IEnumerator PreloadAsync(AnimationId[] animationIds = null)
        {
            yield return null;
        }

        public virtual IEnumerator PreloadEffectShowAsync(AnimationId[] animationIds)
        {
            yield return null;
        }

        public virtual void PreloadEffectHide()
        {
        }

        private AnimationClipAssetPath IsContains(string animName)
        {
            if (string.IsNullOrEmpty(animName))
            {
                return null;
            }
            for (int i = 0, max = Anims.Length; i < max; i++)
            {
                // The name is compared exactly and case-sensitively with each entry's derived
                // Name, and the first match is returned.
                if (animName.Equals(Anims[i].Name))
                {
                    return Anims[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 播放
        /// </summary>
        private void Play(Animation selfAnimation, string animationName, WrapMode wrapMode)
        {
            // Any clip already playing is stopped before the new one starts.
            if (_animationComponent.isPlaying)
            {
                _animationComponent.Stop();
            }
            _animationComponent.Play(animationName);
            // WrapMode.Default keeps the clip's own wrap mode; any other mode is written onto the
            // clip state and stays for later plays of that clip.
            if (WrapMode.Default != wrapMode)
            {
                _animationComponent[animationName].wrapMode = wrapMode;
            }
            _playingAnimationName = animationName;
        }

        /// <summary>
        /// 停止
        /// </summary>
        private void Stop(string animationName)
        {
            // A non-empty name that differs from the current clip is ignored; an empty name, such
            // as one from an unknown id, stops the current clip whatever it is.
            if (!string.IsNullOrEmpty(animationName) && 0 != string.Compare(animationName, _playingAnimationName, StringComparison.Ordinal))
            {
                return;
            }
            if (!_animationComponent.isPlaying)
            {
                return;
            }
            _animationComponent.Stop(_playingAnimationName);
            _playingAnimationName = string.Empty;
        }
    }
}
