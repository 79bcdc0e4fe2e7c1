/*
 * Keeps a one-to-one map between keys and values so either side can be looked up, by holding a
 * Forward and a Reverse dictionary that every mutating method updates together. Adding writes
 * both, removing by key or by value deletes the matching entry from each, and the indexer setter
 * replaces a key by removing and then re-adding it. Enumeration, Count, Keys and Values all read
 * from Forward.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public class TwoWayDictionary<TKey, TValue> : ITwoWayDictionary<TKey, TValue>
    {
        /// <summary>
        /// Rule: Forward[k] == v exactly when Reverse[v] == k, so values must be as unique as keys.
        /// </summary>
        private readonly IDictionary<TKey, TValue> Forward = new Dictionary<TKey, TValue>();
        private readonly IDictionary<TValue, TKey> Reverse = new Dictionary<TValue, TKey>();

        public TwoWayDictionary() { }

        public TwoWayDictionary(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            foreach (var item in items)
            {
                this.Add(item);
            }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => this.Forward.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();

        public void Add(KeyValuePair<TKey, TValue> item) => this.Add(item.Key, item.Value);

        public void Clear()
        {
            this.Forward.Clear();
            this.Reverse.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return this.TryGetValue(item.Key, out TValue value) && item.Value.Equals(value);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            foreach (var kvp in this.Forward)
            {
                array[arrayIndex++] = kvp;
            }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item) => this.Remove(item.Key);

        public int Count => this.Forward.Count;

        public bool IsReadOnly => this.Forward.IsReadOnly && this.Reverse.IsReadOnly;

        public void Add(TKey key, TValue value)
        {
            // Throws ArgumentException if the key is already in Forward, or if the value already
            // maps to another key in Reverse.
            this.Forward.Add(key, value);
            this.Reverse.Add(value, key);
        }

        public bool ContainsKey(TKey key) => this.Forward.ContainsKey(key);

        public bool Remove(TKey key)
        {
            if (!this.ContainsKey(key)) return false;
            // Reads the current value first so its Reverse entry can be dropped before the key
            // leaves Forward.
            return this.Reverse.Remove(this.Forward[key]) && this.Forward.Remove(key);
        }

        public bool TryGetValue(TKey key, out TValue value) => this.Forward.TryGetValue(key, out value);

        public TValue this[TKey key]
        {
            // Returns default(TValue) for a missing key instead of throwing.
            get => this.TryGetValue(key, out TValue value) ? value : default;
            set
            {
                // Removing first also clears the old value from Reverse: with 1→"a", setting
                // this[1] = "b" leaves Reverse holding only "b"→1.
                if (this.ContainsKey(key)) this.Remove(key);
                this.Add(key, value);
            }
        }

        public ICollection<TKey> Keys => this.Forward.Keys;

        public ICollection<TValue> Values => this.Forward.Values;

        public bool ContainsValue(TValue value) => this.Reverse.ContainsKey(value);

        public bool RemoveValue(TValue value)
        {
            if (!this.ContainsValue(value)) return false;
            return this.Forward.Remove(this.Reverse[value]) && this.Reverse.Remove(value);
        }

        public bool TryGetKey(TValue value, out TKey key) => this.Reverse.TryGetValue(value, out key);
    }
}
