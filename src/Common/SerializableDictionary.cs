/*
 * Keeps a dictionary as two parallel serialized lists, where the key at one index pairs with the
 * value at the same index. Lookups scan _keys with IndexOf, so each costs time linear in the entry
 * count. A key whose index has no matching value slot is treated as missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    ///     一个可以序列化显示灵活性更高的Dictionary
    /// </summary>
    [Serializable]
    public abstract class SerializableDictionary<TKey, TValue>
    {
        [SerializeField] private List<TKey> _keys = new List<TKey>();
        [SerializeField] private List<TValue> _values = new List<TValue>();

        public void Clear()
        {
            _keys.Clear();
            _values.Clear();
        }


        public TValue this[TKey key]
        {
            // Reading a missing key returns default instead of throwing; writing goes through Add,
            // so it overwrites or appends.
            get => TryGetValue(key, out var value) ? value : default;
            set => Add(key, value);
        }

        public int Count => _keys != null ? _keys.Count : 0;

        /// <summary>
        /// Both properties hand out the live lists, so edits through them change the dictionary
        /// directly.
        /// </summary>
        public List<TKey> Keys => _keys;
        public List<TValue> Values => _values;

        public void Add(TKey key, TValue value)
        {
            // An existing key has its value replaced in place; a new key is appended to both
            // lists.
            var index = _keys.IndexOf(key);
            if (0 <= index && index < _values.Count)
            {
                _values[index] = value;
            }
            else
            {
                _keys.Add(key);
                _values.Add(value);
            }
        }

        public bool ContainsKey(TKey key)
        {
            var index = _keys.IndexOf(key);
            return 0 <= index && index < _values.Count;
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
            if (index < 0 || index >= _values.Count) return false;
            value = _values[index];
            return true;
        }
    }
}
