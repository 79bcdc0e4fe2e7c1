/*
 * Adds toggle state to the virtualized list. Each created element is a UIToggleContentElement
 * whose background click listener reports its data index and current isOn through the delegate
 * passed to Init. SetToggle pushes state back onto the active elements, either as a single choice
 * or for one index. Elements are created and removed by the inherited window logic; this class
 * wires the click delegate on creation and clears it on deletion. Init must run before any click,
 * since the delegate is called without a null check.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    [DisallowMultipleComponent]
    public class UIToggleScrollViewContent : UISmartScrollViewContent
    {
        /// <summary>
        /// 是否是单选
        /// </summary>
        public bool IsSingleToggle;
        /// <summary>
        /// 单选下，是否能够全部不选中
        /// </summary>
        public bool SingleIsCanAllNoSelect;


        public int SingleSelectedIndex = -1;
        
        /// <summary>
        /// 设置Toggle的委托
        /// </summary>
        private Action<int, bool> _setElementToggle { get; set; }

        public void Init(bool isSingleToggle, Action<int, bool> onSetElementToggle, int singleSelectedIndex = -1, bool singleIsCanAllNoSelect = false)
        {   
            IsSingleToggle = isSingleToggle;
            _setElementToggle = onSetElementToggle;
            SingleIsCanAllNoSelect = singleIsCanAllNoSelect;
            SingleSelectedIndex = singleSelectedIndex;
        }


        /// <inheritdoc />
        /// <summary>
        /// 创建数据元素
        /// </summary>
        /// <param name="dataIndex">数据下标</param>
        /// <param name="completeAction"></param>
        /// <returns></returns>
        protected override IEnumerator CreateElementAsync(int dataIndex, Action<UIContentElement> completeAction = null)
        {
            GameObject child = null;
            // If AddChildAsync yields no object, the error is logged, no element is added and
            // completeAction is not called.
            yield return AddChildAsync(Content, (go) =>
            {
                child = go;
            });

            if (null == child)
            {
                LogManager.LogError("添加元素失败");
                yield break;               
            }

            var element = child.TouchAutoInjectUI<UIToggleContentElement>();
            element.WrapContent = this;
            element.DataIndex = dataIndex;
            // The lambda reads element.DataIndex and Toggle.isOn at click time, not at creation.
            element.ClickToggle.OnClickDelegate = (go, data) => { _setElementToggle(element.DataIndex, element.Toggle.isOn); };
            ActiveElements.Add(element);

            if (null != completeAction)
            {
                completeAction(element);
            }
        }

        /// <inheritdoc />
        protected override void DeleteElement(int elementIndex)
        {
            var elementCount = ActiveElements.Count;
            if (elementIndex < 0 || elementIndex >= elementCount)
            {
                return;
            }
            
            var element = ActiveElements[elementIndex] as UIToggleContentElement;
            if (null != element && null != element.Toggle)
            {
                // Clearing the delegate stops a removed element from calling back into this list.
                element.ClickToggle.OnClickDelegate = null;
            }
            else
            {
                LogManager.LogError(this.ToString(), "没有找到Toggle组件");
            }
            
            base.DeleteElement(elementIndex);
        }

        

        /// <summary>
        /// 设置Toggle
        /// </summary>
        /// <param name="dataIndex"></param>
        /// <param name="isToggle"></param>
        public void SetToggle(int dataIndex, bool isToggle)
        {
            // Only active elements are touched. In single mode every active element is set to
            // whether its index matches, and isToggle is ignored, so SetToggle(4, false) still
            // turns item 4 on; otherwise only the matching element receives isToggle.
            foreach (var activeElement in ActiveElements)
            {
                var element = activeElement as UIToggleContentElement;
                if (null == element)
                {
                    continue;
                }

                if (IsSingleToggle)
                {
                    element.Toggle.isOn = dataIndex == element.DataIndex;                    
                }
                else
                {
                    if (dataIndex != element.DataIndex)
                    {
                        continue;
                    }
                    element.Toggle.isOn = isToggle;
                }
            }
        }
    }
}
