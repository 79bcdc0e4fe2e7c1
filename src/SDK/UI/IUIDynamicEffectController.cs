/*
 * Lists the kinds of UI dynamic effect controller and the contract each controller keeps: its
 * name, view, data, active state, playback with optional callbacks that receive a GameObject, and
 * reparenting.
 */
using System;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Default is the first value, so an unset field of this type reads as Default.
    /// </summary>
    public enum UIDynamicEffectControllerType
    {
        Default,
        Move2To2D,
        Move2To3D,
        Move3To2D,
        Move3To3D,
        MoveAndRotate3To3D,
        MoveLineRenderMove2To2,
    }

    /// <summary>
    /// A UI effect opened through UIDynamicEffectManager. The Play forms return the controller so
    /// calls can be chained.
    /// </summary>
    public interface IUIDynamicEffectController
    {
        UIDynamicEffectName Name { get; }

        TweenGroup View { get; set; }

        UIDynamicEffectControllerData ControllerData { get; }

        bool Active { get; }

        void Destroy();

        IUIDynamicEffectController PlayDefault(params object[] modeParams);

        IUIDynamicEffectController PlayWithEnd(Action<GameObject> playEndAction, params object[] modeParams);

        /// <summary>
        /// playEndAction may be left null, but because modeParams follows it, passing mode
        /// parameters positionally needs an end action before them.
        /// </summary>
        IUIDynamicEffectController Play(Action<GameObject> playStartAction, Action<GameObject> playEndAction = null, params object[] modeParams);

        /// <summary>
        /// Adds an initAction ahead of the start action.
        /// </summary>
        IUIDynamicEffectController Play(Action<GameObject> initAction, Action<GameObject> playStartAction, Action<GameObject> playEndAction, params object[] modeParams);

        /// <summary>
        /// The parenting calls also return the controller, so they chain with the Play forms.
        /// </summary>
        IUIDynamicEffectController SetParentSilent(Transform parent);

        IUIDynamicEffectController SetParentToCanvas();

        IUIDynamicEffectController SetParentToUIView(Canvas canvas);
    }
}
