/*
 * A base for move effects that also rotate. At construction it takes the first Rotation-type tween
 * from the view's tween group and keeps it for subclasses to set up and drive.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Logic.UI
{
	public abstract class UIDynamicEffectControllerMoveAndRotateBetweenTwo : UIDynamicEffectControllerMoveBetweenTwo
	{
		/// <summary>
		/// This stays null when the view is null or holds no Rotation tween, so subclasses must
		/// check it before use.
		/// </summary>
		protected Tween RotationTween;
		 
		protected UIDynamicEffectControllerMoveAndRotateBetweenTwo(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent) : base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
		{
			if (null == View)
			{
				return;
			}
			
			List<Tween> tweens = View.GetUIActorsFromType(ActingType.Rotation);
			// If the group holds several rotation tweens, only the first is used and the others
			// are ignored.
			if (tweens.Count >= 1)
			{
				RotationTween = tweens[0];
			}
		}
	}
}
