/*
 * Marks an object as clickable by InputDevice's raycast. EnableTrigger tags the object, sets the
 * collider as an enabled trigger and registers one click listener; OnClick dispatches ClickSignal
 * with this helper.
 */
using System;

using UnityEngine.Events;
using UnityEngine;
using strange.extensions.signal.impl;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class PhysicsRaycastHitHelper : MonoBehaviour
    {
        public Signal<PhysicsRaycastHitHelper> ClickSignal = new Signal<PhysicsRaycastHitHelper>();
        /// <summary>
        /// 设置可以触发点击
        /// </summary>
        /// <param name="isEnable">真为可以触发点击,假则是不可点击</param>
        /// <param name="clickAction">和isEnable一起使用，当点击时触发的行为，命名为OnClick</param>
        public void EnableTrigger(bool isEnable, Action<PhysicsRaycastHitHelper> clickAction = null)
        {
            // Listeners are cleared first, so each call leaves at most the one listener it was
            // given.
            ClickSignal.RemoveAllListeners();
            if (isEnable)
            {
                ClickSignal.AddListener(clickAction);
                // InputDevice only passes clicks to colliders with this tag.
                tag = Tag.ColliderTrigger.ToString();
            }
            else
            {
                tag = Tag.Untagged.ToString();
            }

            Collider collider = GetComponent<Collider>();
            if (null == collider)
            {// 如果是空，则说明当前组件可以不接受射线投射，那么这句话就需要屏蔽掉。
                LogManager.LogError("没有Collider组件，不接受射线投射");
                return;
            }

            // Disabling the collider also removes it from raycast hits, in addition to the
            // untagging above.
            collider.enabled = isEnable;
            collider.isTrigger = isEnable;
        }

        public void OnClick()
        {
            ClickSignal.Dispatch(this);
        }
    }
}
