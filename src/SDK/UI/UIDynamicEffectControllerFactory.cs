/*
 * Builds effect controllers from data. New looks up the data's ControllerType in a static table of
 * constructor delegates and invokes the matching entry with the same four arguments. The static
 * constructor fills that table once, before the class is first used, mapping each supported type
 * to a concrete controller class. A type missing from the table produces a logged error and a null
 * result instead of an exception, so callers have to handle null.
 */
using System.Collections.Generic;
using com.bribevex.SDK;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    public static class UIDynamicEffectControllerFactory
    {
	    /// <summary>
	    /// This is the shared signature of every table entry; each lambda below forwards its four
	    /// arguments unchanged to one controller constructor.
	    /// </summary>
	    private delegate UIDynamicEffectController NewDelegate(UIDynamicEffectControllerData uIDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName,
		    TweenGroup tweenGroup,
            UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null);
	    /// <summary>
	    /// This table is written only in the static constructor; New only reads it.
	    /// </summary>
	    private static Dictionary<UIDynamicEffectControllerType, NewDelegate> s_FactoryDict;

	    public static UIDynamicEffectController New(UIDynamicEffectControllerData uIDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName,
		    TweenGroup tweenGroup,
            UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null)
	    {
		    // If a value is added to UIDynamicEffectControllerType without a matching entry below,
		    // it ends up here: it is logged and null is returned.
		    if (!s_FactoryDict.ContainsKey(uIDynamicEffectControllerData.ControllerType))
		    {
			    LogManager.LogError("Doesn't register in UIDynamicEffectControllerFactory: ", uIDynamicEffectControllerData.ControllerType);
			    return null;
		    }

		    // The delegate builds a new controller on every call; nothing is cached or reused
		    // between calls.
		    return s_FactoryDict[uIDynamicEffectControllerData.ControllerType](uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent);
	    }

        static UIDynamicEffectControllerFactory()
        {
	        // The table is filled in a local and assigned to the field at the end, so the field is
	        // set only after every entry has been added.
	        Dictionary<UIDynamicEffectControllerType, NewDelegate> factoryDict = new Dictionary<UIDynamicEffectControllerType, NewDelegate>();
	        // Dictionary.Add throws on a duplicate key, so each type may be registered only once;
	        // an exception here would leave the whole factory unusable.
	        factoryDict.Add(UIDynamicEffectControllerType.Default,
		        (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent) => new UIDynamicEffectControllerDefault(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
	        factoryDict.Add(UIDynamicEffectControllerType.Move2To2D,
		        (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent)  => new Logic.UI.UIDynamicEffectControllerMove2To2D(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
	        factoryDict.Add(UIDynamicEffectControllerType.Move2To3D,
		        (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent)  => new Logic.UI.UIDynamicEffectControllerMove2To3D(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
	        factoryDict.Add(UIDynamicEffectControllerType.Move3To2D,
		        (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent)  => new Logic.UI.UIDynamicEffectControllerMove3To2D(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
	        factoryDict.Add(UIDynamicEffectControllerType.Move3To3D,
		        (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent)  => new Logic.UI.UIDynamicEffectControllerMove3To3D(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
	        factoryDict.Add(UIDynamicEffectControllerType.MoveAndRotate3To3D,
		        (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent)  => new Logic.UI.UIDynamicEffectControllerMoveAndRotate3To3(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
	        // Here the key name and the class name differ: MoveLineRenderMove2To2 builds
	        // UIDynamicEffectControllerLineRenderMove2To2D.
	        factoryDict.Add(UIDynamicEffectControllerType.MoveLineRenderMove2To2,
		        (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent)  => new Logic.UI.UIDynamicEffectControllerLineRenderMove2To2D(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
	        s_FactoryDict = factoryDict;
        }
    }
}
