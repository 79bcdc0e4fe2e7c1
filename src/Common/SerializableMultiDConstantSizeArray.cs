/*
 * Holds a fixed-shape array with any number of dimensions in one flat serialized array, with each
 * dimension's size kept in _multiDCount. The constructor fixes the shape and allocates the product
 * of the sizes. GetValue and SetValue turn an index tuple into a flat position through GetIndex.
 * When the tuple does not fit, they log an error and return default or do nothing.
 */
using System;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    ///     一个可以支持任意维度的，但是Size不变的组合数组；
    ///     主要用于描述一类数据各维度组合概率的情况下
    /// </summary>
    [Serializable]
    public abstract class SerializableMultiDConstantSizeArray<T> : ICloneable
    {
        [SerializeField] private T[] _values;
        [SerializeField] private int[] _multiDCount;

        protected SerializableMultiDConstantSizeArray(int[] multiDCount)
        {
            // A null or empty size list leaves both arrays null, so every later GetValue or
            // SetValue fails.
            if (multiDCount == null || multiDCount.Length <= 0) return;
            // Copies the sizes so later edits to the caller's array cannot change the shape.
            _multiDCount = multiDCount.Clone() as int[];
            var totalCount = 1;
            // Sizes [2,3,4] give 24 slots; any zero size gives an empty array.
            foreach (var oneCount in multiDCount) totalCount *= oneCount;
            _values = new T[totalCount];
        }

        private int DCount =>
            _multiDCount != null ? _multiDCount.Length : 0;

        public void Clear()
        {
            for (var i = 0; i < _values.Length; i++) _values[i] = default;
        }

        public T GetValue(params int[] indexParams)
        {
            var index = GetIndex(indexParams);
            if (_values == null || index < 0 || index >= _values.Length)
            {
                LogManager.LogError("Invalid param ", indexParams);
                return default;
            }

            return _values[index];
        }

        public void SetValue(T value, params int[] indexParams)
        {
            var index = GetIndex(indexParams);
            if (_values == null || index < 0 || index >= _values.Length)
            {
                LogManager.LogError("Invalid param ", indexParams);
                return;
            }

            _values[index] = value;
        }

        public object Clone()
        {
            var clone = (SerializableMultiDConstantSizeArray<T>)this.MemberwiseClone();
            // The values array is copied, so the clone's slots change independently, while
            // _multiDCount stays shared.
            clone._values = _values?.Clone() as T[];
            return clone;
        }

        private int GetIndex(params int[] indexParams)
        {
            if (_multiDCount == null || indexParams.Length != DCount)
            {
                LogManager.LogError("Mismatch d count param count ", indexParams.Length, " while d count ", DCount);
                return -1;
            }

            var index = 0; // 最后的索引
            var factor = 1; // 因子
            // Row-major order, with the last dimension varying fastest: for sizes [2,3,4] and
            // indexes (1,2,3), index becomes 3, then 3+2*4=11, then 11+1*12=23.
            for (var i = DCount - 1; i >= 0; i--)
            {
                if (indexParams[i] < 0 || indexParams[i] >= _multiDCount[i])
                {
                    LogManager.LogError("Invalid param ", indexParams);
                    return -1;
                }

                index += indexParams[i] * factor;
                factor *= _multiDCount[i];
            }

            return index;
        }
    }
}
