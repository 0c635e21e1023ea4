/*
 * Turns a drag on a skill button into an aimed skill. Pointer down shows the stick and registers
 * this object with the player's IAuxIO heap, drag moves the stick within a radius of pixelPerUnit,
 * and pointer up hides it. The handlers only set flags, and each Tick turns them into operations
 * on the entity: Fire once after the press, Locate every tick while held and LocateEnd once after
 * release. Each operation carries a world point derived from the stick offset and the camera's
 * yaw.
 */
using game.ai;
using pure.ticker;
using pure.ui;
using pure.utils.input;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;
using game.ai.entity;
using game.manager;
using game.mono;
using game.physic;
using UnityEngine.EventSystems;

namespace game.ui.skill {
    public abstract class SkillTriggerJoystick_Dll : SkillTriggerBase, IValueField<float>, IJoystick, ITicker {
        [SerializeField]
        GameObject _stick = null;

        public float pixelPerUnit = 100f;
        public float threshold = 5f;
        RectTransform _stickTransform;
        RectTransform _rectTransform;
        /// <summary>
        /// World units per stick pixel; SetValue sets it, and until then it is 0.01, so 100 px
        /// means 1 unit.
        /// </summary>
        float _perUnit = 0.01f;
        float _maxDistance;

        Vector2 _location = Vector2.zero;
        bool _press;
        bool _end;
        /// <summary>
        /// Edge flags set by the pointer handlers and cleared by Tick, so each press yields one
        /// Fire and each release one LocateEnd.
        /// </summary>
        bool _begin;
        IAuxIO _io;
        Camera _canvasCamera;
        bool _cameraInited;

        protected override void Awake() {
            base.Awake();
            _rectTransform = GetComponent<RectTransform>();
            _stickTransform = _stick ? _stick.GetComponent<RectTransform>() : null;
        }

        protected override void OnEnable() {
            base.OnEnable();
            // Forces the canvas camera to be read again on the next press.
            _cameraInited = false;
            set_active( _stick, false );
            _press = false;
        }

        protected internal override void OnPointerDown( PointerEventData eventData ) {
            if( !available ) return;
            ensure_camera();
            Vector2 localMousePos;
            // A press outside the trigger's rectangle is ignored.
            if( !RectTransformUtility.ScreenPointToLocalPointInRectangle( _rectTransform
                , eventData.position
                , _canvasCamera
                , out localMousePos ) ) {
                return;
            }
            _io = get_io();
            if( _io != null ) {
                _io.heap.Add( this );
                // uilocating stays true until LocateEnd is sent or the trigger is disabled.
                _io.entity.attackCollection.uilocating = true;
            }
            set_active( _stick, true );
            _press = true;

            _begin = true;
            _end = false;
            _location = Vector2.zero;
        }

        protected internal override void OnPointerUp( PointerEventData eventData ) {
            set_active( _stick, false );
            if( _stickTransform ) _stickTransform.anchoredPosition = Vector2.zero;
            _press = false;
            // Only flags are set here; LocateEnd and unregistering happen in the next Tick.
            _end = true;
        }

        bool transfer_corrds( IMovable en, Vector2 position, out Vector3 world ) {
            var mousePos = position;

            Camera cam = game.manager.SceneCenter.mainCamera;
            if (cam == null) cam = Camera.main;
            var tran = cam.transform;
            // Negated camera yaw in radians; rotating the stick offset by it makes stick-up point
            // where the camera faces on the ground plane.
            float rotationY = -tran.rotation.eulerAngles.y * Mathf.Deg2Rad;

            float distance = mousePos.magnitude * _perUnit;
            var normal = mousePos.normalized;
            // Example: camera yaw 90° and stick (1,0) give direction (0,0,-1), the camera's right.
            // A zero offset gives a zero direction, so world is the entity position.
            Vector3 newDir = new Vector3( normal.x * Mathf.Cos( rotationY ) - normal.y * Mathf.Sin( rotationY )
                , 0
                , normal.x * Mathf.Sin( rotationY ) + normal.y * Mathf.Cos( rotationY ) );

            world = en.position + newDir.normalized * distance;
            return true;
        }

        static void set_active( GameObject go, bool val ) {
            if( !go ) return;
            GameObjectUtils.SetActive( go, val );
        }

        protected internal override void OnDrag( PointerEventData eventData ) {
            ensure_camera();
            Vector2 localMousePos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle( _rectTransform
                , eventData.position
                , _canvasCamera
                , out localMousePos );
            // Keeps the stick within pixelPerUnit pixels; at 100 px and _perUnit 0.08 the farthest
            // aim is 8 units.
            localMousePos = Vector2.ClampMagnitude( localMousePos, pixelPerUnit );
            if( _stickTransform ) {
                _stickTransform.anchoredPosition = localMousePos;
            }
            _location = localMousePos;
        }

        void ensure_camera() {
            if( !_cameraInited ) {
                _cameraInited = true;
                var canvas = GetComponentInParent<Canvas>();
                // worldCamera is null for an overlay canvas, which is what the
                // RectTransformUtility calls expect in that case.
                _canvasCamera = canvas.worldCamera;
            }
        }

        void IValueField<float>.SetValue( float val ) {
            _maxDistance = val;
            // Example: a range of 8 with pixelPerUnit 100 gives 0.08 units per pixel.
            _perUnit = val / pixelPerUnit;
        }

        float IValueField<float>.GetValue() {
            return _maxDistance;
        }

        protected override void OnDisable() {
            if( _io != null ) {
                _io.heap.Remove( this );
                _io.entity.attackCollection.uilocating = false;
            }
        }

        void ITicker.Tick( double now ) {
            // Order matters: a press and release between two ticks still sends Fire before
            // LocateEnd.
            try_begin();
            try_locate();
            try_end();
        }

        void try_begin() {
            if( !_begin ) return;
            _begin = false;
            fire_mode( OperationCode.Fire );
        }

        void try_locate() {
            if( !_press ) return;
            fire_mode( OperationCode.Locate );
        }

        void try_end() {
            if( !_end ) return;
            _end = false;
            fire_mode( OperationCode.LocateEnd );
            if( _io != null ) {
                _io.heap.Remove( this );
                _io.entity.attackCollection.uilocating = false;
            }
        }

        void fire_mode( OperationCode code ) {
            if( _io == null ) return;
            var en = _io.entity;
            var hostFocus = en.targets.Get( TargetType.HostFocus );
            Vector3 world;
            // A tap, meaning a release under threshold pixels from the centre (5 by default), aims
            // at the focused target when there is one instead of using the stick direction.
            if( code == OperationCode.LocateEnd && _location.magnitude < threshold && hostFocus != null ) {
                world = hostFocus.position;
            } else {
                if( !transfer_corrds( en, _location, out world ) )
                    return;
            }
            // io is Hold for every code; slot is the linked control's slot, or 0.
            var operation = new OperationVO {
                opcode = code, io = IOAction.Hold, world = world, slot = slot
            };
            en.operation.Set( code, operation );
        }
    }
}
