/*
 * Adapts a multi-prefab scrolling list to an element view. OnRegister finds the
 * UIMultiSmartScrollViewContent under the element's transform, inactive objects included, and
 * every other method forwards to it, so OnRegister must run first. Subclasses supply the prefab
 * path, element count, per-index init and destroy callbacks and the index function by overriding
 * the virtual members. InitUIWrapContent then passes all of these to the content's Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{
    public class UIScrollMultiElementView : UIElementView, IUIContentElementView
    {
        public UIMultiSmartScrollViewContent UiMultiWrapContent;

        protected UIScrollMultiElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {

        }
        public override void OnRegister()
        {
            // If no such component exists the field stays null, and only
            // WaitForFinishInitializeElementAsync checks for that.
            UiMultiWrapContent = Transform.gameObject.GetComponentInChildren<UIMultiSmartScrollViewContent>(true);
        }
        protected void InitUIWrapContent(Action setUpdateContentSize = null,
            bool isReinit = false)
        {
            // Always passes isNeedDestroyWhenDespawn as false, so callers cannot change it;
            // isReinit is forwarded as given.
            UiMultiWrapContent.Init(GetElementPrefabResourcePath(), ElementCount(),
                OnInitializeElement,
                OnDestroyElement, setUpdateContentSize, GetElementIndexFunc,isNeedDestroyWhenDespawn:false,isReinit: isReinit);
        }

        /// <summary>
        /// Defaults to adding one element.
        /// </summary>
        protected void AddUIWrapContent(int addDataCount = 1)
        {
            UiMultiWrapContent.AddElements(addDataCount);
        }

        public void Reset()
        {
            UiMultiWrapContent.Reset();
        }

        /// <summary>
        /// The base defaults (empty path, zero elements, index 0 for every data index) describe an
        /// empty list until a subclass overrides them.
        /// </summary>
        public virtual string GetElementPrefabResourcePath()
        {
            return string.Empty;
        }

        public virtual int ElementCount()
        {
            return 0;
        }

        public virtual void OnInitializeElement(GameObject go, int dataIndex)
        {
           
        }

        public IEnumerator WaitForFinishInitializeElementAsync()
        {
            // With no content component the coroutine ends at once without yielding.
            if (null != UiMultiWrapContent)
                yield return UiMultiWrapContent.WaitForSetUpdateRectElementAsync();
        }

        public virtual void OnDestroyElement(GameObject go, int dataIndex)
        {
            
        }

        public virtual int GetElementIndexFunc(int dataIndex)
        {
            return 0;
        }

        public void RefreshAll()
        {
            UiMultiWrapContent.RefreshAll();
        }

        public void Refresh(int dataIndex)
        {
            UiMultiWrapContent.Refresh(dataIndex);
        }

        public UIContentElement GetByDataIndex(int dataIndex)
        {
            return UiMultiWrapContent.GetByDataIndex(dataIndex);
        }

        public void SetScrollbarValue(float value, float changeTime = 0)
        {
            UiMultiWrapContent.SetScrollbarValue(value, changeTime);
        }

        public float GetScrollbarValue()
        {
            return UiMultiWrapContent.GetScrollbarValue();
        }
    }
}
