/*
 * Turns drag gestures over this UI element into camera orbit rotation. Each drag converts the
 * pointer into local coordinates of this rect. The change since the previous drag point, scaled
 * per axis by sensitive, is sent as yaw and pitch deltas to the scene's camera control. _press
 * records whether a reference point exists. It is cleared on pointer up, on disable, or when the
 * pointer can't be mapped into the rect, so the next drag starts from its own position with no
 * jump.
 */
using UnityEngine;
using pure.ui;
using UnityEngine.EventSystems;

namespace game.ui
{
    /// <summary>
    /// 通过拖拽调整摄像机朝向的功能
    /// </summary>
    public abstract class CameraRotateJoystick_Dll : UIBehaviour,
        IPointerDownHandler
        , IPointerUpHandler
        , IDragHandler
        ,IUIElement
    {
        /// <summary>
        /// Per-axis multipliers: x scales horizontal movement into yaw and y scales vertical
        /// movement into pitch.
        /// </summary>
        public Vector2 sensitive = new Vector2(1, 1);

        private game.cam.ICameraControl _cam;
        private bool _press;
        private RectTransform _rectTransform;
        private Camera _canvasCamera;
        private bool _cameraInited;
        private Vector2 _currentPosition;

        /// <summary>
        /// Reads the parent canvas's world camera once, on the first drag, and reuses it
        /// afterwards.
        /// </summary>
        private void ensure_camera()
        {
            if (!_cameraInited)
            {
                _cameraInited = true;
                var canvas = GetComponentInParent<Canvas>();
                _canvasCamera = canvas.worldCamera;
            }
        }

        protected override void OnEnable()
        {
            _press = false;
            _rectTransform = GetComponent<RectTransform>();
        }

        protected override void OnDisable()
        {
            _press = false;
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData evt)
        {
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            _press = false;
        }

        private Vector2 _prevpos;
        void IDragHandler.OnDrag(PointerEventData evt)
        {
            ensure_camera();
            if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform,evt.position,_canvasCamera,out _currentPosition))
            {
                _press = false;
            }
            else
            {
                // The first valid point of a drag only seeds _prevpos, so it gives a zero delta
                // and no rotation. For example, prev (10,0), current (14,-2) and sensitive (1,1)
                // give deltaYaw 4 and deltaPitch -2.
                if(!_press)
                {
                    _press = true;
                    _prevpos = _currentPosition;
                }
                _cam = game.manager.SceneCenter.camCtrl;
                // Without a camera control, _prevpos is not advanced, so the movement made
                // meanwhile arrives as one delta once a control appears.
                if(_cam == null)return;
                var prev = _prevpos;
                Vector2 delta = _currentPosition - prev;
                if (delta == Vector2.zero) { return; }
                _prevpos = _currentPosition;
                var rotate = new cam.CameraOrbit { deltaYaw = delta.x*sensitive.x, deltaPitch = delta.y*sensitive.y };
                _cam.Rotate(rotate);
            }
        }
    }
}
