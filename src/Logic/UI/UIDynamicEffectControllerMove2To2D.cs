/*
 * A move effect whose only addition to its base is this constructor, which marks both the start
 * and the end point as 2D.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Logic.UI
{
	/// <summary>
	/// 从2维到另一个2维之间移动
	/// </summary>
	public class UIDynamicEffectControllerMove2To2D : UIDynamicEffectControllerMoveBetweenTwo
	{
		public UIDynamicEffectControllerMove2To2D(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null) 
			: base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
		{
			// These are set after the base constructor has finished, so code in that constructor
			// still sees their earlier values.
			From2D = true;
			To2D = true;
		}	
	}
}
