/*
 * Lays out a scrolling grid of data items in rows of _maxPerLine cells and keeps only a window of
 * those items alive as the content moves. Each cell is sized by the _cellMultiSize entry that the
 * element-index callback picks for its data index. Init stores the callback, precomputes every
 * cell's top-left position and the content size in CalcTotalSize, then hooks OnValueChanged to the
 * ScrollRect. On each scroll, CalcStartDataIndex finds the top-left visible cell; when it changes,
 * SetUpdateRectElement deletes active elements outside the CalcActiveDataIndexSet window and
 * starts coroutines creating missing ones.
 */
using System;
using System.Collections;
using com.bribevex.Common;
using Wintellect.PowerCollections;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    [DisallowMultipleComponent]
    public class UIMapScrollViewContent : UIScrollViewContent
    {
        // ---------------------------------------------------------
        // 配置
        [SerializeField] protected bool _vertical;//垂直滑动
        /// <summary>
        /// Each of _vertical and _horizontal gates its own axis in GetScrollbarValue, and
        /// OnValueChanged does nothing when both are off.
        /// </summary>
        [SerializeField] protected bool _horizontal;//水平滑动
        /// <summary>
        /// Data index i sits in row i / _maxPerLine and column i % _maxPerLine.
        /// </summary>
        [Range(1, 50)][SerializeField] private int _maxPerLine = 1;//当个格子最大行数
        /// <summary>
        /// The live window spans _viewRowCount + _cacheViewCount rows by _viewColumnCount +
        /// _cacheViewCount columns, counted from the start cell.
        /// </summary>
        [Range(0, 30)][SerializeField] private int _viewRowCount = 5;//每次显示几个格子的行数
        [Range(0, 30)][SerializeField] private int _viewColumnCount = 5;//每次显示几个格子的列数
        [Range(0, 10)][SerializeField] private int _cacheViewCount = 1;//缓存几个格子

        /// <summary>
        /// Inner spacing goes between neighbouring cells; side spacing is added once before the
        /// first cell and once after the last on each axis, as CalcTotalSize shows.
        /// </summary>
        [SerializeField] private float _cellWidthSpace;//每个格子的横向间距
        [SerializeField] private float _cellHeightSpace;//每个格子的纵向间距
        [SerializeField] private float _cellSideWidthSpace;//每个格子边缘的横向间距
        [SerializeField] private float _cellSideHeightSpace;//每个格子边缘的纵向间距
        /// <summary>
        /// Indexed by the value the element-index callback returns, not by data index.
        /// </summary>
        [SerializeField] private Vector2[] _cellMultiSize;//每种格子的大小

        // ---------------------------------------------------------
        // 数据
        private Func<int, int> _onGetElementIndexFunc;
        /// <summary>
        /// Stays -1 until the first SetUpdateRectElement; OnValueChanged compares against it to
        /// skip rebuilds, and WaitForSetUpdateRectElementAsync exits early while it is negative.
        /// </summary>
        private int _firstScrollDataIndex = -1;
        /// <summary>
        /// Top-left corner of each cell, filled by CalcTotalSize: x grows rightwards and y is
        /// negative going down.
        /// </summary>
        private Vector2[] _cellPositions;
        private Vector2 _totalSize;
        // ---------------------------------------------------------

        /// <summary>
        /// 方法尽量少调用因为有性能问题
        /// </summary>
        public Vector2 GetElementSizeByIndex(int dataIndex)
        {
            // Init sets the callback, to the first cell size when none is given.
            int cellIndex = _onGetElementIndexFunc.Invoke(dataIndex);
            // An out-of-range template index, or no size table, yields a zero size instead of an
            // exception.
            if (null == _cellMultiSize || cellIndex < 0 || cellIndex >= _cellMultiSize.Length)
            {
                return Vector2.zero;
            }
            return _cellMultiSize[cellIndex];
        }

        [Obsolete]
        public void SetScrollbarValue(float value, float changeTime = 0)
        {
            // Only logs an error; the Vector2 overload does the actual work.
            LogManager.LogError("方法参数有问题，请使用SetScrollbarValue(Vector2 value, float changeTime = MathUtils.IntZero)");
        }

        /// <param name="value">0->1</param>
        public void SetScrollbarValue(Vector2 value, float changeTime = 0)
        {
            if (null == ScrollRect)
            {
                return;
            }
            // Both components are clamped into 0..1 before use.
            value.x = Math.Min(1, value.x);
            value.y = Math.Min(1, value.y);
            value.x = Math.Max(0, value.x);
            value.y = Math.Max(0, value.y);
            // With a vertical scrollbar, changeTime is ignored and the value is applied at once.
            if (null != ScrollRect.verticalScrollbar) 
            {
                // This branch also writes the horizontal scrollbar when one exists.
                if (null != ScrollRect.horizontalScrollbar)
                {
                    ScrollRect.horizontalScrollbar.value = value.x;
                }
                ScrollRect.verticalScrollbar.value = value.y;
                ScrollRect.onValueChanged.Invoke(value);
                OnValueChanged(value);
            }
            else
            {
                // Starting value for the tween below.
                Vector2 scrollbarValue = GetScrollbarValue();
                if (MathUtils.IsEqual(changeTime, 0))
                {
                    // With no scrollbars the content is placed by hand: y = 1 is the top, so the
                    // bottom inset is -(overflow * y); for example 1000 high content, 400
                    // viewport, y = 0.25 gives -150.
                    Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Math.Max(Content.rect.height * Content.transform.localScale.y - ScrollRect.viewport.rect.height, 0) * -value.y, Content.rect.height);
                    Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Math.Max(Content.rect.width * Content.transform.localScale.x - ScrollRect.viewport.rect.width, 0) * -value.x, Content.rect.width);
                    ScrollRect.onValueChanged.Invoke(value);
                    OnValueChanged(value);
                }
                else 
                {
                    // Tweens a local copy of the value and moves the content on each update;
                    // like the immediate path, this path applies the content's local scale.
                    DOTween.To(() =>scrollbarValue, pos => scrollbarValue = pos, value, changeTime)
                           .OnUpdate(() =>
                           {
                               Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Math.Max(Content.rect.height * Content.transform.localScale.y - ScrollRect.viewport.rect.height, 0) * -scrollbarValue.y, Content.rect.height);
                               Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Math.Max(Content.rect.width * Content.transform.localScale.x - ScrollRect.viewport.rect.width, 0) * -scrollbarValue.x, Content.rect.width);
                               ScrollRect.onValueChanged.Invoke(scrollbarValue);
                               OnValueChanged(scrollbarValue);
                           });
                }
            }
        }

        /// <summary>
        /// 最大值=1  最小值0
        /// </summary>
        public Vector2 GetScrollbarValue()
        {
            // An axis that is disabled, or whose content fits inside the viewport, reads as 0.
            Vector2 vt2 = Vector2.zero;
            if (_vertical)
            {
                if (Content.rect.height <= ScrollRect.viewport.rect.height)
                {
                    vt2.y = 0;
                }
                else if(null != ScrollRect.verticalScrollbar)
                {
                    vt2.y = ScrollRect.verticalScrollbar.value;
                }
                else 
                {
                    // Without a scrollbar the value comes from the content offset, inverted so the
                    // top is 1: 600 of scaled overflow and anchoredPosition.y 150 give 1 - 0.25 =
                    // 0.75.
                    vt2.y = (1 - Mathf.Clamp(Content.anchoredPosition.y / (Content.rect.height * Content.transform.localScale.y - ScrollRect.viewport.rect.height), 0f, 1f));
                }
            }
            if (_horizontal)
            {
                if (Content.rect.width <= ScrollRect.viewport.rect.width)
                {
                    vt2.x = 0;
                }
                else if (null != ScrollRect.horizontalScrollbar)
                {
                    vt2.x = ScrollRect.horizontalScrollbar.value;
                }
                else 
                {
                    // No inversion here: content moved 150 left out of 600 overflow reads 0.25.
                    vt2.x = Mathf.Clamp(-Content.anchoredPosition.x / (Content.rect.width * Content.transform.localScale.x - ScrollRect.viewport.rect.width), 0f, 1f);
                }
            }
            return vt2;
        }

        protected override void OnValueChanged(Vector2 vt2)
        {
            base.OnValueChanged(vt2);
            if (!_vertical && !_horizontal)
            {
                return;
            }
            int scrollDataIndex = CalcStartDataIndex();
            // Rebuilds only when the top-left cell changes, so small scrolls within one cell cost
            // just this calculation.
            if (scrollDataIndex == _firstScrollDataIndex)
            {
                return;
            }
            SetUpdateRectElement(scrollDataIndex);
        }

        public override void Init(string elementPrefabResourcePath, int dataCount, Action<GameObject, int> onInitializeElementAction, 
                                  Action<GameObject, int> onDestroyElementAction = null, Action setUpdateContentSizeAction = null,
		                          Func<int, int> getElementIndexFunc = null, bool singleIsCanAllNoSelect = false, Func<int, Vector3> getElementLocalPositionFunc = null, bool isReinit = false)
        {
            // Assigned before CalcTotalSize, which calls it; base.Init still receives the caller's
            // raw argument, which may be null.
            _onGetElementIndexFunc = getElementIndexFunc ?? (dataIndex => 0);
            CalcTotalSize(dataCount);
            // Clearing first stops repeated Init calls from stacking OnValueChanged listeners; it
            // also drops any other listener on this event.
            ScrollRect.onValueChanged.RemoveAllListeners();
            ScrollRect.onValueChanged.AddListener(OnValueChanged);
            base.Init(elementPrefabResourcePath, dataCount, onInitializeElementAction, onDestroyElementAction, setUpdateContentSizeAction, getElementIndexFunc, singleIsCanAllNoSelect, getElementLocalPositionFunc, isReinit);
        }

        public override Vector3 GetLocalPositionByDataIndex(int dataIndex)
        {
            // MathUtils.IntMinus means no data index and maps to the origin; any other index must
            // be below the count given to the last CalcTotalSize.
            if (dataIndex == MathUtils.IntMinus)
            {
                return Vector3.zero;
            }
            return _cellPositions[dataIndex];
        }

        public override void Refresh(int dataIndex)
        {
            // Nothing happens unless the index is inside the current window and an element already
            // shows it; the initialize signal then re-binds that GameObject to its data.
            int firstIndex = CalcStartDataIndex();
            Set<int> activeElements = CalcActiveDataIndexSet(firstIndex);
            if (!activeElements.Contains(dataIndex))
            {
                return;
            }
            GameObject obj = null;
            for (int i = ActiveElements.Count - 1; i >= 0; i--)
            {
                if (ActiveElements[i].DataIndex != dataIndex)
                {
                    continue;
                }
                obj = ActiveElements[i].gameObject;
                break;
            }
            if (null == obj)
            {
                return;
            }
            OnInitializeElementSignal.Dispatch(obj, dataIndex);
        }

        protected override int CalcStartDataIndex()
        {
            // Scrolling moves the content left (negative x) and up (positive y), so these are the
            // distances scrolled on each axis.
            float posX = -Content.anchoredPosition.x;
            float posY = Content.anchoredPosition.y;
            int calcLine = 0;
            int offsetPosX = 0;
            // Picks the first row whose bottom edge lies below posY, using the size of that row's
            // first cell and the content scale. Example: rows 100 high, spacing 10, side 5 have
            // bottoms at 105 and 215, so posY 150 selects row 1. If no row qualifies, the row
            // stays 0.
            for (int i = 0, length = Mathf.CeilToInt(MathUtils.SafeDivideFloat(DataCount, _maxPerLine)); i < length; i++)
            {
                if (i * _maxPerLine >= _cellPositions.Length)
                {
                    continue;
                }
                int cellIndex = _onGetElementIndexFunc.Invoke(i * _maxPerLine);
                if (posY < (-_cellPositions[i * _maxPerLine].y + _cellMultiSize[cellIndex].y) * Content.transform.localScale.y)
                {
                    calcLine = i;
                    break;
                }
            }
            // The column is found the same way from row 0's right edges, so columns are taken to
            // line up across rows; with _maxPerLine 4, row 1 and column 2 the result is 6.
            for (int j = 0; j < _maxPerLine; j++)
            {
                if (j >= _cellPositions.Length)
                {
                    continue;
                }
                int cardIndex = _onGetElementIndexFunc.Invoke(j);
                if (posX < (_cellPositions[j].x + _cellMultiSize[cardIndex].x) * Content.transform.localScale.x)
                {
                    offsetPosX = j;
                    break;
                }
            }
            return calcLine * _maxPerLine + offsetPosX;
        }

        protected override Vector2 GetContentSize()
        {
            return _totalSize;
        }

        protected override void SetUpdateRectElement(int scrollPerLineIndex)
        {
            // The argument is only stored; the window itself is recomputed from the current
            // content position.
            if (scrollPerLineIndex < MathUtils.IntZero)
            {
                return;
            }
            _firstScrollDataIndex = scrollPerLineIndex;
            int firstIndex = CalcStartDataIndex();
            Set<int> activeElements = CalcActiveDataIndexSet(firstIndex);
            // Walks backwards, the usual order when the entry at i may be removed from
            // ActiveElements.
            for (int i = ActiveElements.Count - 1; i >= 0; i--)
            {
                UIContentElement element = ActiveElements[i];
                int curIndex = element.DataIndex;
                if (activeElements.Contains(curIndex))
                {
                    continue;
                }
                DeleteElement(i);
            }
            // Skips indices past the data end, which the last rows of the window can contain, and
            // those already shown; each creation is its own coroutine, so elements appear over
            // later frames.
            foreach (int elementIndex in activeElements)
            {
                if (elementIndex >= DataCount)
                {
                    continue;
                }
                if (IsExistDataByDataIndex(elementIndex))
                {
                    continue;
                }
                ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(elementIndex, null));
            }
        }

        public override IEnumerator WaitForSetUpdateRectElementAsync()
        {
            // Returns at once before the first layout; otherwise polls each frame until every
            // in-range index in the window has an element with a Transform.
            if (_firstScrollDataIndex < MathUtils.IntZero)
            {
                yield break;
            }
            int firstIndex = CalcStartDataIndex();
            Set<int> activeElements = CalcActiveDataIndexSet(firstIndex);
            foreach (int elementIndex in activeElements)
            {
                if (elementIndex >= DataCount)
                {
                    continue;
                }
                UIContentElement element = GetByDataIndex(elementIndex);
                while (null == element || null == element.Transform)
                { 
                    yield return null;
                    element = GetByDataIndex(elementIndex);
                }
            }
        }

        private Set<int> CalcActiveDataIndexSet(int startDataIndex)
        {
            Set<int> indexs = new Set<int>();
            // beginLineIndex is the start cell's column; columns left of it are never included,
            // and columns past the row end are skipped, not wrapped. Example: _maxPerLine 4, start
            // 6 (column 2), 5 + 1 columns: only j = 0 and 1 fit, giving 6, 7, then 10, 11 and so
            // on per row.
            int beginLineIndex = startDataIndex % _maxPerLine;
            for (int i = 0; i < _viewRowCount + _cacheViewCount; i++)
            {
                int offset = i * _maxPerLine;
                for (int j = 0; j < _viewColumnCount + _cacheViewCount; j++)
                {
                    if (beginLineIndex + j >= _maxPerLine)
                    {
                        continue;
                    }
                    // Indices can exceed DataCount; the callers filter them.
                    indexs.Add(startDataIndex + offset + j);
                }
            }
            return indexs;
        }

        private void CalcTotalSize(int dataCount)
        {
            // A non-positive _maxPerLine is only logged; the computation carries on.
            if (_maxPerLine <= MathUtils.IntZero)
            {
                LogManager.LogError("配置的每行个数错误");
            }
            _cellPositions = new Vector2[dataCount];
            int line = Mathf.CeilToInt(MathUtils.SafeDivideFloat(dataCount, _maxPerLine));
            float height = _cellSideHeightSpace;
            float contentWidth = 0;
            for (int l = 0; l < line; l ++)
            {
                float heighestHeight = 0;
                float posX = _cellSideWidthSpace;
                // The last row may hold fewer than _maxPerLine cells.
                for (int col = 0, lengthCol = Math.Min(_maxPerLine, dataCount - l * _maxPerLine); col < lengthCol; col++)
                {
                    int index = l * _maxPerLine + col;
                    int cellIndex = _onGetElementIndexFunc.Invoke(index);
                    if (cellIndex < 0 || cellIndex >= _cellMultiSize.Length)
                    {
                        LogManager.LogError("没有设置第", cellIndex, "的高度或者宽度");
                        return;
                    }
                    _cellPositions[index] = new Vector2(posX, -height);
                    posX += _cellMultiSize[cellIndex].x + _cellWidthSpace;
                    heighestHeight = Math.Max(_cellMultiSize[cellIndex].y, heighestHeight);
                }
                // A row's height is its tallest cell plus the vertical spacing.
                height += heighestHeight + _cellHeightSpace;	
                contentWidth = Math.Max(contentWidth, posX);
            }
            // The trailing inner spacing is replaced by side spacing. Example: two 100x50 cells
            // per row, spacing 10, side 5: posX ends at 225, so width is 225 - 10 + 5 = 220, and
            // one row gives height 5 + 50 + 10 - 10 + 5 = 60.
            _totalSize.x = contentWidth - _cellWidthSpace + _cellSideWidthSpace;
            _totalSize.y = height  - _cellHeightSpace + _cellSideHeightSpace;
        }
    }
}
