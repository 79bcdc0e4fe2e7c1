/*
 * A move effect whose only addition to its base is this constructor, which marks the start point
 * as 2D and the end point as not 2D.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Logic.UI
{
	/// <summary>
	/// 从2维到另一个3维之间移动
	/// </summary>
	public class UIDynamicEffectControllerMove2To3D : UIDynamicEffectControllerMoveBetweenTwo
	{
		public UIDynamicEffectControllerMove2To3D(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null) 
			: base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
		{
			// This is the only difference from the 2D-to-2D subclass: To2D is false here instead
			// of true.
			From2D = true;
			To2D = false;
		}	
	}
}
