/*
 * A placeholder controller that adds nothing to UIDynamicEffectController. The factory maps the
 * Default controller type to it, so that type gets the base class's behaviour unchanged.
 */
using UnityEngine;
using com.bribevex.SDK;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 空 实际什么人也没干,用来占位
    /// </summary>
    public class UIDynamicEffectControllerDefault : UIDynamicEffectController
    {
        public UIDynamicEffectControllerDefault(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null)
            : base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {

        }
    }
}
