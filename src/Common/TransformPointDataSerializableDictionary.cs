/*
 * Concrete serializable dictionary from string keys to Transform references, adding no members.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Common
{
    [System.Serializable]
    public class TransformPointDataSerializableDictionary : SerializableDictionary<string, Transform>
    {
    }
}
