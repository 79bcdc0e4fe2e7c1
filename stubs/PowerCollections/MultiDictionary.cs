// Stands in for Wintellect.PowerCollections.MultiDictionary<TKey,TValue>: each key maps to a collection of
// values; with allowDuplicateValues false a value appears at most once per key. A key whose last value
// is removed disappears.
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class MultiDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, ICollection<TValue>>>
    {
        private readonly bool _allowDuplicateValues;
        private readonly Dictionary<TKey, List<TValue>> _items = new Dictionary<TKey, List<TValue>>();

        public MultiDictionary(bool allowDuplicateValues)
        {
            _allowDuplicateValues = allowDuplicateValues;
        }

        /// <summary>
        /// Gives a read-only view, or an empty array for an absent key, and has no setter, unlike
        /// PowerCollections, whose collection for a key is read-write and whose indexer can also be
        /// set.
        /// </summary>
        public ICollection<TValue> this[TKey key]
        {
            get
            {
                List<TValue> values;
                return _items.TryGetValue(key, out values) ? values.AsReadOnly() : (ICollection<TValue>)new TValue[0];
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                List<TValue> all = new List<TValue>();
                foreach (List<TValue> values in _items.Values)
                {
                    all.AddRange(values);
                }
                return all.AsReadOnly();
            }
        }

        public void Add(TKey key, TValue value)
        {
            List<TValue> values;
            if (!_items.TryGetValue(key, out values))
            {
                values = new List<TValue>();
                _items.Add(key, values);
            }
            else if (!_allowDuplicateValues && values.Contains(value))
            {
                return;
            }
            values.Add(value);
        }

        public bool ContainsKey(TKey key)
        {
            return _items.ContainsKey(key);
        }

        public bool Contains(TKey key, TValue value)
        {
            List<TValue> values;
            return _items.TryGetValue(key, out values) && values.Contains(value);
        }

        public bool Remove(TKey key)
        {
            return _items.Remove(key);
        }

        public bool Remove(TKey key, TValue value)
        {
            List<TValue> values;
            if (!_items.TryGetValue(key, out values) || !values.Remove(value))
            {
                return false;
            }
            if (values.Count == 0)
            {
                _items.Remove(key);
            }
            return true;
        }

        public void Clear()
        {
            _items.Clear();
        }

        public IEnumerator<KeyValuePair<TKey, ICollection<TValue>>> GetEnumerator()
        {
            foreach (KeyValuePair<TKey, List<TValue>> pair in _items)
            {
                yield return new KeyValuePair<TKey, ICollection<TValue>>(pair.Key, pair.Value.AsReadOnly());
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
