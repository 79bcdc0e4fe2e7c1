/*
 * Lays out a list or grid that scrolls along one axis chosen by _arrangement. Each line of
 * _maxPerLine items takes its length along that axis from the template size of its data, while the
 * cross axis uses a fixed step. CalcTotalHeightOrWidth stores running totals of line lengths, and
 * positions, content size and the current line are all read from them. When the content moves,
 * OnValueChanged finds the current line; if it changed, SetUpdateRectElement keeps a window of
 * lines around it, deleting elements outside and creating missing ones at once or through paced
 * coroutines.
 */
using System;
using System.Collections;
using com.bribevex.Common;
using Wintellect.PowerCollections;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    public class UIMultiSmartScrollViewContent : UIScrollViewContent
    {
        // ---------------------------------------------------------
        //配置
        [Range(1, 50)] [SerializeField] private int _maxPerLine = 1;//当条最大个数，不设置默认是可以滚动的
        /// <summary>
        /// Step across the scroll axis: item k of a line sits at k * (_cellFixedHeightOrWidth +
        /// spacing).
        /// </summary>
        [SerializeField] private float _cellFixedHeightOrWidth = 200;//当列高度或者行宽 或者如果是列表，这就是不变的宽度
        /// <summary>
        /// _viewCount lines make up the visible part of the window; _cacheViewCount extra lines are
        /// kept before and after it.
        /// </summary>
        [Range(0, 30)] [SerializeField] private int _viewCount = 5; //范围内最大个数
        [Range(0, 10)] [SerializeField] private int _cacheViewCount = 2;//左右边缓存个数
        /// <summary>
        /// Length along the scroll axis for each template index returned by the element-index
        /// callback.
        /// </summary>
        [SerializeField] private float[] _cellMultiHeightOrWidth; //每个cell单独或者 宽或者高
        [SerializeField] private float _cellWidthSpace;//可滚动列表每个格子的横向间距
        [SerializeField] private float _cellHeightSpace;//可滚动列表每个格子的纵向间距
        [SerializeField] private float _cellSideWidthSpace;//可滚动列表每个格子边缘的横向间距
        [SerializeField] private float _cellSideHeightSpace;//可滚动列表每个格子边缘的纵向间距
        
        // ---------------------------------------------------------
        //数据
        private Func<int, int> _onGetElementIndexFunc;
        
        private float[] _totalHeightOrWidth; //每一行或者每一列总和数据
        /// <summary>
        /// Holds a line index; the methods treat any value below MathUtils.IntZero as no layout
        /// yet.
        /// </summary>
        private int _currentScrollDataIndex = MathUtils.IntMinus;//当前滚动的锚点

        // ---------------------------------------------------------
        public int MaxPerLine
        {
            get
            {
                return _maxPerLine;
            }
        }
        
        public override void Init(string elementPrefabResourcePath, int dataCount, Action<GameObject, int> onInitializeElementAction, 
                                  Action<GameObject, int> onDestroyElementAction = null, Action setUpdateContentSizeAction = null,
		                          Func<int, int> getElementIndexFunc = null, bool isNeedDestroyWhenDespawn = false, Func<int, Vector3> getElementLocalPositionFunc = null, bool isReinit = false)
        {
            // Without a callback every item uses the NormalTemplate entry; it is set first because
            // the line totals call it.
            _onGetElementIndexFunc = getElementIndexFunc ?? (dataIndex => (int)UIWrapContentTemplateType.NormalTemplate);
            CalcTotalHeightOrWidth(dataCount);
            // Removing all listeners before adding keeps repeated Init calls from registering
            // OnValueChanged twice.
            ScrollRect.onValueChanged.RemoveAllListeners();
            ScrollRect.onValueChanged.AddListener(OnValueChanged);
            base.Init(elementPrefabResourcePath, dataCount, onInitializeElementAction, onDestroyElementAction, setUpdateContentSizeAction, getElementIndexFunc, isNeedDestroyWhenDespawn, getElementLocalPositionFunc, isReinit);
        }
        
        /// <summary>
        /// 设置可滚动数据集合个数
        /// </summary>
        /// <param name="addDataCount"> 可滚动数据集合个数</param>
        public override void AddElements(int addDataCount = 1)
        {
            // DataCount grows before the totals are rebuilt so the new lines are measured; each
            // new item then gets a creation coroutine whether or not it lies in the window.
            DataCount += addDataCount;
            CalcTotalHeightOrWidth(DataCount);
            base.AddElements(addDataCount);
            for (int elementIndex = DataCount - addDataCount; elementIndex < DataCount; elementIndex++)
            {
                ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(elementIndex, null));
            }
        }
        
        /// <summary>
        /// 求每行或者每列的宽度之和并保存
        /// </summary>
        private void CalcTotalHeightOrWidth(int dataCount)
        {
            if (_maxPerLine <= MathUtils.IntZero)
            {
                LogManager.LogError("配置的每行个数错误");
            }
            // Example: line lengths 100 and 150 with spacing 10 give totals 110 and 270. A line's
            // length comes from its first item only.
            int totalLine = Mathf.CeilToInt(MathUtils.SafeDivideFloat(dataCount, _maxPerLine));
            _totalHeightOrWidth = new float[totalLine];
            float heightOrWidth = 0;
            for (int i = 0; i < totalLine; i++)
            {
                heightOrWidth += GetHeighOrWidthByDataIndex(i * _maxPerLine);
                _totalHeightOrWidth[i] = heightOrWidth;
            }
        }
        
        /// <summary>
        /// 根据行或者列的索引 获取单个行或者列的高度加上预设间距
        /// </summary>
        private float GetHeighOrWidthByDataIndex(int dataIndex)
        {
            if (dataIndex < MathUtils.IntZero)
            {
                return 0;
            }
            int cellIndex = _onGetElementIndexFunc.Invoke(dataIndex);
            if (cellIndex < MathUtils.IntZero || cellIndex >= _cellMultiHeightOrWidth.Length)
            {
                LogManager.LogError("没有设置第", cellIndex, "的高度或者宽度");
                return 0;
            }
            // Vertical spacing is added only for Vertical arrangement; any other arrangement adds
            // the horizontal spacing.
            return dataIndex < MathUtils.IntZero ? 0 : _cellMultiHeightOrWidth[cellIndex] + (_arrangement == Arrangement.Vertical ? _cellHeightSpace : _cellWidthSpace);
        }

        /// <summary>
        /// 获取当前数据之前行或者列的总数
        /// </summary>
        private float GetTotalHeighOrWidthByDataIndex(int dataIndex)
        {
            if (dataIndex < MathUtils.IntZero)
            {
                return 0;
            }
            int cellIndex = _onGetElementIndexFunc.Invoke(dataIndex);
            int lineIndex = Mathf.FloorToInt(MathUtils.SafeDivideFloat(dataIndex, _maxPerLine));
            if (null == _totalHeightOrWidth || lineIndex <= MathUtils.IntZero || lineIndex >= _totalHeightOrWidth.Length)
            {
                return 0;
            }
            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    return _totalHeightOrWidth[lineIndex] - _cellMultiHeightOrWidth[cellIndex] - _cellWidthSpace;
                case Arrangement.Vertical:
                    return _totalHeightOrWidth[lineIndex] - _cellMultiHeightOrWidth[cellIndex] - _cellHeightSpace;
            }
            return 0;
        }
        
        /// <summary>
        /// 获取当前数据之前行或者列的总数+最后一个本身高度
        /// </summary>
        private float GetWholeTotalHeighOrWidth()
        {
            if (DataCount <= 0)
            {
                return 0;
            }
            int cellIndex = _onGetElementIndexFunc.Invoke(DataCount - 1);
            // The last line's offset plus its item length, with no trailing spacing; totals 110,
            // 270 and a last length of 150 give 260.
            return DataCount > MathUtils.IntZero ? GetTotalHeighOrWidthByDataIndex(DataCount - 1) + _cellMultiHeightOrWidth[cellIndex] : 0;
        }

        /// <summary>
        /// 根据数据索引获取坐标
        /// </summary>
        public override Vector3 GetLocalPositionByDataIndex(int dataIndex)
        {
            float x = 0;
            float y = 0;
            if (dataIndex == MathUtils.IntMinus)
            {
                return Vector3.zero;
            }
            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    // Horizontal: lines are columns placed along x by their offset, and items
                    // within a column stack downwards.
                    x = _cellSideWidthSpace + GetTotalHeighOrWidthByDataIndex(dataIndex);
                    y = -_cellSideHeightSpace - dataIndex % _maxPerLine * (_cellFixedHeightOrWidth + _cellHeightSpace) ;
                    break;
                case Arrangement.Vertical:
                    // Vertical: lines are rows. Example: 3 per line, fixed 200, spacing 10, side
                    // 5, item 4 in a line at offset 110: x = 5 + 1 * 210 = 215 and y = -5 - 110 =
                    // -115.
                    x = _cellSideWidthSpace + dataIndex % _maxPerLine * (_cellFixedHeightOrWidth + _cellWidthSpace);
                    y = -_cellSideHeightSpace - GetTotalHeighOrWidthByDataIndex(dataIndex);
                    break;
            }
            return new Vector3(x, y);
        }

        protected override void OnValueChanged(Vector2 vt2)
        {
            base.OnValueChanged(vt2);
            switch (_arrangement)
            {
                case Arrangement.Vertical:
                    float verticalIndex = vt2.y;
                    if (verticalIndex > 1 || verticalIndex < 0)
                    {
                        //针对UGUI的反弹
                        return;
                    }
                    break;
                case Arrangement.Horizontal:
                    float horizontalIndex = vt2.x;
                    if (horizontalIndex < 0 || horizontalIndex > 1)
                    {
                        //针对UGUI的反弹
                        return;
                    }
                    break;
            }
            // Nothing is rebuilt while the current line is unchanged.
            int scrollPerLineIndex = GetCurrentScrollDataIndex();
            if (scrollPerLineIndex == _currentScrollDataIndex)
            {
                return;
            }
            // Scroll-driven updates turn off the delayed path, so every item in the window is
            // created right away.
            IsHiddenViewDelay = false;
            SetUpdateRectElement(scrollPerLineIndex);
        }

        /// <summary>
        /// 计算左边或者上边的边界
        /// </summary>
        /// <returns></returns>
        protected override int CalcStartDataIndex()
        {
            return Math.Max(MathUtils.IntZero, Math.Min(MathUtils.SafeDivideInt(DataCount - 1, _maxPerLine) - _viewCount, _currentScrollDataIndex - _cacheViewCount) * _maxPerLine);
        }

        /// <summary>
        /// 计算右边或者下边的边界
        /// </summary>
        /// <returns></returns>
        protected override int CalcEndDataIndex()
        {
            return Math.Min(DataCount - 1, (_currentScrollDataIndex + _viewCount + _cacheViewCount) * _maxPerLine);
        }

        /// <summary>
        /// 延迟设置 
        /// </summary>
        protected override void DelaySetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < MathUtils.IntZero)
            {
                return;
            }
            _currentScrollDataIndex = scrollPerLineIndex;
            int startDataIndex = CalcStartDataIndex();
            int endDataIndex = CalcEndDataIndex();
            // 删除范围之外的
            ElementRemove(startDataIndex, endDataIndex);
            // The first _viewCount lines of the window are created one by one with DelayShowTime
            // between them; the rest, from delayDateIndex on, goes to a second coroutine with no
            // pause.
            int delayDateIndex = Math.Min(startDataIndex + _viewCount * _maxPerLine, endDataIndex);
            if (endDataIndex > delayDateIndex)
            {
                ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(delayDateIndex, endDataIndex));
            }
            ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(startDataIndex, delayDateIndex, DelayShowTime));
        }

        /// <summary>
        /// 设置显示和隐藏
        /// </summary>
        protected override void SetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < MathUtils.IntZero)
            {
                return;
            }
            _currentScrollDataIndex = scrollPerLineIndex;
            int startDataIndex = CalcStartDataIndex();
            int endDataIndex = CalcEndDataIndex();
            // 删除范围之外的
            ElementRemove(startDataIndex, endDataIndex);
            // 添加范围内的
            int delayDateIndex;
            // At the last line the window's tail is created at once, and when delaying, the
            // earlier lines come through a coroutine.
            if (scrollPerLineIndex == MathUtils.SafeDivideInt(DataCount - 1, _maxPerLine))
            {
                // Without delay delayDateIndex is start - 1, so the immediate call below covers
                // start..end.
                delayDateIndex = IsHiddenViewDelay ? Math.Max(endDataIndex - _viewCount * _maxPerLine, startDataIndex) : startDataIndex - 1;
                if (IsHiddenViewDelay)
                {
                    ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(startDataIndex , delayDateIndex));
                }
                ElementCreatAsync(delayDateIndex + 1, endDataIndex);
            }
            else
            {
                // Elsewhere the head of the window is immediate. Example: start 16, end 34, view
                // 5, 2 per line: delayDateIndex = min(26, 34) = 26, so items 16..26 now and 27..34
                // from the coroutine.
                delayDateIndex = IsHiddenViewDelay ? Math.Min(startDataIndex + _viewCount * _maxPerLine, endDataIndex) : endDataIndex;
                if (IsHiddenViewDelay && endDataIndex > delayDateIndex + 1)
                {
                    ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(delayDateIndex + 1, endDataIndex));
                }
                ElementCreatAsync(startDataIndex, delayDateIndex);
            }
        }

        /// <summary>
        /// 协成等待设置左右也或者上下也 用于外部其他类调用
        /// </summary>
        public override IEnumerator WaitForSetUpdateRectElementAsync()
        {
            // Waits until the first layout has set the current line, then defers to the base wait.
            while (_currentScrollDataIndex < MathUtils.IntZero)
            {
               yield return null;
            }
            yield return base.WaitForSetUpdateRectElementAsync();
        }

        protected override void ElementRemove(int startDataIndex, int endDataIndex)
        {
            for (int i = ActiveElements.Count - 1; i >= 0; i--)
            {
                UIContentElement element = ActiveElements[i];
                int curIndex = element.DataIndex;
                // The kept range is inclusive at both ends; the loop runs backwards, the usual
                // order when entry i may be removed.
                if (curIndex >= startDataIndex && curIndex <= endDataIndex)
                {
                    continue;
                }
                DeleteElement(i);
            }
        }

        /// <summary>
        /// 延迟创建
        /// </summary>
        private IEnumerator DelayElementCreat(int startDataIndex, int endDataIndex, float timeInterval = MathUtils.Zero)
        {
            // Skips indices past DataCount or already shown, and yields after each creation it
            // starts, so even a zero interval spreads items over frames.
            for (int elementIndex = startDataIndex; elementIndex <= endDataIndex; elementIndex++)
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
                yield return new WaitForSeconds(timeInterval);
            }
        }
        
        /// <summary>
        /// 协同创建
        /// </summary>
        private void ElementCreatAsync(int startDataIndex, int endDataIndex)
        {
            // Same checks as DelayElementCreat, but every creation coroutine starts in this frame.
            for (int elementIndex = startDataIndex; elementIndex <= endDataIndex; elementIndex++)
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

        /// <summary>
        /// 获取当前滚动到的行或列的锚点 
        /// </summary>
        protected override int GetCurrentScrollDataIndex()
        {
            if (_totalHeightOrWidth.Length <= 0 || _currentScrollDataIndex < MathUtils.IntZero)
            {
                return 0;
            }
            float scrollOffset = 0;
            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    // Scroll offset is the distance moved along the axis minus the leading side
                    // spacing.
                    scrollOffset = Mathf.Abs(Content.anchoredPosition.x) - _cellSideWidthSpace;
                    break;
                case Arrangement.Vertical:
                    scrollOffset = Mathf.Abs(Content.anchoredPosition.y) - _cellSideHeightSpace;
                    break;
            }
            float totalHeighOrWidth = GetTotalHeighOrWidthByDataIndex(_currentScrollDataIndex);
            int startLine = MathUtils.SafeDivideInt(scrollOffset < totalHeighOrWidth ? MathUtils.IntZero : _currentScrollDataIndex, _maxPerLine);
            int endLine = MathUtils.SafeDivideInt(scrollOffset < totalHeighOrWidth ? _currentScrollDataIndex : DataCount - 1, _maxPerLine);
            for (int i = startLine; i <= endLine; i++)
            {
                if (_totalHeightOrWidth[i] >= scrollOffset)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// 外部调用返回当前Content大小
        /// </summary>
        protected override Vector2 GetContentSize()
        {
            // The scroll axis gets the full line length plus side spacing at both ends, such as
            // 260 + 2 * 5 = 270; the cross axis keeps the content's current sizeDelta.
            Vector2 v2 = Vector3.zero;
            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    v2 = new Vector2(GetWholeTotalHeighOrWidth() + _cellSideWidthSpace * 2, Content.sizeDelta.y);
                    break;
                case Arrangement.Vertical:
                    v2 = new Vector2(Content.sizeDelta.x, GetWholeTotalHeighOrWidth() + _cellSideHeightSpace * 2);
                    break;
            }
            return v2;
        }
        
        /// <summary>
        /// 聚焦到中间
        /// </summary>
        protected override void FucusCenter(int lineIndex)
        {
            if (lineIndex == 0)
            {
                return;
            }
            Vector3 v3 = GetLocalPositionByDataIndex(lineIndex * _maxPerLine);
            int cellIndex = lineIndex * _maxPerLine;
            float normalizedPositon; 
            if (_arrangement == Arrangement.Horizontal)
            {
                // The line's centre along x is its offset plus half its length with spacing;
                // moving it to the viewport centre and dividing by the overflow gives the value:
                // offset 115, length 160, viewport 300, content 1000 give (195 - 150) / 700 ≈
                // 0.064.
                float positionToRight = v3.x + MathUtils.SafeDivideFloat(GetHeighOrWidthByDataIndex(cellIndex), 2);
                float totalWidthToRight = Content.rect.width - ScrollRect.viewport.rect.width;
                normalizedPositon = MathUtils.SafeDivideFloat((positionToRight - MathUtils.SafeDivideFloat(ScrollRect.viewport.rect.width, 2)), totalWidthToRight);
            }
            else
            {
                // Vertical uses the same sum, with -y as the distance from the top.
                float positionToLeft = -v3.y + MathUtils.SafeDivideFloat(GetHeighOrWidthByDataIndex(cellIndex), 2);
                float totalWidthToLeft = Content.rect.height - ScrollRect.viewport.rect.height;
                normalizedPositon = MathUtils.SafeDivideFloat((positionToLeft - MathUtils.SafeDivideFloat(ScrollRect.viewport.rect.height, 2)), totalWidthToLeft);
            }
            SetScrollbarValue(normalizedPositon, MathUtils.IntZero);
        }
    }
}
