/*
 * Base classes for UI parts built around an existing Transform. UIElementView keeps the Transform,
 * its RectTransform and a click callback. UIScrollElementView adds a dynamic scroll list held by a
 * UIScrollViewContent. The required order is: OnRegister finds that content, then
 * InitUIWrapContent hands it the subclass's prefab path, element count and init/destroy callbacks,
 * and only then are the forwarding methods used. Subclasses supply the data by overriding
 * GetElementPrefabResourcePath, ElementCount, OnInitializeElement and OnDestroyElement.
 */
using strange.extensions.mediation.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 通过层次序号判断UI显示或隐藏的界面组件。（当层次大于当前展示层次时,会自动隐藏层次小于当前展示层次的所有组件）, Layer大于0时在新场景Load or Unload时会重摆UI
    /// </summary>
    [System.Serializable]
    public abstract class UIElementView : IUIElementView
    {
        protected UIElementView(Transform elementViewTransform, SDK.UI.EventTriggerListener.PointerDelegate onClickDelegate)
        {
            Transform = elementViewTransform;
            // GetComponent returns null when the transform has no RectTransform, and this property
            // is then null as well.
            RectTransform = elementViewTransform.GetComponent<RectTransform>();
            OnClickDelegate = onClickDelegate;
        }

        public Transform Transform
        {
            get;
            private set;
        }

        public RectTransform RectTransform
        {
            get;
            private set;
        }

        public SDK.UI.EventTriggerListener.PointerDelegate OnClickDelegate
        {
            get;
            private set;
        }

        /// <summary>
        /// Empty hook for subclasses; the scroll subclass overrides it to locate its content
        /// component.
        /// </summary>
        public virtual void OnRegister() { }
    }

    /// <summary>
    /// UI滑动列表Item的基类
    /// </summary>
    [System.Serializable]
    public abstract class UIScrollElementView : UIElementView, IUIContentElementView
    {
        protected SDK.UI.UIScrollViewContent UIWrapContent;

        protected UIScrollElementView(Transform elementViewTransform, SDK.UI.EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {

        }

        public override void OnRegister()
        {
            // Finds the first scroll content under this transform, inactive ones too, since the
            // view registers while it is still hidden. It stays null when there is none, and the
            // calls below then throw.
            UIWrapContent = Transform.gameObject.GetComponentInChildren<SDK.UI.UIScrollViewContent>(true);
        }

        /// <summary>
        /// 必须先调用，否则后面的接口调用动态列表均不会生效
        /// </summary>
        protected void InitUIWrapContent(Action setUpdateContentSize = null, bool isNeedDestroyWhenDespawn = false)
        {
            // ElementCount and the prefab path are read once, at this call. The list size changes
            // later only through AddUIWrapContent or another call here.
            UIWrapContent.Init(GetElementPrefabResourcePath(), ElementCount(),
                OnInitializeElement, OnDestroyElement, setUpdateContentSize, null, isNeedDestroyWhenDespawn);
        }

        /// <summary>
        /// 增加WrapContent列表的数据量
        /// </summary>
        /// <param name="addDataCount">Add data count.</param>
        protected void AddUIWrapContent(int addDataCount = 1)
        {
            ((SDK.UI.UISmartScrollViewContent)UIWrapContent).AddElements(addDataCount);
        }

        public void Reset()
        {
            UIWrapContent.Reset();
        }

        /// <summary>
        /// 重载用于返回议的Prefe路径，用于Init中使用
        /// </summary>
        /// <returns>The element prefab resource path.</returns>
        public virtual string GetElementPrefabResourcePath()
        {
            // Empty default; a subclass must override it so Init has a prefab to create elements
            // from.
            return string.Empty;
        }

        /// <summary>
        /// 重载用于返回数据数量
        /// </summary>
        /// <returns>The count.</returns>
        public virtual int ElementCount()
        {
            // The default of zero means a list whose subclass does not override this starts with
            // no elements.
            return 0;
        }

        /// <summary>
        /// Called by the content for each element it sets up, with the data index the element
        /// should show.
        /// </summary>
        public virtual void OnInitializeElement(GameObject go, int dataIndex)
        {

        }

        /// <summary>
        /// Coroutine that yields the content's own wait routine, so a caller resumes only after
        /// that routine ends.
        /// </summary>
        public IEnumerator WaitForFinishInitializeElementAsync()
        {
            if (null == UIWrapContent)
            {
                yield return null;
            }
            yield return UIWrapContent.WaitForSetUpdateRectElementAsync();
        }

        /// <summary>
        /// Called by the content when it destroys an element; the default does nothing.
        /// </summary>
        public virtual void OnDestroyElement(GameObject go, int elementIndex)
        {

        }

        public void DestroyAll()
        {
            UIWrapContent.OnDestroyAllElements();
        }

        public void RefreshAll()
        {
            UIWrapContent.RefreshAll();
        }

        /// <summary>
        /// Refreshes only the element bound to that data index; RefreshAll redraws every element.
        /// </summary>
        public void Refresh(int dataIndex)
        {
            UIWrapContent.Refresh(dataIndex);
        }

        public SDK.UI.UIContentElement GetByDataIndex(int dataIndex)
        {
            return UIWrapContent.GetByDataIndex(dataIndex);
        }

        /// <summary>
        /// changeTime defaults to zero; the value and time are passed to the content unchanged.
        /// </summary>
        public void SetScrollbarValue(float value, float changeTime = 0.0f)
        {
            UIWrapContent.SetScrollbarValue(value, changeTime);
        }

        public float GetScrollbarValue()
        {
            return UIWrapContent.GetScrollbarValue();
        }
    }
}
