/*
 * Adds single or multi selection on top of a scrolling element list. Init stores the callbacks,
 * seeds the multi-select set, sets up the toggle content with OnSetElementToggle as its toggle
 * callback and then builds the list. Clicks flow through OnSetElementToggle, which checks the
 * range and an optional veto, into SetElementToggle. That method updates either the content's
 * single index or MultiSelected and raises the change callback. OnGetElementToggle reads the same
 * state back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{

    [Serializable]
    public abstract class UIScrollToggleElementView : UIScrollElementView
    {
        /// <summary>
        /// Null in single-toggle mode and a set of selected data indexes in multi mode; only Init
        /// assigns it.
        /// </summary>
        public HashSet<int> MultiSelected;

        private Action _onSelectedChanged;
        private Func<int, bool, bool> _surePreFunc;
        private int _maxMultiToggleCount;

        public int SingleSelectedIndex => UIToggleWrapContent.SingleSelectedIndex;
        /// <summary>
        /// Uses as, so it is null when the base content is not a UIToggleScrollViewContent.
        /// </summary>
        public UIToggleScrollViewContent UIToggleWrapContent => UIWrapContent as UIToggleScrollViewContent;

        protected UIScrollToggleElementView(
            Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform,
                onClickDelegate)
        {
        }

        protected void Init(
            Action onSelectedChanged = null,
            bool isSingleToggle = true,
            int defaultSingleSelectedIndex = -1,
            bool singleIsCanAllNoSelect = false,
            Func<int, bool, bool> surePreFunc = null,
            int maxMultiToggleCount = 0,
            List<int> dataIndexs = null,
            bool isNeedDestroyWhenDespawn = false
        )
        {
            _onSelectedChanged = onSelectedChanged;
            _maxMultiToggleCount = maxMultiToggleCount;
            _surePreFunc = surePreFunc;
            if (isSingleToggle)
            {
                MultiSelected = null;
            }
            else
            {
                // Duplicate entries in dataIndexs collapse into one, and no range check is applied
                // to them.
                MultiSelected = new HashSet<int>();
                if (null != dataIndexs)
                {
                    for (var i = 0; i < dataIndexs.Count; i++)
                    {
                        MultiSelected.Add(dataIndexs[i]);
                    }
                }
            }

            UIToggleWrapContent.Init(isSingleToggle, OnSetElementToggle, defaultSingleSelectedIndex,
                singleIsCanAllNoSelect);
            
            InitUIWrapContent( isNeedDestroyWhenDespawn: isNeedDestroyWhenDespawn);
            
            // Fired once after the list is built, so listeners see the starting selection.
            if (null != _onSelectedChanged)
            {
                _onSelectedChanged();
            }
        }

        protected void OnSetElementToggle(int dataIndex, bool isToggle)
        {
            if (dataIndex < 0 || dataIndex >= ElementCount())
            {
                return;
            }

            // A false result from the pre-check rejects the change before any state is touched.
            if (null != _surePreFunc)
            {
                if (!_surePreFunc(dataIndex, isToggle))
                {
                    return;
                }
            }

            SetElementToggle(dataIndex, isToggle);
        }

        protected void SetElementToggle(int dataIndex, bool isToggle)
        {
            if (UIToggleWrapContent.IsSingleToggle)
            {
                // A true isToggle means clear the selection. Unless the content allows no
                // selection at all, that is refused, so the selected item cannot be clicked off.
                if (isToggle && !UIToggleWrapContent.SingleIsCanAllNoSelect)
                {
                    return;
                }

                // For example, isToggle false on index 3 sets the index to 3, while isToggle true
                // with no-selection allowed sets it to -1.
                UIToggleWrapContent.SingleSelectedIndex =
                    isToggle ? -1 : dataIndex;
                
                if (null != _onSelectedChanged)
                {
                    _onSelectedChanged();
                }

                UIToggleWrapContent.SetToggle(UIToggleWrapContent.SingleSelectedIndex, true);
            }
            else
            {
                // The cap applies only to adding. With max 2 and {1,4} selected, index 7 is
                // ignored but 4 can still be removed; the default max of 0 blocks every addition.
                if (MultiSelected.Count >= _maxMultiToggleCount &&
                    !MultiSelected.Contains(dataIndex))
                {
                    return;
                }

                // In multi mode isToggle is ignored; membership alone decides whether the index is
                // added or removed.
                if (!MultiSelected.Contains(dataIndex))
                {
                    
                    UIToggleWrapContent.SetToggle(dataIndex, true);
                    MultiSelected.Add(dataIndex);
                    if (null != _onSelectedChanged)
                    {
                        _onSelectedChanged();
                    }
                }
                else
                {
                    
                    UIToggleWrapContent.SetToggle(dataIndex, false);
                    MultiSelected.Remove(dataIndex);
                    if (null != _onSelectedChanged)
                    {
                        _onSelectedChanged();
                    }
                }
            }
        }

        protected bool OnGetElementToggle(int dataIndex)
        {
            if (dataIndex < 0 || dataIndex >= ElementCount())
            {
                return false;
            }

            if (UIToggleWrapContent.IsSingleToggle)
            {
                // -1 matches no in-range index, so nothing reports as selected after clearing.
                return dataIndex == UIToggleWrapContent.SingleSelectedIndex;
            }
            else
            {
                return MultiSelected.Contains(dataIndex);
            }
        }
    }
}
