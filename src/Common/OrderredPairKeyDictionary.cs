/*
 * Stores values under a two-part key by wrapping the parts in a PowerCollections Pair and
 * delegating to the base OrderedDictionary, which keeps its entries sorted by key. Every
 * two-argument member builds a fresh Pair, so lookups depend on Pair comparing both First and
 * Second.
 */
using System.Collections.Generic;

namespace com.bribevex.Common
{
    using Wintellect.PowerCollections;
    public class OrderredPairKeyDictionary<TKey1, TKey2, TValue> : OrderedDictionary<Pair<TKey1, TKey2>, TValue>, IPairKeyDictionary<TKey1, TKey2, TValue>
    {

        public OrderredPairKeyDictionary()
        {

        }

        /// <summary>
        /// Copies every entry of propDic through the indexer setter, so a key already present takes
        /// the incoming value instead of being rejected; a null source does nothing.
        /// </summary>
        public void AddAll(IPairKeyDictionary<TKey1, TKey2, TValue> propDic)
        {
            if (propDic == null) return;

            foreach (var key in propDic.Keys)
            {
                this[key] = propDic[key.First, key.Second];
            }
        }

        public override ICollection<Pair<TKey1, TKey2>> Keys
        {
            get
            {
                return base.Keys;
            }
        }


        /// <summary>
        /// Example: this[3, "hp"] = 10 stores 10 under Pair(3, "hp"), and this[3, "hp"] reads it
        /// back through a newly built equal Pair.
        /// </summary>
        public TValue this[TKey1 key1, TKey2 key2]
        {
            get
            {
                Pair<TKey1, TKey2> key = new Pair<TKey1, TKey2>(key1, key2);
                return base[key];
            }
            set
            {
                Pair<TKey1, TKey2> key = new Pair<TKey1, TKey2>(key1, key2);
                base[key] = value;
            }
        }

        public bool TryGetValue(TKey1 k1, TKey2 k2, out TValue value)
        {
            Pair<TKey1, TKey2> key = new Pair<TKey1, TKey2>(k1, k2);
            return base.TryGetValue(key, out value);
        }

        public void Add(TKey1 k1, TKey2 k2, TValue value)
        {
            Pair<TKey1, TKey2> key = new Pair<TKey1, TKey2>(k1, k2);
            base.Add(key, value);
        }

        public bool Remove(TKey1 k1, TKey2 k2)
        {
            Pair<TKey1, TKey2> key = new Pair<TKey1, TKey2>(k1, k2);
            return base.Remove(key);
        }
    }
}
