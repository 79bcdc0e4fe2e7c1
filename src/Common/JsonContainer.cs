/*
 * Abstract base that keeps JSON strings in a list Unity serializes through SerializeField.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    [Serializable]
    public abstract class JsonContainer<T> : IJsonContainer<T>
    {
        [SerializeField]
        protected List<string> JsonContents = new List<string>();
    }
}
