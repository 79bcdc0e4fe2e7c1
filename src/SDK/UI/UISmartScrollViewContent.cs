/*
 * Virtualizes the scroll content: fixed-size cells are placed in lines of _maxPerLine, and
 * elements exist only for data indices in a window around the current scroll line. Init routes
 * ScrollRect.onValueChanged into OnValueChanged, which turns the content offset into a line index
 * and, when it changes, calls SetUpdateRectElement. That method stores the line, derives the
 * window from CalcStartDataIndex and CalcEndDataIndex, removes elements outside it and starts
 * coroutines that create the missing ones. Positions, content size, centering and focusing all use
 * the same cell size and spacing fields. _currentScrollPerLineIndex stays -1 until the first
 * refresh, and WaitForSetUpdateRectElementAsync waits on it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 拥有动态加载功能的ScrollRect的Content脚本
    /// PS: 该脚本挂载在Content身上
    /// </summary>
    [DisallowMultipleComponent]
    public class UISmartScrollViewContent : UIScrollViewContent
    {
        /// <summary>
        /// 数据间隔(水平/垂直)
        /// </summary>
        [SerializeField] private float _cellWidthSpace;
        [SerializeField] private float _cellHeightSpace;
        
        /// <summary>
        /// 边缘间隔
        /// </summary>
        [SerializeField] private float _cellSideWidthSpace;
        /// <summary>
        /// Side spacing pads both outer edges once, as the first cell's offset and twice in
        /// GetContentSize, while cell spacing sits only between cells.
        /// </summary>
        [SerializeField] private float _cellSideHeightSpace;
        
        
        /// <summary>
        /// 每行摆放的数量
        /// </summary>
        [SerializeField, Range(1, 50)]
        protected int _maxPerLine = 1;
        
        /// <summary>
        /// 每个Cell的宽度
        /// </summary>
        [SerializeField]
        private float _cellWidth = 200;
        /// <summary>
        /// 每个Cell的高度
        /// </summary>
        [SerializeField]
        private float _cellHeight = 200;

        /// <summary>
        /// 显示的最大行数
        /// </summary>
        [SerializeField, Range(0, 30)]
        public int _viewCount = 5;

        /// <summary>
        /// 缓冲的行数
        /// </summary>
        [SerializeField, Range(0, 10)]
        private int _cacheViewCount = 2;
        
        
        /// <summary>
        /// 当前显示的index
        /// </summary>
        protected int _currentScrollPerLineIndex = -1;
        

        public UISmartScrollViewContent() : base()
        {
        }


        /// <summary>
        /// 初始化Content的一个Cell
        /// </summary>
        /// <param name="elementPrefabResourcePath">预制路径</param>
        /// <param name="dataCount">数据数量</param>
        /// <param name="onInitializeElementAction">初始化事件</param>
        /// <param name="onDestroyElementAction">销毁事件</param>
        /// <param name="setUpdateContentSizeAction">设置Content大小事件</param>
        /// <param name="getElementIndexSignal">获取下标信号</param>
        /// <param name="isNeedDestroyWhenDespawn">不使用对象池时，移除时会销毁</param>
        /// <param name="getElementLocalPositionFunc">获取元素的位置</param>
        /// <param name="isReinit">是否是重新初始化</param>
        public override void Init(string elementPrefabResourcePath, int dataCount,
            Action<GameObject, int> onInitializeElementAction, Action<GameObject, int> onDestroyElementAction = null,
            Action setUpdateContentSizeAction = null, Func<int, int> getElementIndexSignal = null, bool isNeedDestroyWhenDespawn = false,  Func<int, Vector3> getElementLocalPositionFunc = null, bool isReinit = false)
        {
            // Clearing every listener first means a repeated Init does not add a second
            // OnValueChanged, and no other onValueChanged listener survives.
            ScrollRect.onValueChanged.RemoveAllListeners();
            ScrollRect.onValueChanged.AddListener(OnValueChanged);
            base.Init(elementPrefabResourcePath, dataCount, onInitializeElementAction, onDestroyElementAction,
                setUpdateContentSizeAction, getElementIndexSignal, isNeedDestroyWhenDespawn, getElementLocalPositionFunc, isReinit);
        }

        /// <summary>
        /// 增加元素
        /// </summary>
        /// <param name="addDataCount"></param>
        public override void AddElements(int addDataCount = 1)
        {
            // DataCount is raised before the base call, and the new indices then run from the old
            // count up to the new one minus 1. With 10 items, adding 3 creates 10, 11 and 12, each
            // in its own coroutine, whatever the current window is.
            DataCount += addDataCount;
            base.AddElements(addDataCount);
            var startDataIndex = DataCount - addDataCount;
            var endDataIndex = DataCount;
            for (var dataIndex = startDataIndex; dataIndex < endDataIndex; dataIndex++)
            {
                ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(dataIndex));
            }
        }

        /// <summary>
        /// 根据下标获取本地位置
        /// </summary>
        /// <param name="dataIndex">数据下标</param>
        /// <returns></returns>
        public override Vector3 GetLocalPositionByDataIndex(int dataIndex)
        {
            var x = 0f;
            var y = 0f;
            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    // Horizontal fills columns top to bottom: index / _maxPerLine is the column
                    // and index % _maxPerLine the row. With 3 per line, cell 200, spacing 10 and
                    // side 20, index 7 is column 2, row 1, giving x 20+2*210 = 440 and y -20-210 =
                    // -230.
                    x = _cellSideWidthSpace + dataIndex / _maxPerLine * (_cellWidth + _cellWidthSpace);
                    y = -_cellSideHeightSpace - dataIndex % _maxPerLine * (_cellHeight + _cellHeightSpace);
                    break;
                case Arrangement.Vertical:
                    // Vertical fills rows left to right; with the same numbers, index 7 is row 2,
                    // column 1, giving x 230 and y -440.
                    x = _cellSideWidthSpace + dataIndex % _maxPerLine * (_cellWidth + _cellWidthSpace);
                    y = -_cellSideHeightSpace - dataIndex / _maxPerLine * (_cellHeight + _cellHeightSpace);
                    break;
            }

            return new Vector3(x, y, 0);
        }

        /// <summary>
        /// 垂直居中
        /// </summary>
        protected override void AlignCenter()
        {
            // The offset is written to the ScrollRect's own RectTransform, not to Content, and it
            // stays zero on an axis once the items fill it.
            var scrollRect = ScrollRect.GetComponent<RectTransform>();
            var anchoredPosition = Vector2.zero;
            switch (_arrangement)
            {
                case Arrangement.Vertical:
                {
                    // Count is the number of rows. With 2 items, 3 per line, a view 800 wide and
                    // 1000 high, cell 200, spacing 10 and side 20: x is 400-100-105-20 = 175, and
                    // since 1 row is fewer than _viewCount 5, y is -500+100+0+20 = -380.
                    var count = _maxPerLine == 0 ? 1 : (int)Math.Ceiling((float) DataCount / _maxPerLine); 
                    anchoredPosition.x = DataCount >= _maxPerLine ? 0 : Math.Max(scrollRect.rect.width * 0.5f - _cellWidth * 0.5f - (Math.Min(DataCount, _maxPerLine) - 1) * (_cellWidth + _cellWidthSpace) * 0.5f - _cellSideWidthSpace , 0);
                    anchoredPosition.y = count >= _viewCount ? 0 : -scrollRect.rect.height * 0.5f + _cellHeight * 0.5f + (count - 1) * (_cellHeight + _cellHeightSpace) * 0.5f + _cellSideHeightSpace; 
                }
                    break;
                case Arrangement.Horizontal:
                {
                    var maxLine = _maxPerLine == 0 ? 1 : _maxPerLine;
                    var count = (int)Math.Ceiling((float) DataCount / _maxPerLine);
                    // Here x is zero once DataCount reaches _viewCount. Otherwise the columns are
                    // centred and side spacing is added rather than subtracted: 2 items at 1 per
                    // line in a view 1000 wide give 500-100-105+20 = 315.
                    anchoredPosition.x = DataCount >= _viewCount ? 0 : Math.Max(scrollRect.rect.width * 0.5f - _cellWidth * 0.5f - Math.Max(count - 1, 0) * (_cellWidth + _cellWidthSpace) * 0.5f + _cellSideWidthSpace, 0);
                    anchoredPosition.y = maxLine >= _maxPerLine ? 0 : -scrollRect.rect.height * 0.5f + _cellHeight * 0.5f + Math.Max(maxLine - 1, 0) * (_cellHeight + _cellHeightSpace) * 0.5f + _cellSideHeightSpace;
                }
                    break;
            }
            
            //不足一屏关闭射线接收，防止点击弹起偏移
            var imageCom = GetComponent<Image>();
            if (imageCom != null)
            {
                // Any nonzero offset on either axis turns raycasts off for this object's Image.
                imageCom.raycastTarget = anchoredPosition==Vector2.zero;
            }

            scrollRect.anchoredPosition = anchoredPosition;
        }

        /// <summary>
        /// 拖动完成回调
        /// </summary>
        protected override void OnValueChanged(Vector2 vt2)
        {
            // The base runs first so the masks update on every change; values outside 0 to 1, such
            // as overscroll, then stop the window refresh.
            base.OnValueChanged(vt2);
            switch (_arrangement)
            {
                case Arrangement.Vertical:
                    var value_y = vt2.y;
                    if (value_y > 1 || value_y < 0)
                    {
                        return;
                    }
                    break;
                case Arrangement.Horizontal:
                    var value_x = vt2.x;
                    if (value_x < 0 || value_x > 1)
                    {
                        return;
                    }
                    break;
            }

            // Scrolling within the same line causes no rebuild.
            var scrollPerLineIndex = GetCurrentScrollDataIndex();

            if (scrollPerLineIndex == _currentScrollPerLineIndex)
            {
                return;
            }

            // Clearing the flag makes scroll-driven refreshes start all creations together instead
            // of using the staggered path.
            IsHiddenViewDelay = false;

            SetUpdateRectElement(scrollPerLineIndex);
        }

        /// <inheritdoc />
        /// <summary>
        /// 通过当前滚动状态计算出理应开始生成的列表数据下标
        /// </summary>
        /// <returns></returns>
        protected override int CalcStartDataIndex()
        {
            return Math.Max(0,
                       Math.Min((DataCount - 1).SafeDivideInt(_maxPerLine) - _viewCount,
                           _currentScrollPerLineIndex - _cacheViewCount)) * _maxPerLine;
        }

        /// <inheritdoc />
        /// <summary>
        /// 通过当前滚动状态计算出理应结束生成的列表数据下标
        /// </summary>
        /// <returns></returns>
        protected override int CalcEndDataIndex()
        {
            return Math.Min(DataCount - 1, (_currentScrollPerLineIndex + _viewCount + _cacheViewCount) * _maxPerLine);
        }


        /// <inheritdoc />
        /// <summary>
        /// 延迟刷新遮罩外的节点
        /// </summary>
        /// <param name="scrollPerLineIndex"></param>
        protected override void DelaySetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < 0)
            {
                return;
            }

            _currentScrollPerLineIndex = scrollPerLineIndex;
            var startDataIndex = CalcStartDataIndex();
            var endDataIndex = CalcEndDataIndex();
            ElementRemove(startDataIndex, endDataIndex);
            // Splits the window after its first _viewCount lines: start 16 with 5 lines of 2 gives
            // 26. The remainder, 26 to 34, is created by one coroutine with no interval, and 16 to
            // 26 with DelayShowTime between items.
            var dataIndex = Math.Min(startDataIndex + _viewCount * _maxPerLine, endDataIndex);
            /**
             * 如果可视区外还存在数据，则逐条创建
             */
            if (endDataIndex > dataIndex)
            {
                ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(dataIndex, endDataIndex));
            }

            /**
             * 可视区内的数据按间隔逐条创建
             */
            ContextEntranceUtils.StaticStartCoroutine(
                DelayElementCreat(startDataIndex, dataIndex,
                    DelayShowTime));
        }

        /// <inheritdoc />
        /// <summary>
        /// 刷新遮罩外的节点
        /// </summary>
        /// <param name="scrollPerLineIndex"></param>
        protected override void SetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < 0)
            {
                return;
            }
            
            _currentScrollPerLineIndex = scrollPerLineIndex;
            
            var startDataIndex = CalcStartDataIndex();
            var endDataIndex = CalcEndDataIndex();
            ElementRemove(startDataIndex, endDataIndex);
            // 如果索引达到最大页码，则进行顺序创建操作
            var dataIndex = 0;
            // At the last line with the delay flag off, the start becomes startDataIndex minus 1,
            // so the whole window is created at once. With the flag on, the final _viewCount lines
            // are created at once and the earlier part by a coroutine.
            if (scrollPerLineIndex == (DataCount - 1).SafeDivideInt(_maxPerLine))
            {
                // 如果启动了延时隐藏视图则计算生成起点，否则筛选倒数
                dataIndex = IsHiddenViewDelay ? Math.Max(endDataIndex - _viewCount * _maxPerLine, startDataIndex) : (startDataIndex - 1);
                if (IsHiddenViewDelay)
                {
                    ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(startDataIndex, dataIndex));
                }
                ElementCreatAsync(dataIndex + 1, endDataIndex);
                
            }
            else
            {
                // On other lines, with the flag on, the first _viewCount lines are created at once
                // and the rest by a coroutine; with it off, the whole window is created at once.
                dataIndex = IsHiddenViewDelay ? Math.Min(startDataIndex + _viewCount * _maxPerLine, endDataIndex) : endDataIndex;
                if (IsHiddenViewDelay && endDataIndex > dataIndex)
                {
                    ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(dataIndex + 1, endDataIndex));
                }
                ElementCreatAsync(startDataIndex, dataIndex);
            }
        }


        /// <inheritdoc />
        /// <summary>
        /// 等待满足刷新遮罩外节点的条件
        /// </summary>
        /// <returns></returns>
        public override IEnumerator WaitForSetUpdateRectElementAsync()
        {
            // Waits frame by frame until a refresh has set the line index, then hands over to the
            // base wait.
            while (_currentScrollPerLineIndex < 0)
            {
                yield return null;
            }

            yield return base.WaitForSetUpdateRectElementAsync();
        }

        /// <inheritdoc />
        /// <summary>
        /// 删除活动范围外的元素
        /// </summary>
        protected override void ElementRemove(int startDataIndex, int endDataIndex)
        {
            // Walks from the end, so an element removed from ActiveElements at i does not shift
            // the ones not yet visited; both window bounds are kept.
            for (var i = ActiveElements.Count - 1; i >= 0; i--)
            {
                var element = ActiveElements[i];
                var dataIndex = element.DataIndex;
                if (dataIndex < startDataIndex || dataIndex > endDataIndex)
                {
                    DeleteElement(i);               
                }
            }
        }
        
        /// <summary>
        /// The end index is inclusive. Indices past DataCount and those already present are skipped
        /// without waiting, and each started creation is followed by a timeInterval wait.
        /// </summary>
        private IEnumerator DelayElementCreat(int startDataIndex, int endDataIndex, float timeInterval = 0)
        {
            for (var elementIndex = startDataIndex; elementIndex <= endDataIndex; elementIndex++)
            {
                if (elementIndex >= DataCount)
                {
                    continue;
                }

                if (IsExistDataByDataIndex(elementIndex))
                {
                    continue;
                }

                ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(elementIndex));
                yield return new WaitForSeconds(timeInterval);
            }
        }
        
        /// <summary>
        /// 顺序创建元素
        /// </summary>
        /// <param name="startDataIndex"></param>
        /// <param name="endDataIndex"></param>
        private void ElementCreatAsync(int startDataIndex, int endDataIndex)
        {
            // Same filtering with no waits; each creation is its own coroutine, so this returns
            // before any element exists.
            for (var i = startDataIndex; i <= endDataIndex; i++)
            {
                if (i >= DataCount)
                {
                    continue;
                }
                
                if (IsExistDataByDataIndex(i))
                {
                    continue;
                }
                ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(i));
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// 获取组件当前滚动位置的列数
        /// </summary>
        /// <returns></returns>
        protected override int GetCurrentScrollDataIndex()
        {
            var scrollPerLineIndex = 0;
            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    scrollPerLineIndex = Mathf.FloorToInt(MathUtils.SafeDivideFloat(Mathf.Abs(Content.anchoredPosition.x)-_cellSideWidthSpace, _cellWidth+_cellWidthSpace));
                    break;
                case Arrangement.Vertical:
                    scrollPerLineIndex = Mathf.FloorToInt(MathUtils.SafeDivideFloat(Mathf.Abs(Content.anchoredPosition.y)-_cellSideHeightSpace, _cellHeight+_cellHeightSpace));
                    break;
            }
            
            return Math.Max(0, scrollPerLineIndex);
        }

        /// <summary>
        /// 获取Content的大小
        /// </summary>
        /// <returns></returns>
        protected override Vector2 GetContentSize()
        {
            var size = Vector2.zero;
            // Lines are rounded up: 7 items at 3 per line make 3 lines. The vertical height is
            // then 2*20+3*200+2*10 = 660, and the other axis keeps its current sizeDelta.
            var count = Mathf.CeilToInt((float) DataCount / _maxPerLine);
            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    size = new Vector2(_cellSideWidthSpace * 2 + _cellWidth * count + _cellWidthSpace * (count - 1), Content.sizeDelta.y);
                    break;
                case Arrangement.Vertical:
                    size = new Vector2(Content.sizeDelta.x, _cellSideHeightSpace * 2 + _cellHeight * count + _cellHeightSpace * (count - 1));
                    break;
            }

            return size;
        }

        /// <summary>
        /// Treats each data index as one step and ignores _maxPerLine. With 20 items and _viewCount
        /// 5: total 15, step 1/15, centre 2. Index 2 gives 1/30, index 7 gives 1/30+5/15 ≈ 0.367,
        /// index 17 gives 1-1/30 and index 18 gives 1.
        /// </summary>
        public void Focus(int dataIndex)
        {
            var total = DataCount - _viewCount;
            // When every item fits in the view, nothing scrolls.
            if (total <= 0)
            {
                return;
            }

            var value = 1f / total;
            var center = _viewCount / 2;
            var normalizedPosition = 0f;
            if (dataIndex < center)
            {
                normalizedPosition = 0f;
            }
            else if(dataIndex > DataCount-center-1)
            {
                normalizedPosition = 1f;
            }else if (dataIndex == center)
            {
                normalizedPosition = value * 0.5f;
            }else if (dataIndex == DataCount - center-1)
            {
                normalizedPosition = 1f - value * 0.5f;
            }
            else
            {
                normalizedPosition = value * 0.5f + value * (dataIndex - center);                
            }

            normalizedPosition = Mathf.Clamp(normalizedPosition, 0f, 1f);

            // 提供value，让ScrollRect保持normalizedPosition
            SetScrollbarValue(normalizedPosition, 0);
        }


        /// <inheritdoc />
        /// <summary>
        /// 聚焦到中心
        /// </summary>
        /// <param name="lineIndex"></param>
        protected override void FucusCenter(int lineIndex)
        {
            if (lineIndex == 0)
            {
                return;
            }

            var anchoredPosition = GetLocalPositionByDataIndex(lineIndex * _maxPerLine);
            var value = 0f;
            float contentSide;
            float diffSide;
            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    contentSide = anchoredPosition.x + _cellWidth.SafeDivideFloat(2);
                    diffSide = Content.rect.width - ScrollRect.viewport.rect.width;
                    value = (contentSide - ScrollRect.viewport.rect.width.SafeDivideFloat(2))
                        .SafeDivideFloat(diffSide);
                    break;
                case Arrangement.Vertical:
                    // The cell's y is negative downward, so its absolute centre is used.
                    contentSide = anchoredPosition.y - _cellHeight.SafeDivideFloat(2);
                    diffSide = Content.rect.height - ScrollRect.viewport.rect.height;
                    value = (Math.Abs(contentSide) - (ScrollRect.viewport.rect.height).SafeDivideFloat(2))
                        .SafeDivideFloat(diffSide);
                    break;
            }
            
            SetScrollbarValue(value, 0);
        }

        public void ScrollLoop()
        {
            
        }
    }
}
