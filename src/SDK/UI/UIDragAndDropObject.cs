/*
 * Turns a UI element into both a drag source and a drop target for index-based drag and drop. Init
 * stores the element's index, the panel that hosts the drag copy, the optional hover sprites and
 * the callbacks. OnBeginDrag records the start point, runs the optional permission check,
 * publishes the element in a static field and clones the template under the panel. OnDrag moves
 * the clone, OnDrop on the element under the pointer reports the dragged and target indices, and
 * OnEndDrag destroys the clone and shows the template again. The static field is the only state
 * shared between instances, so one drag is tracked at a time.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// OnEndDrag and OnDrop call the base handler first and unconditionally, while OnBeginDrag and
    /// OnDrag reach it only after their press and drag checks.
    /// </summary>
    public class UIDragAndDropObject : EventTriggerListener
    {
        /// <summary>
        /// 当前正在拖动的物品
        /// </summary>
        private static UIDragAndDropObject _draggingObject;
        /// <summary>
        /// 拖拽的起始点
        /// </summary>
        public Vector2 StartPosition { get; private set; }
        
        
        /// <summary>
        /// 拖动事件下表
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// 拖拽相对起始点的偏移
        /// </summary>
        public Vector2 DragOffset { get; private set; }
        
        /// <summary>
        /// 底板
        /// </summary>
        private RectTransform _panelRectTransform;

        /// <summary>
        /// 临时背景图
        /// </summary>
        private Image _background;

        /// <summary>
        /// 拖动对象的模板节点
        /// </summary>
        private GameObject _dragGO;

        /// <summary>
        /// 拖动开始事件
        /// </summary>
        private Action<int, PointerEventData> _beginDragAction;

        /// <summary>
        /// 拖动事件
        /// </summary>
        private Action<int, PointerEventData> _dragAction;

        /// <summary>
        /// 拖动结束时间
        /// </summary>
        private Action<int, PointerEventData> _endDragAction;

        /// <summary>
        /// 拖动对象被丢下时都执行的逻辑，两个下标表示拖动对象和被丢下对象
        /// </summary>
        private Action<int, int> _dragAndDropAction;

        /// <summary>
        /// 是否能够拖拽检验
        /// </summary>
        private Func<int, bool> _isDragAndDropFunc;

        /// <summary>
        /// 拖拽时是否显示拖拽对象
        /// </summary>
        private bool isShowDragGo;
        
        /// <summary>
        /// 拖动UI
        /// </summary>
        private GameObject _draggingGO;

        /// <summary>
        /// 拖拽时缩放值
        /// </summary>
        private const float _dragScale = 1;

        /// <summary>
        /// 移入时的动态背景图变化
        /// </summary>
        private SpriteId _enterSpriteId = TypeUtils.GetEnumInvalid<SpriteId>();

        /// <summary>
        /// 移出时的动态背景图变化
        /// </summary>
        private SpriteId _exitSpriteId = TypeUtils.GetEnumInvalid<SpriteId>();
        
        
        
        /// <summary>
        /// Only stores values, so it must run before any drag event for the callbacks to be used.
        /// dragAndDropAction is invoked on the drop target's instance, so it is the target's
        /// callback that receives the pair. Sprite ids that are not defined enum values turn off
        /// the hover swap.
        /// </summary>
        public void Init(int index, RectTransform draggingPanelRectTransform, Image background, 
            SpriteId enterSpriteId, SpriteId exitSpriteId, GameObject dragGO, 
            Action<int, int> dragAndDropAction, Func<int, bool> isDragAndDropFunc = null, Action<int, PointerEventData> beginDragAction = null, 
            Action<int, PointerEventData> dragAction = null, Action<int, PointerEventData> endDragAction = null, bool isShowDrag = false)
        {
            Index = index;
            _panelRectTransform = draggingPanelRectTransform;
            _background = background;
            _enterSpriteId = enterSpriteId;
            _exitSpriteId = exitSpriteId;
            
            _dragGO = dragGO;
            _dragAndDropAction = dragAndDropAction;
            _isDragAndDropFunc = isDragAndDropFunc;

            _beginDragAction = beginDragAction;
            _dragAction = dragAction;
            _endDragAction = endDragAction;

            isShowDragGo = isShowDrag;
        }
        

        #region BaseEvent
        public override void OnBeginDrag(PointerEventData eventData)
        {
            // When InputDevice reports no held press, the event is ignored and StartPosition, the
            // static field and any clone stay as they were.
            if (!InputDevice.Instance.IsPress())
            {
                return;
            }
            StartPosition = eventData.position;
            base.OnBeginDrag(eventData);
            // The shared static field is set before the permission check and cleared again when
            // the drag is refused, so a drop target never sees a refused drag.
            _draggingObject = this;
            if (null != _isDragAndDropFunc && !_isDragAndDropFunc(Index))
            {
                _draggingObject = null;
                return;
            }
            // The begin callback runs only for permitted drags, before the clone exists.
            _beginDragAction?.Invoke(Index, eventData);
            
            // 克隆对象并且设置层级和缩放大小
            if (null != _dragGO)
            {
                // The clone is parented to the drag panel so SetDraggedPosition can place it in
                // that panel's plane; layer 5 is Unity's built-in UI layer.
                _draggingGO = _dragGO.Instantiate(_panelRectTransform);
                _draggingGO.transform.localScale = Vector3.one * _dragScale;
                _draggingGO.SetLayer(5, true);
                // With isShowDragGo false, which is the default, the template is hidden and only
                // the clone is seen moving.
                _dragGO.SetActiveSilent(isShowDragGo);
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (!InputDevice.Instance.IsPress())
            {
                return;
            }
            // Updated on every pressed drag event, even when no drag is active; a start of
            // (100,200) and a pointer at (130,180) give (30,-20).
            DragOffset = eventData.position - StartPosition;
            
            if (null == _draggingObject)
            {
                return;
            }

            // The permission is checked again on every move, so if it turns false mid-drag the
            // clone stops following the pointer but is not removed.
            if (null != _isDragAndDropFunc && !_isDragAndDropFunc(Index))
            {
                return;
            }
            _dragAction?.Invoke(Index, eventData);
            base.OnDrag(eventData);
            SetDraggedPosition(eventData);
        }

        /// <summary>
        /// 当拖拽终止时的情况,
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            // Cleanup goes through the static field rather than this, so it acts on the element
            // recorded at drag start.
            if (null == _draggingObject)
            {
                return;
            }
            _endDragAction?.Invoke(_draggingObject.Index, eventData);
            
            #region 拖拽完重置
            /**
             * 需要设置节点为null，而不仅仅只是销毁，要不然在删除所有该物品后，会出现幽灵克隆对象
             */
            if (null != _draggingObject._draggingGO)
            {
                _draggingObject._draggingGO.transform.SetParentSilent(null);
                GameObjectHelper.Destroy(_draggingObject._draggingGO.gameObject);
            }

            _draggingObject._draggingGO = null;

            // The static field is reset only inside this branch, which tests this instance's
            // template.
            if (null != _dragGO)
            {
                _draggingObject._dragGO.SetActiveSilent(true);
                _draggingObject = null;
            }
            #endregion
            
            // At drag end the background is set back to the exit sprite, without the IsEnumDefined
            // check that OnPointerExit makes.
            if (null != _background)
            {
                RSpriteLoader.SetSprite(_background, _exitSpriteId, false, null);
            }
        }

        /// <summary>
        /// 当接受到拖拽的Icon松手时
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnDrop(PointerEventData eventData)
        {
            base.OnDrop(eventData);
            // Nothing is reported unless a permitted drag is in progress; if the source itself
            // receives the drop, its own index is passed twice.
            if (null == _draggingObject)
            {
                return;
            }
            
            // Unity's EventSystem sends OnDrop before OnEndDrag on release, so the static field
            // still holds the dragged element here.
            _dragAndDropAction?.Invoke(_draggingObject.Index, Index);
        }

        public override void OnPointerEnter(PointerEventData data)
        {
            // The swap is skipped when there is no background or the id is still the invalid
            // default from TypeUtils.GetEnumInvalid.
            if (null == _background || !TypeUtils.IsEnumDefined(_enterSpriteId))
            {
                return;
            }
            RSpriteLoader.SetSprite(_background, _enterSpriteId, false, null);
        }

        public override void OnPointerExit(PointerEventData data)
        {
            if (null == _background || !TypeUtils.IsEnumDefined(_exitSpriteId))
            {
                return;
            }
            RSpriteLoader.SetSprite(_background, _exitSpriteId, false, null);
        }
        #endregion
        
        /// <summary>
        /// 设置拖动目标的点位
        /// </summary>
        /// <param name="eventData"></param>
        private void SetDraggedPosition(PointerEventData eventData)
        {
            if (null == _draggingObject || null == _draggingGO || null == _panelRectTransform)
            {
                return;
            }
            // The pointer is projected onto the panel's plane through the press camera; if the
            // projection fails, the clone keeps its last position.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_panelRectTransform, eventData.position,
                eventData.pressEventCamera, out var wordPosition))
            {
                _draggingGO.transform.position = wordPosition;
                // Copying the panel's rotation keeps the clone lying flat in a rotated panel.
                _draggingGO.transform.rotation = _panelRectTransform.rotation;
            }
        }  
    }
}
