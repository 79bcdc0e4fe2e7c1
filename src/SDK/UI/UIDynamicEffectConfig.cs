/*
 * Holds the dynamic effect configuration as a serialized, string-keyed dictionary of
 * UIDynamicEffectData. Entries are added under the string form of their Id, and are looked up or
 * removed by an effect name or its raw string. Find logs and returns null for an unknown name.
 * Check walks the stored pairs and logs each entry with an empty key, a null value, or a key that
 * differs from the value's UIDynamicEffectNameString, without changing anything.
 */
using System;
using Wintellect.PowerCollections;

using com.bribevex.Common;
using UnityEngine;
using UnityEngine.Serialization;

namespace com.bribevex.SDK.UI
{
    [Serializable]
    public class UIDynamicEffectConfig : JsonData
    {
        /// <summary>
        /// The only storage, marked for Unity serialization although private.
        /// </summary>
        [UnityEngine.SerializeField]
        UIDynamicEffectDataSerializableDictionary _values = new UIDynamicEffectDataSerializableDictionary();

        public UIDynamicEffectConfig() : base()
        {
        }

        public int Count { get { return _values.Count; } }

        public void Add(UIDynamicEffectData value)
        {
            // The key is Id.ToString(), so Check flags the entry if that string differs from
            // UIDynamicEffectNameString.
            _values.Add(value.Id.ToString(), value);
        }

        public void Remove(UIDynamicEffectName id)
        {
            _values.Remove(id.ToString());
        }

        public void Remove(string idString)
        {
            _values.Remove(idString);
        }

        /// <summary>
        /// The callback returns false to stop the walk early, or true to move to the next pair.
        /// </summary>
        public void Foreach(Func<string, UIDynamicEffectData, bool> doAction)
        {
            foreach (var pair in _values)
            {
                if (!doAction(pair.Key, pair.Value))
                    return;
            }
        }

        public UIDynamicEffectData Find(UIDynamicEffectName id)
        {
            UIDynamicEffectData uiDynamicEffectData;
            // Looks up the same ToString() form that Add uses for the key.
            if (!_values.TryGetValue(id.ToString(), out uiDynamicEffectData))
            {
                LogManager.LogError("找不到配置", id);
                return null;
            }

            return uiDynamicEffectData;
        }

        public void Check()
        {
            foreach (var pair in _values)
            {
                // At most one error is logged per entry; the combined case is tested first so the
                // next branch never reads a null value.
                if (string.IsNullOrEmpty(pair.Key) && null == pair.Value)
                {
                    LogManager.LogError("Null == Key && Null == Value");
                    continue;
                }

                if (string.IsNullOrEmpty(pair.Key))
                {
                    LogManager.LogError("Null == Key : ", pair.Value.UIDynamicEffectNameString);
                    continue;
                }

                if (null == pair.Value)
                {
                    LogManager.LogError("Null == Value : ", pair.Key);
                    continue;
                }

                // The comparison is ordinal, so keys that differ only in case are reported.
                if (string.Compare(pair.Key, pair.Value.UIDynamicEffectNameString, StringComparison.Ordinal) != 0)
                {
                    LogManager.LogError("Key != Value : ", pair.Key, ", ", pair.Value.UIDynamicEffectNameString);
                    continue;
                }
            }
        }
    }
}
