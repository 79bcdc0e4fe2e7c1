/*
 * Makes a key-sorted PowerCollections OrderedDictionary persistable by Unity, which serializes the
 * two parallel lists instead of the dictionary itself: entries are copied into them before
 * serialization and rebuilt from them afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    using Wintellect.PowerCollections;
    [System.Serializable]
    public abstract class QuickSerializableSortedDictionary<TKey, TValue> : OrderedDictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField]
        protected List<TKey> _keys = new List<TKey>();
        [SerializeField]
        protected List<TValue> _values = new List<TValue>();

        protected QuickSerializableSortedDictionary()
        {

        }

        public void OnBeforeSerialize()
        {
            _keys.Clear();
            _values.Clear();

            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                _keys.Add(pair.Key);
                _values.Add(pair.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            Clear();

            if (_keys == null || _values == null)
                return;

            // Pairs keys and values by index up to the shorter list, so surplus keys or values are
            // dropped.
            for (int i = 0, count = System.Math.Min(_keys.Count, _values.Count); i < count; i++)
            {
                Add(_keys[i], _values[i]);
            }
        }
    }
}
