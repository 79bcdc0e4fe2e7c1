/*
 * Closes the generic QuickSerializableSortedDictionary over string keys and UIDynamicEffectData
 * values as a non-generic Serializable class; its constructor only calls the base.
 */
using System;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    [Serializable]
    public class UIDynamicEffectDataSerializableDictionary : QuickSerializableSortedDictionary<string, UIDynamicEffectData>
    {
	    public UIDynamicEffectDataSerializableDictionary()
		    : base()
	    {
	    }
    }
}
