/*
 * Declares concrete, [Serializable] subclasses that fix the type arguments of the project's
 * generic serializable dictionaries and arrays, giving each combination a named type. They add no
 * members beyond one conversion method and one constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
    #region List

    [Serializable]
    public class AccountServerDataSerializableDictionary : SerializableDictionary<int, SystemSetting.AccountServerData>
    {
    }

    [Serializable]
    public class GameObjectSerializable2DArray : Serializable2DArray<GameObject>
    {
    }

    [Serializable]
    public class IntSerializable2DArray : Serializable2DArray<int>
    {
    }

    [Serializable]
    public class PointDataSerializable2DArray : Serializable2DArray<SDK.PointData>
    {
        public PointDataSerializable2DArray ToLimitedPrecisionDecimal()
        {
            // Replaces each element in place with its limited-precision form through SetSingleD,
            // then returns this same array to allow chaining.
            for (var i = 0; i < SingleDCount; i++)
            {
                SetSingleD(i, GetSingleD(i).ToLimitedPrecisionDecimal());
            }
            return this;
        }
    }

    [Serializable]
    public class PointDataSerializableMultiDConstantArray : SerializableMultiDConstantSizeArray<SDK.PointData>
    {
        /// <summary>
        /// Passes the per-dimension sizes straight to the base constructor.
        /// </summary>
        public PointDataSerializableMultiDConstantArray(int[] multiDCount) : base(multiDCount)
        {
        }
    }

    [Serializable]
    public class PrefabInstanceDataSerializableDictionary : SerializableDictionary<int, SDK.PrefabInstanceData>
    {
    }

    [Serializable]
    public class PrefabLightmapDataSerializableDictionary : SerializableDictionary<string, SDK.PrefabLightmapData>
    {
    }

    [Serializable]
    public class IdiomDianGuCollectionSerializableDictionary : SerializableDictionary<int, RoleSetting.IdiomDianGuData>
    {
    }

    #endregion

}

/// <summary>
/// Declared outside the namespace, so it lives in the global namespace and names its base type
/// fully.
/// </summary>
[Serializable]
public class ChatPrivateSerializableDictionary : com.bribevex.Common.SerializableDictionary<long, string>
{
}
