/*
 * Plays a serialized list of NormalEffectObject entries on this object's transform. Awake hands
 * each entry the transform, so automatic and looping playback have a parent. Update ticks every
 * entry and every extra copy started by Play with retainPlaying. Copies live in a separate list
 * and are dropped once they stop playing or when StopAll runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace com.bribevex.SDK
{
    public class NormalEffectComponent : MonoBehaviour
    {
        public List<NormalEffectObject> EffectObjects = new List<NormalEffectObject>();
        List<NormalEffectObject> _sequencesTemp = new List<NormalEffectObject>();
        #region Unity function
        void Awake()
        {
            for (int i = 0; i < EffectObjects.Count; i++)
            {
                EffectObjects[i].SetTransform(this.transform);
            }
        }

        void Update()
        {
            float deltaTime = Time.deltaTime;
            // Serialized entries are ticked every frame, playing or not, because their loop timers
            // advance inside Tick.
            for (int i = 0, sz = EffectObjects.Count; i < sz; i++)
            {
                EffectObjects[i].Tick(deltaTime);
            }

            // Backwards so RemoveAt does not skip entries.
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
        #endregion
        public void PlayAll()
        {
            for (int i = 0; i < EffectObjects.Count; i++)
            {
                // Calls each entry's OnEnable, which plays it if it is set to play automatically
                // and restarts its loop timer.
                EffectObjects[i].OnEnable();
            }
        }

        public void DelayPlay(float delay, int index = 0)
        {
            StartCoroutine(SynDelayPlay(delay, index));
        }

        IEnumerator SynDelayPlay(float delay, int index)
        {
            // WaitForSeconds waits in scaled time, so the delay stretches or stalls with
            // Time.timeScale.
            yield return new WaitForSeconds(delay);
            Play(index);
        }

        public void Play(int index = 0)
        {
            // An index past the end is ignored.
            if (EffectObjects.Count <= index) { return; }
            EffectObjects[index].Play(this.transform);
        }

        public void Play(bool retainPlaying, int index = 0)
        {
            if (!retainPlaying)
            {
                Play(index);
                return;
            }
            if (index >= EffectObjects.Count) { return; }
            // When the entry is idle, replaying it is enough. Only a running entry is deep copied
            // so both play, and the copy is tracked so Update ticks it and later prunes it.
            if (!EffectObjects[index].IsPlaying())
            {
                Play(index);
                return;
            }
            NormalEffectObject copyObj = EffectObjects[index].DeepCopy() as NormalEffectObject;
            copyObj.Play(this.transform);
            _sequencesTemp.Add(copyObj);
        }

        public void Stop(int index)
        {
            if (EffectObjects.Count <= index) { return; }
            // Stops only the serialized entry; copies started for the same index keep playing.
            EffectObjects[index].Stop();
        }

        public void StopAll()
        {
            for (int i = 0, sz = EffectObjects.Count; i < sz; i++)
            {
                EffectObjects[i].Stop(true);
            }
            for (int i = 0, sz = _sequencesTemp.Count; i < sz; i++)
            {
                _sequencesTemp[i].Stop(true);
            }
            _sequencesTemp.Clear();
        }

        public IEnumerator PreloadAsync()
        {
            for (int i = 0, sz = EffectObjects.Count; i < sz; i++)
            {
                yield return EffectObjects[i].PreloadAsync();
            } // i
        }
    }
}
