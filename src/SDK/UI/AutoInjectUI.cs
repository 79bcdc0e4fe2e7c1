/*
 * A MonoBehaviour base for UI views that turns clicks on EventTriggerListener children into
 * per-listener Actions. OnClick(GameObject, PointerEventData) dispatches the clicked object's
 * listener through OnClickSignal, which OnRegister connects to the protected OnClick overload;
 * that overload looks the listener up in ViewEventTriggerActions. OnRegister and OnRemove open and
 * close this wiring, and the static TouchAutoInjectUI helpers make sure a GameObject carries
 * exactly the requested view type, injected through AutoUIInjectFactory, with the wiring freshly
 * reset.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.Game;
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.bribevex.SDK.UI
{
    public abstract class AutoInjectUI : MonoBehaviour,IAutoInjectUI
    {
        /// <summary>
        /// Maps each clickable listener to its handler; it is non-null only between OnRegister and
        /// OnRemove, so subclasses fill it after calling the base OnRegister.
        /// </summary>
        protected IDictionary<EventTriggerListener, Action> ViewEventTriggerActions;

        protected readonly ClickSignal OnClickSignal = new ClickSignal();

        protected AutoInjectUI() {}

        public Transform Transform
        {
            get { return transform; }
        }

        public RectTransform RectTransform
        {
            // GetComponent runs on every access; nothing is cached.
            get { return GetComponent<RectTransform>(); }
        }

        /// <summary>
        /// Group name unique to this instance, for its delayed actions.
        /// </summary>
        public string Tag
        {
            get { return StringUtils.LinkText(GetType().Name, GetInstanceID()); }
        }

        /// <summary>
        /// Passes along the clicked object's EventTriggerListener, which may be null if the object
        /// has none; the receiving overload then finds no entry.
        /// </summary>
        public virtual void OnClick(GameObject go, PointerEventData eventData)
        {
            OnClickSignal.Dispatch(go.GetComponent<EventTriggerListener>());
        }

        /// <summary>
        /// Each call creates a new empty map, dropping any handlers registered before.
        /// </summary>
        protected virtual void OnRegister()
        {
            OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>();
        }

        protected virtual void OnRemove()
        {
            OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }

        /// <summary>
        /// Returns without effect when unregistered, when the listener has no entry, or when its
        /// entry is null.
        /// </summary>
        protected virtual void OnClick(EventTriggerListener eventTriggerListener)
        {
            if (null == ViewEventTriggerActions)
            {
                return;
            }
            Action action;
            if (!ViewEventTriggerActions.TryGetValue(eventTriggerListener, out action))
            {
                return;
            }
            if (null == action)
            {
                return;
            }
            action();
        }


        //根据开发提供的AutoInjectUI提供的基类注入，一个UI只能有一个类型的基类注入
        public static T TouchAutoInjectUI<T>(GameObject go) where T : AutoInjectUI
        {
            if (null == go)
            {
                LogManager.LogError("Can't touch component of a null game object!!!");
                return null;
            }
            // GetComponent<T> can also return a subclass of T, which the exact type check below
            // tells apart.
            var component = go.GetComponent<T>();
            if (null != component)
            {
                // An exact match is kept and only reset: OnRemove first, so OnRegister does not
                // add OnClick to the signal a second time.
                if (component.GetType() == typeof (T))
                {
                    component.OnRemove();
                    component.OnRegister();
                    return component;
                }
                // A derived type stands in the way, so it is removed and a component of exactly T
                // is added in its place.
                go.RemoveComponent<T>();
            }

            component = go.AddComponent<T>();
            // Runs only for newly added components; a reused one is not injected again.
            Singleton<AutoUIInjectFactory>.Instance.GetUIInject(component);
            // OnRemove before OnRegister gives the new component the same reset path as a reused
            // one.
            component.OnRemove();
            component.OnRegister();
            return component;
        }

        //根据开发提供的AutoInjectUI提供的基类注入，一个UI只能有一个类型的基类注入
        public static AutoInjectUI TouchAutoInjectUI(GameObject go, Type type)
        {
            if (null == go)
            {
                LogManager.LogError("Can't touch component of a null game object!!!");
                return null;
            }
            // Same steps as the generic overload, but for a type known only at run time; a type
            // that is not an AutoInjectUI turns into null through the as casts.
            var component = go.GetComponent(type) as AutoInjectUI;
            if (null != component)
            {
                if (component.GetType() == type)
                {
                    component.OnRemove();
                    component.OnRegister();
                    return component;
                }
                go.RemoveComponent(type);
            }

            component = go.AddComponent(type) as AutoInjectUI;
            Singleton<AutoUIInjectFactory>.Instance.GetUIInject(component);
            component.OnRemove();
            component.OnRegister();
            return component;
        }
    }
}
