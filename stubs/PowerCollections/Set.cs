// Stands in for Wintellect.PowerCollections.Set<T>: an unordered collection of distinct items
// (Add, Contains, Remove, Clear, Count, enumeration).
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class Set<T> : ICollection<T>
    {
        private readonly HashSet<T> _items = new HashSet<T>();

        public Set()
        {
        }

        public int Count
        {
            get { return _items.Count; }
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// True here means the item was new and an equal item already present is kept;
        /// PowerCollections' Set.Add instead replaces an equal item and returns true when one was
        /// present.
        /// </summary>
        public bool Add(T item)
        {
            return _items.Add(item);
        }

        void ICollection<T>.Add(T item)
        {
            _items.Add(item);
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public bool Remove(T item)
        {
            return _items.Remove(item);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
