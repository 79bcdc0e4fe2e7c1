/*
 * Adds a non-serialized, in-memory item list to the JSON string container.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    [Serializable]
    public abstract class JsonBaseClassList<T> : JsonContainer<T>
    {
        [NonSerialized]
        public List<T> Container = new List<T>();
    }
}
