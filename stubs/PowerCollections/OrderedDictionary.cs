// Stands in for Wintellect.PowerCollections.OrderedDictionary<TKey,TValue>: a dictionary kept sorted by
// key (the key type's default ordering), enumerated in key order; Keys is virtual for subclasses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    [Serializable]
    public class OrderedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Marked NonSerialized, so a serialized copy of this stub carries no entries and comes
        /// back with a null _items; the PowerCollections class serializes its entries.
        /// </summary>
        [NonSerialized]
        private readonly SortedDictionary<TKey, TValue> _items = new SortedDictionary<TKey, TValue>(Comparer<TKey>.Default);

        public OrderedDictionary()
        {
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public virtual ICollection<TKey> Keys
        {
            get { return _items.Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return _items.Values; }
        }

        public TValue this[TKey key]
        {
            get { return _items[key]; }
            set { _items[key] = value; }
        }

        public void Add(TKey key, TValue value)
        {
            _items.Add(key, value);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            _items.Add(item.Key, item.Value);
        }

        public bool ContainsKey(TKey key)
        {
            return _items.ContainsKey(key);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            TValue value;
            return _items.TryGetValue(item.Key, out value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _items.TryGetValue(key, out value);
        }

        public bool Remove(TKey key)
        {
            return _items.Remove(key);
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return Contains(item) && _items.Remove(item.Key);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
