/*
 * Turns Unity EventSystem callbacks on a UI object into optional per-event delegates, each called
 * with the object and the event data. Clicks first check InputDevice and play the button sound;
 * drag and begin-drag run only when InputDevice does not report a click. When no drag delegate is
 * set, the four drag callbacks go to the ScrollRect of a scroll view content found on this object
 * or under the pointer, so a control inside a list still scrolls it. A static field shared by all
 * listeners keeps the last content found, so end-drag can reach it when the raycast finds none.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// UI事件监听
    /// </summary>
    public class EventTriggerListener : EventTrigger
    {
        /// <summary>
        /// 点击委托
        /// </summary>
        public PointerDelegate OnClickDelegate = null;
        /// <summary>
        /// 多点点击委托
        /// </summary>
        public PointerDelegate OnMorePointClickDelegate = null;
        /// <summary>
        /// 进入委托
        /// </summary>
        public PointerDelegate OnEnterDelegate = null;
        /// <summary>
        /// 退出委托
        /// </summary>
        public PointerDelegate OnExitDelegate = null;
        /// <summary>
        /// 按下委托
        /// </summary>
        public PointerDelegate OnDownDelegate = null;
        /// <summary>
        /// 抬起委托
        /// </summary>
        public PointerDelegate OnUpDelegate = null;
        /// <summary>
        /// 拖拽委托
        /// </summary>
        public PointerDelegate OnDragDelegate = null;
        /// <summary>
        /// 开始拖拽委托
        /// </summary>
        public PointerDelegate OnBeginDragDelegate = null;
        /// <summary>
        /// 潜在拖拽启动
        /// </summary>
        public PointerDelegate OnInitializePotentialDragDelegate = null;
        /// <summary>
        /// 拖拽结束委托
        /// </summary>
        public PointerDelegate OnEndDragDelegate = null;
        /// <summary>
        /// 选中委托
        /// </summary>
        public BaseDelegate OnSelectDelegate = null;
        /// <summary>
        /// 选中时更新委托
        /// </summary>
        public BaseDelegate OnUpdateSelectDelegate = null;
        /// <summary>
        /// 指针事件委托
        /// </summary>
        public delegate void PointerDelegate(GameObject go, PointerEventData eventData);
        /// <summary>
        /// 事件委托
        /// </summary>
        public delegate void BaseDelegate(GameObject go, BaseEventData eventData);

        /// <summary>
        /// 获取EventTriggerListener对象
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            // Both overloads get the listener through GameObjectHelper.TouchComponent; the
            // Transform overload passes tr.gameObject.
            return GameObjectHelper.TouchComponent<EventTriggerListener>(go);
        }

        public static EventTriggerListener Get(Transform tr)
        {
            return GameObjectHelper.TouchComponent<EventTriggerListener>(tr.gameObject);
        }
        /// <summary>
        /// 点击
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!InputDevice.Instance.IsClicked())//避免控制页面滑动点击事件
            {
                return;
            }
            // The button sound plays for every click that passes the InputDevice check, whether or
            // not any delegate is set.
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);

            // OnClickDelegate fires only with zero or one active touch, and mouse input reports
            // zero. With two fingers only OnMorePointClickDelegate runs; a single-touch click with
            // both set calls both.
            if (OnClickDelegate != null && Input.touchCount <= 1)
            {

                OnClickDelegate(gameObject, eventData);

            }

            if (OnMorePointClickDelegate != null)
            {
                OnMorePointClickDelegate(gameObject, eventData);
            }
        }
        /// <summary>
        /// 按下
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (OnDownDelegate != null)
            {
                OnDownDelegate(gameObject, eventData);
            }
        }
        /// <summary>
        /// 抬起
        /// </summary>
        public override void OnPointerUp(PointerEventData eventData)
        {
            if (OnUpDelegate != null)
            {
                OnUpDelegate(gameObject, eventData);
            }
        }
        /// <summary>
        /// 进入
        /// </summary>
        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (OnEnterDelegate != null)
            {
                OnEnterDelegate(gameObject, eventData);
            }
        }
        /// <summary>
        /// 退出
        /// </summary>
        public override void OnPointerExit(PointerEventData eventData)
        {
            if (OnExitDelegate != null)
            {
                OnExitDelegate(gameObject, eventData);
            }
        }
        /// <summary>
        /// 拖拽
        /// </summary>
        public override void OnDrag(PointerEventData eventData)
        {
            // This is the opposite test to OnPointerClick: drag events pass only when InputDevice
            // does not treat the input as a click, so one gesture does not both click and drag.
            if (InputDevice.Instance.IsClicked())//避免控制页面滑动点击事件
            {
                return;
            }
            if (OnDragDelegate != null)
            {
                OnDragDelegate(gameObject, eventData);
            }
            else
            {
                // With no drag delegate, the event goes to the nearest scroll view content's
                // ScrollRect so the enclosing list scrolls.
                RaycastToUIScrollViewContent(eventData, delegate (UIScrollViewContent uiScrollViewContent, PointerEventData tempEventData)
                {
                    uiScrollViewContent.ScrollRect.OnDrag(tempEventData);
                });
            }
        }
        /// <summary>
        /// 开始拖拽
        /// </summary>
        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (InputDevice.Instance.IsClicked())//避免控制页面滑动点击事件
            {
                return;
            }
            if (OnBeginDragDelegate != null)
            {
                OnBeginDragDelegate(gameObject, eventData);
            }
            else
            {
                RaycastToUIScrollViewContent(eventData, delegate (UIScrollViewContent uiScrollViewContent, PointerEventData tempEventData)
                {
                    uiScrollViewContent.ScrollRect.OnBeginDrag(tempEventData);
                });
            }
        }
        /// <summary>
        /// 潜在拖拽启动
        /// </summary>
        public override void OnInitializePotentialDrag(PointerEventData eventData)
        {
            // Unlike drag and begin-drag, this and OnEndDrag have no InputDevice check, so they
            // are always handled or forwarded.
            if (OnInitializePotentialDragDelegate != null)
            {
                OnInitializePotentialDragDelegate(gameObject, eventData);
            }
            else
            {
                RaycastToUIScrollViewContent(eventData, delegate (UIScrollViewContent uiScrollViewContent, PointerEventData tempEventData)
                {
                    uiScrollViewContent.ScrollRect.OnInitializePotentialDrag(tempEventData);
                });
            }
        }
        /// <summary>
        /// 拖拽结束
        /// </summary>
        public override void OnEndDrag(PointerEventData eventData)
        {
            // A set end-drag delegate replaces forwarding entirely, and the ScrollRect then gets
            // no OnEndDrag from this listener.
            if (OnEndDragDelegate != null)
            {
                OnEndDragDelegate(gameObject, eventData);
            }
            else
            {
                // Forced processing: if nothing scrollable is found, the end-drag goes to the last
                // scroll view content used, so a ScrollRect that began a drag also receives its
                // end.
                RaycastToUIScrollViewContent(eventData, delegate (UIScrollViewContent uiScrollViewContent, PointerEventData tempEventData)
                {
                    uiScrollViewContent.ScrollRect.OnEndDrag(tempEventData);
                }, true);
            }
        }
        /// <summary>
        /// 选中
        /// </summary>
        public override void OnSelect(BaseEventData eventData)
        {
            if (OnSelectDelegate != null)
            {
                OnSelectDelegate(gameObject, eventData);
            }
        }
        /// <summary>
        /// 选中时更新
        /// </summary>
        public override void OnUpdateSelected(BaseEventData eventData)
        {
            if (OnUpdateSelectDelegate != null)
            {
                OnUpdateSelectDelegate(gameObject, eventData);
            }
        }

        /// <summary>
        /// Looks first for a UIScrollViewContent, UIToggleScrollViewContent or
        /// UIMapScrollViewContent on this object. Failing that, it takes the first raycast hit
        /// carrying one of them, in RaycastAll order; the two subtypes are assigned to a
        /// UIScrollViewContent variable, so they derive from it. The target found is remembered and
        /// passed to onRaycast. If none is found, nothing happens unless isFocrceProcess is set and
        /// an earlier target exists.
        /// </summary>
        private void RaycastToUIScrollViewContent(PointerEventData eventData, System.Action<UIScrollViewContent, PointerEventData> onRaycast, bool isFocrceProcess = false)
        {
            UIScrollViewContent uiScrollViewContent = gameObject.GetComponent<UIScrollViewContent>();
            if (null == uiScrollViewContent)
            {
                uiScrollViewContent = gameObject.GetComponent<UIToggleScrollViewContent>();
            }
            if (null == uiScrollViewContent)
            {
                uiScrollViewContent = gameObject.GetComponent<UIMapScrollViewContent>();
            }
            if (null == uiScrollViewContent)
            {
                // The shared list is cleared before each RaycastAll so hits from an earlier call
                // are not reused.
                s_RaycastResults.Clear();
                EventSystem.current.RaycastAll(eventData, s_RaycastResults);
                for (int index = 0; index < s_RaycastResults.Count; ++index)
                {
                    if (null == s_RaycastResults[index].gameObject)
                        continue;

                    uiScrollViewContent = s_RaycastResults[index].gameObject.GetComponent<UIScrollViewContent>();
                    if (null == uiScrollViewContent)
                    {
                        uiScrollViewContent = s_RaycastResults[index].gameObject.GetComponent<UIToggleScrollViewContent>();
                    }
                    if (null == uiScrollViewContent)
                    {
                        uiScrollViewContent = s_RaycastResults[index].gameObject.GetComponent<UIMapScrollViewContent>();
                    }
                    if (null != uiScrollViewContent)
                    {
                        break;
                    }
                }
            }

            if (null == uiScrollViewContent)
            {
                if (!isFocrceProcess || null == s_LastUIScrollViewContent)
                {
                    return;
                }
                uiScrollViewContent = s_LastUIScrollViewContent;
            }
            // Updated on every successful lookup, including the forced fallback, so it holds the
            // most recent target.
            s_LastUIScrollViewContent = uiScrollViewContent;
            onRaycast(uiScrollViewContent, eventData);
        }


        /// <summary>
        /// Static, so the target that one listener's drag sets can be the fallback for another
        /// listener's end-drag.
        /// </summary>
        private static UIScrollViewContent s_LastUIScrollViewContent = null;
        /// <summary>
        /// One results buffer for all instances, reused across calls.
        /// </summary>
        private static readonly System.Collections.Generic.List<RaycastResult> s_RaycastResults = new List<RaycastResult>();
    }

}
