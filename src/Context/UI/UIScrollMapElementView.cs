/*
 * Base for UI elements that hold a two-axis map scroll list. OnRegister finds the
 * UIMapScrollViewContent under the transform. InitUIWrapContent then hands it the prefab path,
 * element count, init and destroy callbacks and a data-to-element index function. The remaining
 * methods add scroll listeners and forward Vector2 scroll positions to that content. The
 * constructor is protected, so only subclasses create instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.Game;
using strange.extensions.mediation.impl;

namespace com.bribevex.Context.UI
{
    public class UIScrollMapElementView : UIElementView, IUIContentElementView
    {
        public UIMapScrollViewContent UIMapWrapContent;

        protected UIScrollMapElementView(Transform elementViewTransform, SDK.UI.EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {

        }

        public override void OnRegister()
        {
            // Without the includeInactive argument, content under an inactive object is not found.
            // The field then stays null and the later calls throw, so the hierarchy must be active
            // when this runs.
            UIMapWrapContent = Transform.gameObject.GetComponentInChildren<UIMapScrollViewContent>();
        }

        /// <summary>
        /// 必须先调用，否则后面的接口调用动态列表均不会生效
        /// </summary>
        protected void InitUIWrapContent(Action setUpdateContentSize = null)
        {
            // GetElementIndexFunc is passed as the content's mapping from data index to element
            // index. Its default returns 0 for every index.
            UIMapWrapContent.Init(GetElementPrefabResourcePath(), ElementCount(),
                OnInitializeElement, OnDestroyElement, setUpdateContentSize, GetElementIndexFunc);
        }

        /// <summary>
        /// 外围添加动态列表滑动监听事件
        /// </summary>
        /// <param name="onValueChanged"></param>
        protected void OnValueChangedAddListener(UnityEngine.Events.UnityAction<Vector2> onValueChanged)
        {
            // Each call adds one more listener to the content's ScrollRect; nothing in this class
            // removes them.
            UIMapWrapContent.ScrollRect.onValueChanged.AddListener(onValueChanged);
        }


        /// <summary>
        /// 重载用于返回议的Prefe路径，用于Init中使用
        /// </summary>
        /// <returns>The element prefab resource path.</returns>
        public virtual string GetElementPrefabResourcePath()
        {
            return string.Empty;
        }

        /// <summary>
        /// 重载用于返回数据数量
        /// </summary>
        /// <returns>The count.</returns>
        public virtual int ElementCount()
        {
            return 0;
        }

        public virtual void OnInitializeElement(GameObject go, int dataIndex)
        {

        }

        public IEnumerator WaitForFinishInitializeElementAsync()
        {
            // When no content was found, the coroutine ends at once without yielding.
            if (null != UIMapWrapContent)
            {
                yield return UIMapWrapContent.WaitForSetUpdateRectElementAsync();
            }
        }

        public virtual void OnDestroyElement(GameObject go, int dataIndex)
        {

        }

        public virtual int GetElementIndexFunc(int dataIndex)
        {
            return 0;
        }

        /// <summary>
        /// Takes a Vector2 for both scroll axes and passes it to the content with the change time.
        /// </summary>
        public void SetScrollbarValue(Vector2 value, float changeTime = 0.0f)
        {
            UIMapWrapContent.SetScrollbarValue(value, changeTime);
        }

        public Vector2 GetScrollbarValue()
        {
            return UIMapWrapContent.GetScrollbarValue();
        }
    }
}
