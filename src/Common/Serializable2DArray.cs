/*
 * Stores a jagged two-dimensional collection as two flat serialized lists: _counts holds each
 * row's length and _values holds every row's elements back to back in row order. A row's elements
 * begin at the sum of all earlier row lengths, and each indexed method recomputes that sum by
 * walking _counts. Element-level calls insert into or remove from _values and adjust the matching
 * count. Push1D and Pop1D touch only _counts, and Resize1D then resizes _values to the summed
 * length. Bad indexes are ignored, or answered with default or an empty list, rather than thrown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    ///     这是一个2维数组集合, 用于序列化显示
    /// </summary>
    public abstract class Serializable2DArray<T> : ICloneable
    {
        /// <summary>
        ///     第一个维度的数组大小引用
        /// </summary>
        [SerializeField] private List<int> _counts = new List<int>();

        /// <summary>
        ///     第一个维度的数据引用
        /// </summary>
        [SerializeField] private List<T> _values = new List<T>();

        public int OneDCount => _counts.Count;

        public void Clear()
        {
            _values.Clear();
            _counts.Clear();
        }

        /// <summary>
        /// Removes trailing rows or appends empty ones until there are count rows. It then asks
        /// ContainerUtils.Resize to bring _values to the summed row length, passing default as the
        /// filler; for example, counts [2,3] resized to one row give a total of 2.
        /// </summary>
        public void Resize1D(int count)
        {
            var c1D = OneDCount;
            for (var i = count; i < c1D; i++) Pop1D();
            for (var i = c1D; i < count; i++) Push1D();
            var totalCount = CalcTotalCount();
            if (totalCount != SingleDCount) ContainerUtils.Resize(_values, totalCount, () => default);
        }

        public void Push1D()
        {
            _counts.Add(0);
        }

        /// <summary>
        /// Drops only the last count; that row's elements stay in _values until something resizes
        /// the list.
        /// </summary>
        public void Pop1D()
        {
            if (OneDCount <= 0) return;
            _counts.RemoveAt(OneDCount - 1);
        }

        public void Resize2D(int i, int count)
        {
            var c2D = Get2DCount(i);
            for (var start = count; start < c2D; start++) Pop2D(i);
            for (var start = c2D; start < count; start++) Push2D(i, default);
        }

        public int Get2DCount(int i)
        {
            return i >= 0 && i < OneDCount ? _counts[i] : 0;
        }

        /// <summary>
        /// Sums the lengths of rows 0 to i-1, so with counts [2,3,1] row 2 starts at 5; a row that
        /// does not exist gives -1.
        /// </summary>
        private int Get2DStartIndex(int i)
        {
            if (i < 0 || i >= OneDCount) return -1;
            var start = 0;
            for (var j = 0; j < i; j++) start += _counts[j];
            return start;
        }

        public void Push2D(int i, T value)
        {
            var start = Get2DStartIndex(i);
            if (start < 0 || start > _values.Count) return;
            // Appends at the end of row i: with counts [2,1] and values [a,b,c], Push2D(0,x)
            // inserts at 2, giving [a,b,x,c].
            _values.Insert(_values.Count == start ? start : start + Get2DCount(i), value);
            _counts[i]++;
        }

        public void Pop2D(int i)
        {
            var count = Get2DCount(i);
            if (count <= 0) return;
            var start = Get2DStartIndex(i);
            if (start < 0 || start > _values.Count) return;
            _values.RemoveAt(start + count - 1);
            _counts[i]--;
        }

        public void RemoveAt(int i, int j)
        {
            var c2D = Get2DCount(i);
            if (c2D <= 0) return;
            var start = Get2DStartIndex(i);
            if (start < 0 || start > _values.Count) return;
            if (j < 0 || j >= Get2DCount(i)) return;
            _values.RemoveAt(start + j);
            _counts[i]--;
        }

        public List<T> Get1DValue(int i)
        {
            if (i < 0 || i >= OneDCount) return new List<T>();
            var start = Get2DStartIndex(i);
            var count = Get2DCount(i);
            if (start < 0 || start > _values.Count || count <= 0) return new List<T>();
            // GetRange returns a new list, so changing the result does not alter the stored row.
            return _values.GetRange(start, count);
        }

        public T Get2DValue(int i, int j)
        {
            if (i < 0 || i >= OneDCount || j < 0 || j >= _counts[i]) return default;
            var start = Get2DStartIndex(i);
            if (start < 0 || start > _values.Count) return default;
            return _values[start + j];
        }

        public void Set2DValue(int i, int j, T value)
        {
            if (i < 0 || i >= OneDCount || j < 0 || j >= _counts[i]) return;
            var start = Get2DStartIndex(i);
            if (start < 0 || start > _values.Count) return;
            _values[start + j] = value;
        }

        public int SingleDCount => _values != null ? _values.Count : 0;

        public T GetSingleD(int index)
        {
            if (_values == null || index < 0 || index >= _values.Count) return default;
            return _values[index];
        }

        public void SetSingleD(int index, T value)
        {
            if (_values == null || index < 0 || index >= _values.Count) return;
            _values[index] = value;
        }

        public object Clone()
        {
            // MemberwiseClone copies only references, so the clone shares the same _counts and
            // _values lists with this instance.
            return this.MemberwiseClone();
        }

        private int CalcTotalCount()
        {
            var count = 0;
            foreach (var oneCount in _counts) count += oneCount;
            return count;
        }
    }
}
