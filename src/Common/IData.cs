/*
 * Declares the contracts that table and config data follow: a row maps its cells through an
 * ITableSerializer read column by column, and PostImportData runs once all data is in; further
 * interfaces mark JSON-loaded data, enum-generating rows, two-way and pair-keyed dictionaries,
 * rows chained by predecessor, and deep-copyable objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
    /// <summary>
    /// 表格行或配置数据
    /// </summary>
    public interface IData
    {
        /// <summary>
        /// 读入所有数据后的后续处理
        /// </summary>
        void PostImportData();
    }

    /// <summary>
    /// 由json读入的配置数据
    /// </summary>
    public interface IJsonData
    {
    }

    /// <summary>
    /// 以json串保存元素的容器
    /// </summary>
    public interface IJsonContainer<T>
    {
    }

    /// <summary>
    /// 表格的一行
    /// </summary>
    public interface ITableTemplateBase : IData
    {
        /// <summary>
        /// The row's id within its table.
        /// </summary>
        int TemplateId { get; }

        /// <summary>
        /// Fields must be read in the table's column order, since each serializer call moves on by
        /// one column.
        /// </summary>
        void MapData(ITableSerializer s);
    }

    /// <summary>
    /// 可生成枚举的表格行：EnumString为枚举成员名，Comment为其注释
    /// </summary>
    public interface ITableTemplateEnum
    {
        string EnumString { get; }

        string Comment { get; }
    }

    /// <summary>
    /// 按列顺序读取表格一行中的字段，每次Parse或SkipField前进一列
    /// </summary>
    public interface ITableSerializer
    {
        ITableSerializer Parse(int lineIndex, ref int value);

        ITableSerializer Parse(int lineIndex, ref uint value);

        ITableSerializer Parse(int lineIndex, ref bool value);

        ITableSerializer Parse(int lineIndex, ref long value);

        ITableSerializer Parse(int lineIndex, ref ulong value);

        ITableSerializer Parse(int lineIndex, ref float value);

        ITableSerializer Parse(int lineIndex, ref string value);

        ITableSerializer Parse(int lineIndex, ref string[] value);

        ITableSerializer Parse(int lineIndex, ref int[] value);

        ITableSerializer Parse(int lineIndex, ref float[] value);

        ITableSerializer Parse(int lineIndex, ref Vector2 value);

        ITableSerializer Parse(int lineIndex, ref Vector3 value);

        ITableSerializer Parse(int lineIndex, ref Vector4 value);

        ITableSerializer Parse(int lineIndex, ref Color value);

        ITableSerializer Parse<T>(int lineIndex, ref T value, T defualtEnumValue);

        ITableSerializer Parse<T>(int lineIndex, ref T[] value, T defualtEnumValue);

        /// <summary>
        /// Use SkipField for each column a row ignores, or every later field reads the wrong cell.
        /// </summary>
        void SkipField(int lineIndex);
    }

    /// <summary>
    /// 表格一行中重复出现的一组字段
    /// </summary>
    public interface ITableDataArrayElement
    {
        /// <summary>
        /// Reads the group's columns through the row's own serializer; SkipField passes over them
        /// instead, so the row's later columns stay aligned either way.
        /// </summary>
        void MapData(ITableSerializer s, int lineIndex);

        void SkipField(ITableSerializer s, int lineIndex);

        bool Valid { get; }
    }

    /// <summary>
    /// 键和值都唯一、可由值反查键的字典
    /// </summary>
    public interface ITwoWayDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
    }

    /// <summary>
    /// 以两个键组成的Pair为键的字典
    /// </summary>
    public interface IPairKeyDictionary<TKey1, TKey2, TValue>
    {
        /// <summary>
        /// Each key is a PowerCollections Pair joining both keys.
        /// </summary>
        ICollection<Pair<TKey1, TKey2>> Keys { get; }

        /// <summary>
        /// The indexer takes the two keys separately rather than as a Pair.
        /// </summary>
        TValue this[TKey1 key1, TKey2 key2] { get; }
    }

    /// <summary>
    /// 有前驱的表格行，DataManager.GetOrderedIdsByPreKey据此把行串成链
    /// </summary>
    public interface IPreOrdered<T>
    {
        T Pre { get; }

        T Current { get; }
    }

    public interface ICopyInterface
    {
        /// <summary>
        /// Returns the copy typed as object, so callers cast it back.
        /// </summary>
        object DeepCopy();
    }
}
