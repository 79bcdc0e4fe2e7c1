/*
 * Plays effects tied to animations. A serialized list of AnimationEffectObject entries is searched
 * by animation name, and each played entry is added to a list of active sequences; when that entry
 * is still running, a deep copy is added instead. Update advances every active sequence by the
 * frame delta and drops those that no longer report playing. StopEffect and StopAll stop sequences
 * with or without fade-out, and OnDisable stops everything. The preload coroutines walk the same
 * serialized list, optionally filtered by animation type.
 */
using UnityEngine;
using System.Collections.Generic;
using com.bribevex.Common;
using System.Collections;

namespace com.bribevex.SDK
{
    public class AnimationEffectComponent : MonoBehaviour
    {
        [SerializeField]
        List<AnimationEffectObject> _effectObjects = new List<AnimationEffectObject>();
        /// <summary>
        /// Active sequences: serialized entries or their copies that were played and have not yet
        /// been pruned by Update or cleared by StopAll.
        /// </summary>
        List<AnimationEffectObject> _sequencesTemp = new List<AnimationEffectObject>();

        void OnDisable()
        {
            StopAll(true);
        }

        void Update()
        {
            float deltaTime = Time.deltaTime;
            // Walks backwards so RemoveAt does not shift the entries still to be visited.
            for (int i = _sequencesTemp.Count - 1; i >= 0; i--)
            {
                if (!_sequencesTemp[i].IsPlaying())
                {
                    _sequencesTemp.RemoveAt(i);
                    continue;
                }
                _sequencesTemp[i].Tick(deltaTime);
            } // i
        }

        public IEnumerator PreloadAsync(AnimationId[] animationIds = null)
        {
            for (int i = 0, sz = _effectObjects.Count; i < sz; i++)
            {
                // A null animationIds preloads every entry. Otherwise an entry is preloaded only
                // if the type derived from its animation name appears in the array, and the break
                // keeps a repeated id from preloading it twice.
                if (animationIds == null)
                {
                    yield return _effectObjects[i].PreloadAsync();
                }
                else
                {
                    for (int j = 0; j < animationIds.Length; j++)
                    {
                        if (animationIds[j] != AnimationUtils.GetAnimationType(_effectObjects[i].AnimationName)) { continue; }
                        yield return _effectObjects[i].PreloadAsync();
                        break;
                    }
                }
            } // i
        }

        public IEnumerator PreloadShowEffectsAsync(AnimationId[] animationIds)
        {
            for (int i = 0, sz = _effectObjects.Count; i < sz; i++)
            {
                // Unlike PreloadAsync there is no preload-all fallback, so animationIds must not
                // be null here.
                for (int j = 0; j < animationIds.Length; j++)
                {
                    if (animationIds[j] != AnimationUtils.GetAnimationType(_effectObjects[i].AnimationName)) { continue; }
                    yield return _effectObjects[i].PreloadShowAsync();
                    break;
                }
            } // i
        }

        public void PreloadHideEffects()
        {
            for (int i = 0, sz = _effectObjects.Count; i < sz; i++)
            {
                _effectObjects[i].PreloadHide();
            } // i
        }

        /// <summary>
        /// 动作特效不能用cache，状态可能会混乱
        /// </summary>
        /// <param name="effectName"></param>
        /// <param name="speedRate"></param>
        public bool PlayEffect(string effectName, float speedRate = 1f)
        {
            AnimationEffectObject effect = GetNewEffectObject(effectName);
            // Returns false without playing when no serialized entry matches the name.
            if (effect == null)
            {
                return false;
            }
            effect.Play(this.transform);
            return true;
        }

        public void StopEffect(string effectName, bool isFadeOut = true)
        {
            if (string.IsNullOrEmpty(effectName)) { return; }
            // Only entries flagged IsAnimationEndPlayEffect can be stopped by name, and only the
            // first active match is stopped. It stays in the list until Update sees that it has
            // finished.
            for (int i = 0, sz = _sequencesTemp.Count; i < sz; i++)
            {
                if (_sequencesTemp[i].IsAnimationEndPlayEffect && _sequencesTemp[i].Equals(effectName))
                {
                    _sequencesTemp[i].Stop(isFadeOut);
                    break;
                }
            } // i
        }

        public void StopAll(bool isFadeOut = true)
        {
            for (int i = _sequencesTemp.Count - 1; i >= 0; i--)
            {
                _sequencesTemp[i].Stop(isFadeOut);
            } // i
            // Clearing after stopping means the stopped sequences are no longer ticked.
            _sequencesTemp.Clear();
        }

        AnimationEffectObject GetNewEffectObject(string effectName)
        {
            AnimationEffectObject effectObject = null;
            // The loop does not break, so when several entries match the name the last one wins.
            for (int i = 0, sz = _effectObjects.Count; i < sz; i++)
            {
                if (_effectObjects[i] == null || !_effectObjects[i].Equals(effectName)) { continue; }
                effectObject = _effectObjects[i];
            }
            if (effectObject == null)
            {
                return null;
            }
            // A running entry is duplicated so the new play does not reset its state; an idle
            // entry is reused as it is.
            if (effectObject.IsPlaying())
            {
                effectObject = effectObject.DeepCopy() as AnimationEffectObject;
            }
            _sequencesTemp.Add(effectObject);
            return effectObject;
        }
    }
}
