/*
 * Lets a UI element be dragged across a shared drag layer and reports the drag to listeners and
 * drop targets. On begin drag the element is lifted out of its parent onto the manager's layer,
 * scaled up, and a DragData with Start status goes to listeners. Each drag event moves the element
 * under the pointer and lets PDragManager_Dll track the dropper beneath it. On end the element is
 * put back where it was, the manager sets Success or Fail, and listeners get the same DragData
 * again.
 */
using System;
using pure.ui;
using pure.utils.events;
using pure.utils.events.simple;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using game.mediator;
using game.ui;
using pure.lua;

namespace game.mono {
    /// <summary>
    /// 拖拽时传进去的参数
    /// </summary>
    [LuaNameSpace]
    public class DragData {
        // 拖拽对象组(出现组件相连时使用)，索引为0默认为draggee
        public IUIDragable[] draggees;
        // 拖拽组件
        public IUIDragable draggee;
        // 拖拽状态
        public DragStatus status;
        // 拖拽数据(暂时无使用，可能后面流程需要使用，防止接口改变)
        public object data;
        // 拖拽物品
        public ISelectableItem item;
        // 当前拖拽到的投放组件
        public IUIDropable currentDropper;
    }
    /// <summary>
    /// 拖拽的UI元素
    /// </summary>
    public abstract class Draggable_Dll : UIBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler,
                                          IUIElement, IUIDragable, IEventDispatcher<string, DragData>, IEventInvoker, ILuaEvent {
        /// <summary>
        /// 拖拽缩放比
        /// </summary>
        public float dragScale = 1.5f;
        // 无效颜色
        public Color invalidColor = Color.red;
        // 有效颜色
        public Color valideColor = Color.white;
        // 显示图片【可选】
        public Graphic graphic;

        /// <summary>
        /// Parent and anchored position from before the drag; OnEndDrag restores both, so the
        /// element returns to its slot whatever the drop result.
        /// </summary>
        RectTransform _prevTransform;
        RectTransform _transfrom;
        Vector3 _prevPos;
        // 拖拽 BeginDrag时，拖拽时所在的画布
        RectTransform _dragCanvas;
        // 拖拽偏移
        Vector2 _offset;

        /// <summary>
        /// Looked up lazily from CanvasManager.dragManager on the first begin drag, because the
        /// manager registers itself there in its OnEnable.
        /// </summary>
        PDragManager_Dll _manager;
        readonly SimpleEvent<string, DragData> _event = new SimpleEvent<string, DragData>();
        /// <summary>
        /// One DragData per drag, created in OnBeginDrag; the manager writes currentDropper and the
        /// final status into it.
        /// </summary>
        DragData _dragData;
        Color _sourceColor;

        protected override void Start() {
            base.Start();
            _transfrom = GetComponent<RectTransform>();
            // Original tint, restored on drag end after the manager has recoloured the graphic as
            // valid or invalid.
            _sourceColor = graphic ? graphic.color : Color.white;
        }
        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData) {
            if( !_manager ) {
                _manager = CanvasManager.dragManager;
                _dragCanvas = _manager ? _manager.layer : null;
            }
            // Without a manager or its layer the drag is ignored; OnDrag makes the same check and
            // does nothing.
            if( !_manager || !_dragCanvas )
                return;
            _prevTransform = _transfrom.parent as RectTransform;
            _prevPos = _transfrom.anchoredPosition;
            // _offset is the pointer's position inside the element, so the element keeps its grab
            // point instead of snapping its pivot to the pointer; grabbing 10 px right of the
            // pivot gives (10,0).
            if( !RectTransformUtility
                    .ScreenPointToLocalPointInRectangle( _transfrom, eventData.position, eventData.pressEventCamera,
                        out _offset ) ) {
                _offset = Vector2.zero;
            }
            // worldPositionStays is false, so the element keeps its local values under the layer
            // until the first OnDrag repositions it.
            _transfrom.SetParent( _dragCanvas, false );
            _dragData = new DragData { status = DragStatus.Start };
            // Listeners see Start first; the status switches to Dragging only after they return.
            invoke( _dragData );
            _dragData.status = DragStatus.Dragging;
            _transfrom.localScale = Vector3.one * dragScale;
        }

        void IDragHandler.OnDrag(PointerEventData eventData) {
            if( !_manager || !_dragCanvas || !_transfrom )
                return;
            Vector2 localPointer;

            if( RectTransformUtility.ScreenPointToLocalPointInRectangle( _dragCanvas, eventData.position,
                    eventData.pressEventCamera, out localPointer ) ) {
                Vector2 curt = localPointer;
                // Example: pointer at (200,100) in layer space with offset (10,0) puts the pivot
                // at (190,100).
                _transfrom.anchoredPosition = curt - _offset;

                // Called only when the pointer maps into the layer; the manager then tints the
                // graphic and sends DropOut or DropEnter to droppers.
                _manager.ProcessDrag( eventData, this, _dragData );
            }
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData) {
            if( !_manager ) return;
            _transfrom.SetParent( _prevTransform, false );
            _transfrom.anchoredPosition = _prevPos;
            if(graphic)
                graphic.color = _sourceColor;
            // The manager must run before listeners are invoked, because it sets status to Success
            // or Fail and notifies the target that was dropped on.
            _manager.HandleDragEnd( eventData, this, _dragData );
            invoke( _dragData );
            _transfrom.localScale = Vector3.one;
        }

        void invoke( DragData val )
        {
            // The GameObject name is the event key, so listeners can tell several draggables
            // apart.
            _event.Invoke(name, val);
        }
        #region interface IEventDispatcher<KeyName, Params>
        public void AddListener( Action<string, DragData> action ) {
            _event.AddListener(action);
        }

        public void RemoveListener( Action<string, DragData> action ) {
            _event.RemoveListener(action);
        }

        public void RemoveAllListeners() {
            _event.RemoveAllListeners();
        }

        public void AddListener(XLua.LuaFunction call) {
            _event.AddListener(call.Cast<Action<string, DragData>>());
        }

        public void RemoveListener(XLua.LuaFunction call) {
            _event.RemoveListener(call.Cast<Action<string, DragData>>());
        }
        #endregion

        string IUIElement.name => name;
        Transform IUIElement.transform => transform;
        protected override void OnDestroy() {
            // Listeners, including those added from Lua, are cleared so the event holds no
            // callbacks after destruction.
            RemoveAllListeners();
            base.OnDestroy();
        }
    }
}
