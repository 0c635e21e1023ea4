/*
 * Tracks the registered drop targets and decides from a UI raycast which one a dragged element is
 * over. Draggables call ProcessDrag on each drag event to get enter and out notifications and a
 * valid or invalid tint. On release they call HandleDragEnd, which marks the drag Success or Fail
 * and sends Dropped to the target. Drop targets join and leave through AddDrop and RemoveDrop, and
 * the manager makes itself CanvasManager.dragManager whenever it is enabled.
 */
using System.Collections.Generic;
using pure.utils.events.simple;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;
using game.mediator;

namespace game.mono {
    public abstract class PDragManager_Dll : UIBehaviour {
        [SerializeField] RectTransform _layer = null;
        [SerializeField] EventSystem _eventSystem = null;

        /// <summary>
        /// 需要拖动的目标
        /// </summary>
        public RectTransform layer => _layer;
        public SimpleEvent<DragStatus> eventHandler => _events;
        readonly SimpleEvent<DragStatus> _events = new SimpleEvent<DragStatus>();
        /// <summary>
        /// Registered droppers; a hit GameObject counts as a target only if one of these owns it.
        /// </summary>
        HashSet<IUIDropable> _droplist = new HashSet<IUIDropable>();
        protected override void OnEnable() {
            base.OnEnable();
            // The last manager enabled wins; draggables keep the one they find at their first
            // drag.
            CanvasManager.dragManager = this;
        }

        public void AddDrop( IUIDropable drop ) {
            if( !_droplist.Contains( drop ) ) {
                _droplist.Add( drop );
            }
        }

        public void RemoveDrop( IUIDropable drop ) {
            _droplist.Remove( drop );
        }

        public void ProcessDrag( PointerEventData pointer, Draggable_Dll drag, DragData data )
        {
            var target = find_target_under_touch( pointer, drag, data );
            bool canDrop = target != null;
            if( drag.graphic ) {
                drag.graphic.color = canDrop ? drag.valideColor : drag.invalidColor;
            }
            // Example: moving from A to B sends DropOut to A, then DropEnter to B; leaving A for
            // empty space sends only DropOut; staying over A sends nothing.
            bool isChanged = data.currentDropper != target;
            var lastDroper = data.currentDropper;
            if ( isChanged ) {
                if ( lastDroper != null ) {
                    lastDroper.ProcessDrag( data, DropStatus.DropOut );
                }
                if ( target != null ) {
                    target.ProcessDrag( data, DropStatus.DropEnter );
                }
            }
            data.currentDropper = target;
        }

        public void HandleDragEnd( PointerEventData pointer, Draggable_Dll drag, DragData data )
        {
            // The target is found again at the release point rather than taken from
            // currentDropper.
            var target = find_target_under_touch( pointer, drag, data );
            if( target != null ){
                data.status = DragStatus.Success;
                target.ProcessDrag( data, DropStatus.Dropped );
            }
            else {
                data.status = DragStatus.Fail;
            }
        }

        // 遮挡拖动，拖动时不响应
        IUIDropable find_target_under_touch( PointerEventData pointer, Draggable_Dll drag, DragData data )
        {
            using (var list = new RecycleListVO<RaycastResult>()) {
                var objects = list.list;
                // EventSystem.RaycastAll returns hits sorted front to back, so the loop below
                // finds the top-most object.
                _eventSystem.RaycastAll( pointer, objects );
                var dragItem = drag.gameObject;
                GameObject resultGO = null;

                // The dragged element sits on the drag layer above everything and would otherwise
                // be the first hit, so it is skipped, as are inactive objects.
                for( int i = 0, max = objects.Count; i < max; ++i ) {
                    // 丢弃上一个拖拽路径上的目标
                    GameObject go = objects[ i ].gameObject;
                    // ui物体存在未激活，原因： 被激活的状态同时需要存在画布和renderer
                    if( go && go.activeSelf && go != dragItem ) {
                        resultGO = go;
                        break;
                    }
                }

                // Only the single top-most hit is matched: if it is a panel covering a dropper,
                // the result is null and nothing beneath it is reached.
                if( resultGO ) {
                    foreach( var drop in _droplist ) {
                        if( drop.gameObject == resultGO ) {
                            // A registered dropper whose predicate rejects this DragData also
                            // yields null, which callers treat as no target.
                            return drop.CanDropTo( data ) ? drop : null;
                        }
                    }
                }
                return null;
            }
        }
    }
}
