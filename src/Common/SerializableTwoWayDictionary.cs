/*
 * Implements ITwoWayDictionary with two parallel serialized lists, giving lookup from key to value
 * and from value back to key. Forward lookups scan _keys and reverse lookups scan _values with
 * IndexOf, so both are linear, and reverse lookups find the first matching entry. Add keeps keys
 * unique by overwriting but does not check whether the value is already present, so two keys can
 * share a value. The KeyValuePair members are built on the key-based ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    ///     一个可以序列化显示灵活性更高的TwoWayDictionary
    /// </summary>
    [Serializable]
    public abstract class SerializableTwoWayDictionary<TKey, TValue> : ITwoWayDictionary<TKey, TValue>
    {
        [SerializeField] private List<TKey> _keys = new List<TKey>();
        [SerializeField] private List<TValue> _values = new List<TValue>();

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Stops at the shorter list, so a trailing key or value without a partner is skipped.
            for (var i = 0; i < _keys.Count && i < _values.Count; i++)
                yield return new KeyValuePair<TKey, TValue>(_keys[i], _values[i]);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            _keys.Clear();
            _values.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // A pair counts as present only when the key exists and its stored value is equal
            // under object.Equals.
            return TryGetValue(item.Key, out var value) && Equals(value, item.Value);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Writes entries one after another from arrayIndex; the array must have room for all
            // of them or the write throws.
            foreach (var pair in this) array[arrayIndex++] = pair;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when key and value both match, so a pair with a different stored value
            // is left alone.
            if (!Contains(item)) return false;
            Remove(item.Key);
            return true;
        }

        public int Count => _keys != null ? _keys.Count : 0;
        /// <summary>
        /// Nothing here assigns it, so it reads false.
        /// </summary>
        public bool IsReadOnly { get; private set; }

        public void Add(TKey key, TValue value)
        {
            var index = _keys.IndexOf(key);
            if (0 <= index && index < _values.Count)
                _values[index] = value;
            else
            {
                _keys.Add(key);
                _values.Add(value);
            }
        }

        public bool ContainsKey(TKey key)
        {
            var index = _keys.IndexOf(key);
            return 0 <= index && index < _keys.Count;
        }

        public bool Remove(TKey key)
        {
            var index = _keys.IndexOf(key);
            if (index < 0 || index >= _values.Count) return false;
            _keys.RemoveAt(index);
            _values.RemoveAt(index);
            return true;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            value = default;
            var index = _keys.IndexOf(key);
            if (index < 0 || index >= _keys.Count) return false;
            value = _values[index];
            return true;
        }

        public TValue this[TKey key]
        {
            get
            {
                TryGetValue(key, out var value);
                return value;
            }
            set => Add(key, value);
        }

        /// <summary>
        /// These are the live lists; adding or removing through them changes this dictionary
        /// without keeping the two lists paired.
        /// </summary>
        public ICollection<TKey> Keys => _keys;
        public ICollection<TValue> Values => _values;


        public bool ContainsValue(TValue value)
        {
            var index = _values.IndexOf(value);
            return 0 <= index && index < _values.Count;
        }

        /// <summary>
        /// Removes the first entry holding this value, together with its key.
        /// </summary>
        public bool RemoveValue(TValue value)
        {
            var index = _values.IndexOf(value);
            if (index < 0 || index >= _values.Count) return false;
            _keys.RemoveAt(index);
            _values.RemoveAt(index);
            return true;
        }

        public bool TryGetKey(TValue value, out TKey key)
        {
            key = default;
            var index = _values.IndexOf(value);
            if (index < 0 || index >= _values.Count) return false;
            key = _keys[index];
            return true;
        }
    }
}
