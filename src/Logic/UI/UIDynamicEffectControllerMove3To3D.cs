/*
 * A move effect whose only addition to its base is this constructor, which marks neither the start
 * point nor the end point as 2D.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Logic.UI
{
	/// <summary>
	/// 从3维到另一个3维之间移动
	/// </summary>
	public class UIDynamicEffectControllerMove3To3D : UIDynamicEffectControllerMoveBetweenTwo
	{
		public UIDynamicEffectControllerMove3To3D(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null) 
			: base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
		{
			
			// Both flags are false, so neither endpoint is treated as a 2D position by the
			// inherited move logic.
			From2D = false;
			To2D = false;
		}	
	}
}
