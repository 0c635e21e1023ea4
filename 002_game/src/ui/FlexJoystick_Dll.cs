/*
 * A floating virtual joystick that drives the followed entity's movement. Pointer down moves the
 * controller to the press point, clamped to maxLocateRange from its home center, and adds this
 * object to the followed entity's io heap. Each drag places the stick, the arrow and optionally
 * the background, and stores a direction in _dir. While pressing, Tick turns _dir into a held Move
 * operation through the io's camera operator. Release restores positions and alphas, removes this
 * object from the heap and sets _releasing, so the next Tick writes an empty Move operation;
 * OnDisable sends that stop at once.
 */
using pure.ticker;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.ui;
using pure.utils.memory;

namespace game.ui
{
    public abstract class FlexJoystick_Dll : UIBehaviour,
        IPointerDownHandler,
        IPointerUpHandler,
        IDragHandler
        ,IUIElement
        ,IJoystick
        ,ITicker
    {

        /// <summary>
        /// When true, the background trails the stick once the stick is more than half the
        /// controller width from the background center.
        /// </summary>
        public bool backgroundFlexible;
        [SerializeField]private GameObject _controller = null;
        [SerializeField]
        private GameObject _background = null;
        [SerializeField]
        private GameObject _arrow = null;
        [SerializeField]
        private GameObject _stick = null;
        /// <summary>
        /// Radius around the controller's home center within which a press may relocate the
        /// controller.
        /// </summary>
        public float maxLocateRange = 300;
        /// <summary>
        /// Largest offset the stick may take from the controller center.
        /// </summary>
        public float maxDragRange = 280;
        [Range(0, 1)]
        public float arrowAlpha = 0.1f;
        [Range(0, 1)]
        public float arrowDragAlpha = 1f;
        [Range(0, 1)]
        public float backgroundAlpha = 0.1f;
        [Range(0, 1)]
        public float backgroundDragAlpha = 1f;
        [Range(0, 1)]
        public float stickAlpha = 1f;
        [Range(0, 1)]
        public float stickDragAlpha = 1f;
        /// <summary>
        /// Added to the drag angle when the arrow is rotated.
        /// </summary>
        [Range(-180,180)]
        public float arrowAngle = 0f;
        private RectTransform _ctrlRt;
        private RectTransform _arrowTransform;
        private RectTransform _stickTransform;
        private RectTransform _backgroundTransform;
        private Vector2 _originalPosition;
        private Vector2 _pressPosition;
        private Vector2 _controlSize;
        private RectTransform _rectTransform;
        private bool _pressing;
        private bool _releasing;
        private Vector3 _dir;
        private Vector2 _center;

        protected override void Awake()
        {
            base.Awake();
            _ctrlRt = _controller.GetComponent<RectTransform>();
            _originalPosition = _ctrlRt.anchoredPosition;
            // Half the controller size; anchoredPosition plus this value is treated as the
            // controller's center throughout.
            _controlSize = _ctrlRt.sizeDelta * 0.5f;
            _rectTransform = GetComponent<RectTransform>();
            _arrowTransform = _arrow ? _arrow.GetComponent<RectTransform>() : null;
            _stickTransform = _stick ? _stick.GetComponent<RectTransform>() : null;
            _backgroundTransform = _background ? _background.GetComponent<RectTransform>() : null;
            set_alpha(_background, backgroundAlpha);
            set_alpha(_arrow, arrowAlpha);
            set_alpha(_stick, stickAlpha);
        }

        /// <summary>
        /// Clearing _cameraInited makes ensure_camera look up the canvas camera again on the next
        /// pointer event after re-enabling.
        /// </summary>
        protected override void OnEnable()
        {
            _cameraInited = false;
            base.OnEnable();
        }

        private ai.entity.IAuxIO _io;
        /// <summary>
        /// Gives the io of the scene's follow target, or null when there is no target or it is not
        /// an IModelEntity.
        /// </summary>
        private static ai.entity.IAuxIO get_io()
        {
            var f =manager.SceneCenter.followTarget as game.ai.entity.IModelEntity;
            return f?.io;
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData evt)
        {
            // Right-button presses are ignored: nothing is registered, moved or faded.
            if (evt.button == PointerEventData.InputButton.Right)return;
            ensure_camera();
            if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform,evt.position,_canvasCamera,out _pressPosition))
            {
                return ;
            }
            _io = get_io();
            if (_io != null)
            {
                _io.heap.Add(this);
            }
            // Example: home (100,100) and half size (50,50) put the center at (150,150). A press
            // at (550,150) is 400 away, beyond maxLocateRange 300, so it is pulled to (450,150)
            // and the controller is anchored at (400,100).
            var direction = _pressPosition - (_originalPosition + _controlSize);
            var magnitude = direction.magnitude;
            if (magnitude > maxLocateRange)
            {
                _pressPosition = _originalPosition + _controlSize + direction.normalized * maxLocateRange;
            }
            if (_ctrlRt)
                _ctrlRt.anchoredPosition = _pressPosition - _controlSize;
            // Resets the background center to the controller center; the arrow and direction are
            // measured from _center.
            _center = Vector2.zero;
            if(_arrowTransform)_arrowTransform.anchoredPosition = _center;
            set_alpha(_background, backgroundDragAlpha);
            set_alpha(_arrow, arrowDragAlpha);
            set_alpha(_stick, stickDragAlpha);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData evt)
        {
            release();
        }

        /// <summary>
        /// Also run from OnDisable without a prior press; the heap removal is skipped when _io is
        /// null.
        /// </summary>
        private void release()
        {
            set_alpha(_background, backgroundAlpha);
            set_alpha(_arrow, arrowAlpha);
            set_alpha(_stick, stickAlpha);
            if (_ctrlRt)
                _ctrlRt.anchoredPosition = _originalPosition;
            if (_stickTransform)
                _stickTransform.anchoredPosition = Vector2.zero;
            if (_backgroundTransform)
                _backgroundTransform.anchoredPosition = Vector2.zero;
            _pressing = false;
            _releasing = true;
            if (_io != null)
            {
                _io.heap.Remove(this);
            }
            _io = null;
        }
        /// <summary>
        /// An alpha at or below zero deactivates the object. Otherwise the object is activated and
        /// the alpha is written into its CanvasGroup and into its IImage color, where each is
        /// present.
        /// </summary>
        private static void set_alpha(GameObject go, float alpha)
        {
            if (!go) return;
            if (alpha <= 0)
                GameObjectUtils.SetActive(go, false);
            else
            {
                GameObjectUtils.SetActive(go, true);
                var canvasGroup = go.GetComponent<CanvasGroup>();
                if (canvasGroup) canvasGroup.alpha = alpha;
                var image = go.GetComponent<IImage>();
                if (image != null)
                {
                    var c = image.color;
                    c.a = alpha;
                    image.color = c;
                }
            }
        }

        /// <summary>
        /// Passed by ref so the arrow, background and direction all use the clamped value. Example:
        /// (300,400) has magnitude 500, above maxDragRange 280, so it becomes (168,224).
        /// </summary>
        private void update_stick(ref Vector2 stickPos)
        {
            if (!_stickTransform) return;
            if (stickPos.magnitude > maxDragRange)
            {
                stickPos = stickPos.normalized * maxDragRange;
            }
            _stickTransform.anchoredPosition = stickPos;
        }

        /// <summary>
        /// Pulls the background center along so the stick stays within radius r of it. Example: r
        /// 50, center (0,0), stick (80,0) gives a new center of (30,0). Later directions are then
        /// measured from that moved center.
        /// </summary>
        private void update_background(Vector2 stickPos)
        {
            if (!backgroundFlexible) return;
            if (!_backgroundTransform) return;
            var diff = stickPos - _center;
            var r = _controlSize[0];
            if (diff.sqrMagnitude > pure.utils.mathTools.FloatMathExtensions.Sqr(r))
            {
                diff = diff.normalized * r;
                _center = stickPos - diff;
                _backgroundTransform.anchoredPosition = _center;
            }
        }

        /// <summary>
        /// The arrow's angle comes from the stick position relative to the controller center, and
        /// the arrow is placed at the current background center.
        /// </summary>
        private void update_arrow(Vector2 position)
        {
            if (!_arrowTransform)
            {
                return;
            }
            var degree = Mathf.Atan2(position.y, position.x) * Mathf.Rad2Deg;
            _arrowTransform.localEulerAngles = Vector3.forward * (degree + arrowAngle);
            _arrowTransform.anchoredPosition = _center;
        }

        private void update_direction(Vector2 position)
        {
            // Screen x/y become x/z with y 0. The vector is not normalized, so its length carries
            // the drag distance.
            var direction = position - _center;
            _dir = new Vector3(direction.x, 0, direction.y);
        }

        void IDragHandler.OnDrag(PointerEventData evt)
        {
            if(!_controller)
            {
                pure.utils.debug.GlobalLogger.Error("controller lost");
                return;
            }
            ensure_camera();
            _pressing = true;
            Vector2 pos;
            // Maps the pointer into the controller's rect, then subtracting _controlSize makes it
            // relative to the controller center; the mapping's return value is ignored.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_ctrlRt, evt.position, _canvasCamera, out pos);
            pos -= _controlSize;
            update_stick(ref pos);
            update_arrow(pos);
            update_background(pos);
            update_direction(pos);
        }

        /// <summary>
        /// While pressing, a Move operation with Hold is written every tick. Its world target comes
        /// from CalcPosition with the entity, the camera position and _dir.
        /// </summary>
        void ITicker.Tick(double now)
        {
            if (_pressing && _io != null)
            {
                var entity = _io.entity;
                var operation = new game.ai.entity.OperationVO()
                        {                            
                                world = _io.cameraOperator.CalcPosition(entity,_io.cameraPosition,_dir),                           
                                        io = pure.utils.input.IOAction.Hold,
                                        opcode = game.ai.entity.OperationCode.Move,
                            };
                entity.operation.Set(game.ai.entity.OperationCode.Move, (game.ai.entity.OperationVO)operation);
            }
            // The stop goes out on the first tick after release. It reads the follow target
            // directly because release has already cleared _io.
            if (_releasing)
            {
                notify_stop();
            }
        }

        private void notify_stop()
        {
            var ei = manager.SceneCenter.followTarget as game.ai.entity.IModelEntity;
            // An all-default OperationVO is written into the Move slot.
            ai.entity.OperationVO vo = default(ai.entity.OperationVO);            
            ei?.operation.Set(game.ai.entity.OperationCode.Move, vo);            
            _releasing = false;
        }

        private Camera _canvasCamera;
        private bool _cameraInited;

        private void ensure_camera()
        {
            if (!_cameraInited)
            {
                _cameraInited = true;
                var canvas = GetComponentInParent<Canvas>();
                _canvasCamera = canvas.worldCamera;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // notify_stop runs directly here and clears _releasing, so a later Tick does not send
            // the stop again.
            release();
            notify_stop();
        }
    }
}
