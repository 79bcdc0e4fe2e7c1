/*
 * A move effect between two 3D points that also rotates. After the base has applied the play
 * parameters, the rotation tween's start and end are set to the orientations of the two transforms
 * that GetTwo resolves from those same parameters.
 */
using System.Linq;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Logic.UI
{
	/// <summary>
	/// 从3维到另一个3维之间移动和旋转
	/// </summary>
	public class UIDynamicEffectControllerMoveAndRotate3To3 : UIDynamicEffectControllerMoveAndRotateBetweenTwo
	{
		public UIDynamicEffectControllerMoveAndRotate3To3(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null) 
			: base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
		{
			From2D = false;
			To2D = false;
		}

		protected override void SetPlayParam(params object[] modeParams)
		{
			// The base call runs first, so the move setup is done even when the rotation step
			// below returns early.
			base.SetPlayParam(modeParams);
			
			Transform from;
			Transform to;
			GetTwo(out from, out to, modeParams);
			// If either transform is missing, or the view had no Rotation tween, the rotation
			// keeps whatever From and To it already held.
			if (from == null || to == null || RotationTween == null)
			{
				return;
			}
			
			// eulerAngles is world-space, so the tween runs between the two objects' world
			// orientations rather than their local ones.
			RotationTween.TweenData.From = from.eulerAngles;
			RotationTween.TweenData.To = to.eulerAngles;
		}
	}
}
