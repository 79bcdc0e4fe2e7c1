/*
 * Extension and static helpers over lists, arrays, collections and dictionaries. Most of them
 * return null, default or false, or do nothing, when handed a null container instead of throwing.
 * The helpers stand alone except in two places. First and Last go through ElementAt. The three
 * AddRange overloads share one rule: a key that is already in the receiving dictionary keeps its
 * value, and only new keys are copied in from the other dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.bribevex.Common
{
    public static class ContainerUtils
    {
        /// <summary>
        /// When outList is given, it is cleared and refilled, so one list can be reused across
        /// calls. Its earlier contents are lost.
        /// </summary>
        public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source, List<TSource> outList = null)
        {
            if (source == null) { return null; }
            List<TSource> list = outList ?? new List<TSource>();
            list.Clear();
            list.AddRange(source);
            return list;
        }

        /// <summary>
        /// The new list is sized to the original. Each slot holds the element's DeepCopy result
        /// cast back to T, so a null element throws.
        /// </summary>
        public static List<T> DeepCopyList<T>(this List<T> list) where T : ICopyInterface
        {
            if (list == null) { return null; }
            List<T> retList = new List<T>(list.Count);
            for (int i = 0, count = list.Count; i < count; ++i)
            {
                retList.Add((T)list[i].DeepCopy());
            }
            return retList;
        }

        /// <summary>
        /// The array is sized from Count and filled by enumeration, so the collection must not
        /// change size while this runs.
        /// </summary>
        public static TSource[] ToArray<TSource>(this ICollection<TSource> source)
        {
            if (source == null) { return null; }
            TSource[] array = new TSource[source.Count];
            int index = 0;
            foreach (var item in source)
            {
                array[index++] = item;
            }
            return array;
        }

        /// <summary>
        /// Grows the list by appending newFunc results or shrinks it by cutting the tail. For
        /// example, a 5-item list resized to 7 gets two newFunc calls, and resized to 3 it loses
        /// indexes 3 and 4. A negative size leaves the list untouched.
        /// </summary>
        public static void Resize<T>(this List<T> list, int size, Func<T> newFunc)
        {
            if (list == null || size < 0 || size == list.Count) { return; }
            // This loop runs only when size exceeds Count. Otherwise the start value is zero or
            // negative.
            for (int i = size - list.Count; i > 0; --i)
            {
                list.Add(newFunc());
            }
            if (size < list.Count)
            {
                list.RemoveRange(size, list.Count - size);
            }
        }

        /// <summary>
        /// Entries flow from target into source. Keys already in source are skipped, so the
        /// existing values win.
        /// </summary>
        public static void AddRange<TKey, TValue>(this Dictionary<TKey, TValue> source, Dictionary<TKey, TValue> target)
        {
            if (source == null || target == null) { return; }
            foreach (var item in target)
            {
                if (source.ContainsKey(item.Key)) { continue; }
                source.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Walks the parallel Keys and Values lists by index, so Values must have an entry at every
        /// index that Keys has.
        /// </summary>
        public static void AddRange<TKey, TValue>(this SerializableDictionary<TKey, TValue> source, SerializableDictionary<TKey, TValue> target)
        {
            if (source == null || target == null) { return; }
            for (int i = 0; i < target.Keys.Count; ++i)
            {
                if (source.ContainsKey(target.Keys[i])) { continue; }
                source.Add(target.Keys[i], target.Values[i]);
            }
        }

        public static void AddRange<TKey, TValue>(this Dictionary<TKey, TValue> source, SerializableDictionary<TKey, TValue> target)
        {
            if (source == null || target == null) { return; }
            for (int i = 0; i < target.Keys.Count; ++i)
            {
                if (source.ContainsKey(target.Keys[i])) { continue; }
                source.Add(target.Keys[i], target.Values[i]);
            }
        }

        /// <summary>
        /// With a null newFunc every slot keeps default(T). Slots are filled from the last index
        /// down, and a negative length throws when the array is allocated.
        /// </summary>
        public static T[] NewArray<T>(int arrayLength, Func<T> newFunc)
        {
            T[] array = new T[arrayLength];
            for (int i = array.Length - 1; i >= 0; --i)
            {
                if (newFunc == null) { continue; }
                array[i] = newFunc();
            }
            return array;
        }

        /// <summary>
        /// Same as above, but each index is passed to newFunc. For example, length 3 calls
        /// newFunc(2), newFunc(1), then newFunc(0).
        /// </summary>
        public static T[] NewArray<T>(int arrayLength, Func<int, T> newFunc)
        {
            T[] array = new T[arrayLength];
            for (int i = array.Length - 1; i >= 0; --i)
            {
                if (newFunc == null) { continue; }
                array[i] = newFunc(i);
            }
            return array;
        }

        /// <summary>
        /// The start is clamped at 0 and the count at the items left after startIndex. For example,
        /// 10 items with start 7 and length 5 give GetRange(7, 3).
        /// </summary>
        public static List<T> GetRange<T>(this List<T> list, int startIndex, int length)
        {
            if (list == null) { return null; }
            int realIndex_1 = Math.Max(0, startIndex);
            int realCount_1 = Math.Min(list.Count - startIndex, length);
            return list.GetRange(realIndex_1, realCount_1);
        }

        /// <summary>
        /// 对比两个列表是否相同,对象和内容都相同
        /// </summary>
        public static bool CompareTowListIsEqual<T>(IList<T> listA, IList<T> listB,Comparison<T> comparison)
        {
            // Null and empty count as equal, so null against an empty list returns true. Otherwise
            // the counts must match and comparison must return 0 at every index.
            if ((listA == null || (listA.Count == 0)) && (listB == null || (listB.Count == 0)))
            { return true; }
            if (listA == null || listB == null || listA.Count != listB.Count)
            { return false; }

            for (int i = 0; i < listA.Count; i++)
            {
                if (comparison(listA[i], listB[i]) != 0)
                { return false; }
            }
            return true;
        }
        /// <summary>
        /// 对比两个列表是否相同,对象和内容都相同
        /// </summary>
        public static bool CompareTowArrayIsEqual<T>(ICollection<T> arrayA, ICollection<T> arrayB, Comparison<T> comparison)
        {
            if ((arrayA == null || (arrayA.Count == 0)) && (arrayB == null || (arrayB.Count == 0)))
            { return true; }
            if (arrayA == null || arrayB == null || arrayA.Count != arrayB.Count)
            { return false; }

            // ICollection has no indexer, so both collections are walked in step by enumerator.
            // The equal counts checked above make both enumerators end together.
            using (IEnumerator<T> enumeratorA = arrayA.GetEnumerator())
            using (IEnumerator<T> enumeratorB = arrayB.GetEnumerator())
            {
                while (enumeratorA.MoveNext() && enumeratorB.MoveNext())
                {
                    if (comparison(enumeratorA.Current, enumeratorB.Current) != 0)
                    { return false; }
                }
            }
            return true;
        }

        /// <summary>
        /// 对比两个列表是否相同,内容一样
        /// </summary>
        public static bool CompareTowListIsEqualUnSorted<T>(List<T> ListA,List<T> ListB)
        {
            // Order does not matter, but duplicates do. Each ListB item removes one equal item
            // from a copy of ListA, so [1,1,2] against [1,2,2] fails at the second 2. Null lists
            // throw.
            if (ListA.Count != ListB.Count) { return false; }
            List<T> remaining = new List<T>(ListA);
            for (int i = 0; i < ListA.Count; i++)
            {
                if (!remaining.Remove(ListB[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public static string ToString<TKey, TValue>(this Dictionary<TKey, TValue> dict)
        {
            if (dict == null) { return string.Empty; }
            // Produces a count line followed by one K/V line per entry. A null key or value throws
            // when ToString is called on it.
            string allDictStr = StringUtils.LinkText("Count:[" + dict.Count + "]\r\n");

            foreach (var item in dict)
            {
                allDictStr = StringUtils.LinkText(allDictStr, "{K[" + item.Key.ToString() + "]V[" + item.Value.ToString() + "]\r\n");
            }
            return allDictStr;
        }

        public static T ElementAt<T>(this ICollection<T> collection, int index)
        {
            // A null collection or an out-of-range index gives default(T) instead of throwing.
            // Reaching index n walks n+1 items.
            if (collection == null || index < 0 || index >= collection.Count) { return default(T); }
            int i = 0;
            foreach (var item in collection)
            {
                if (i++ == index) { return item; }
            }
            return default(T);
        }

        public static T First<T>(this ICollection<T> collection)
        {
            return collection == null ? default(T) : collection.ElementAt(0);
        }

        public static T Last<T>(this ICollection<T> collection)
        {
            // An empty collection asks for index -1, which returns default(T).
            return collection == null ? default(T) : collection.ElementAt(collection.Count - 1);
        }

        /// <summary>
        /// Returns the first item that match accepts, or default(T) when none does.
        /// </summary>
        public static T Find<T>(this ICollection<T> collection, Func<T, bool> match)
        {
            if (collection == null) { return default(T); }
            foreach (var item in collection)
            {
                if (match(item)) { return item; }
            }
            return default(T);
        }

        public static void ForEach<T>(this T[] array, Action<T> doAction)
        {
            Array.ForEach(array, doAction);
        }

        /// <summary>
        /// Each element's own Equals is called, so a null element of a reference type throws.
        /// </summary>
        public static bool Contains<T>(this T[] array, T value)
        {
            if (array == null) { return false; }
            foreach (T element in array)
            {
                if (element.Equals(value)) { return true; }
            }
            return false;
        }
    }
}
