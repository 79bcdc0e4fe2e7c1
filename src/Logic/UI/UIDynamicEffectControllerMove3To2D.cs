/*
 * A move effect whose only addition to its base is this constructor, which marks the start point
 * as not 2D and the end point as 2D.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Logic.UI
{
	/// <summary>
	/// 从3维到另一个2维之间移动
	/// </summary>
	public class UIDynamicEffectControllerMove3To2D : UIDynamicEffectControllerMoveBetweenTwo
	{
		public UIDynamicEffectControllerMove3To2D(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null)
			: base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
		{
			// This is the mirror of the 2D-to-3D case: From2D and To2D are swapped.
			From2D = false;
			To2D = true;
		}	
	}
}
