/*
 * Plays a group of NormalEffectComponent entries together. Enabling the object starts a coroutine
 * that waits one frame and then calls PlayAll on each non-null entry. Disabling stops that pending
 * coroutine and calls StopAll on each entry, and PreloadAsync preloads the entries in array order.
 */
using UnityEngine;
using com.bribevex.Common;
using System.Collections;

namespace com.bribevex.SDK
{
    public class NormalEffectArrayComponent : MonoBehaviour
    {
        public NormalEffectComponent[] EffectObjects;

        #region Unity function
        void OnEnable()
        {
            // Stopping by name first keeps repeated enables from queuing more than one play; this
            // works because the coroutine is also started by name.
            StopCoroutine("SyncOnEnable");
            StartCoroutine("SyncOnEnable");
        }

        IEnumerator SyncOnEnable()
        {
            if (EffectObjects == null || EffectObjects.Length <= 0) { yield break; }
            yield return null;
            Play();
        }

        void OnDisable()
        {
            // Cancels a play still waiting for its frame, so it cannot fire after the object is
            // disabled.
            StopCoroutine("SyncOnEnable");
            for (int i = 0; i < EffectObjects.Length; i++)
            {
                if (EffectObjects[i] == null) { continue; }
                EffectObjects[i].StopAll();
            }
        }

        void Play()
        {
            for (int i = 0; i < EffectObjects.Length; i++)
            {
                if (EffectObjects[i] == null) { continue; }
                EffectObjects[i].PlayAll();
            } // i
        }

        public IEnumerator PreloadAsync()
        {
            for (int i = 0; i < EffectObjects.Length; i++)
            {
                if (EffectObjects[i] == null) { continue; }
                yield return EffectObjects[i].PreloadAsync();
            } // i
        }
        #endregion
    }
}
