/*
 * UI component that shows a 3D prefab through a PortraitSpace3D, lets the user turn it by dragging
 * and reports clicks. Property setters mark Prefab or Data invalid only on a real change, and Draw
 * redraws the invalid parts. The space is disposed whenever the component is disabled or
 * destroyed.
 */
using pure.ui;
using pure.utils.events.simple;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using debug = UnityEngine.Debug;

namespace game.ui
{
    public abstract partial class UIPortrait_Dll : UICore,
        IPointerDownHandler,
        IDragHandler,
        IPointerClickHandler
    {
        readonly SimpleEvent _clickEvent = new SimpleEvent();

        [SerializeField] private GameObject _prefab3D;
        public UISpaceManager_Dll spaceManager;
        public CameraClearFlags clearFlag = CameraClearFlags.Depth;

        public GameObject prefab3D
        {
            get => _prefab3D;
            set
            {
                if (_prefab3D != value)
                {
                    _prefab3D = value;
                    Invalidate(InvalidateType.Prefab);
                }
            }
        }

        public SimpleEvent clickEvent => _clickEvent;

        [Range(0.1f, 2f)] public float dragSpeed = 1f;

        [SerializeField] private bool _dragable;
        [SerializeField] private bool _clickable;

        public bool dragable
        {
            get => _dragable;
            set
            {
                if (_dragable == value) return;
                _dragable = value;
                Invalidate(InvalidateType.Data);
            }
        }

        public bool clickable
        {
            get => _clickable;
            set
            {
                if (_clickable == value) return;
                _clickable = value;
                Invalidate(InvalidateType.Data);
            }
        }

        public LifeMode lifeMode = LifeMode.SceneLife;

        public Source portraitSource = Source.Portrait;

        public Mode renderMode = Mode.Scale;

        private Vector2 _startDrag;
        private float _orientation;

        private PortraitSpace3D _space;

        /// <summary>
        /// Style is checked first because its branch passes Prefab and Data to Invalidate with
        /// false before those two flags are tested.
        /// </summary>
        protected override void Draw()
        {
            if (IsInvalidate(InvalidateType.Style))
            {
                DrawStyle();
                Invalidate(InvalidateType.Prefab, false);
                Invalidate(InvalidateType.Data, false);
            }

            if (IsInvalidate(InvalidateType.Data))
            {
                DrawData();
            }

            if (IsInvalidate(InvalidateType.Prefab))
            {
                DrawPrefab();
            }
        }

        private void DrawData()
        {
            var graphic = GetComponent<Graphic>();
            if (graphic != null)
            {
                // The graphic takes raycasts only when clicking or dragging is enabled, so a
                // passive portrait lets pointer events through to what lies behind it.
                graphic.raycastTarget = _clickable || _dragable;
            }
        }

        /// <summary>
        /// Overridden with no body, so calls to it do nothing for portraits.
        /// </summary>
        protected override void ClearChildren()
        {
        }

        private void DestroySpace()
        {
            // The null check makes a second call, such as OnDestroy after OnDisable, do nothing.
            if (_space != null)
            {
                _space.Dispose();
                _space = null;
            }
        }

        protected override void OnDisable()
        {
            DestroySpace();
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            DestroySpace();
            base.OnDestroy();
        }

        #region 拖动事件接口实现

        public void OnPointerDown(PointerEventData evt)
        {
            // Records the press point and the model's current yaw as the base that OnDrag works
            // from.
            _startDrag = evt.position;
            _orientation = _space.world.eulerAngles.y;
        }

        public void OnDrag(PointerEventData evt)
        {
            if (!_dragable) return;
            // The angle is the horizontal distance dragged, times dragSpeed, added to the yaw at
            // press; dragging from x 100 to 40 with speed 1 and yaw 30 gives 90, so dragging left
            // raises the angle.
            var deltaUV = (_startDrag.x - evt.position.x) * dragSpeed + _orientation;
            // C# % keeps the sign, so -400 becomes -40 rather than 320.
            var rot = deltaUV % 360;
            _space.world.localEulerAngles = new Vector3(0f, rot, 0f);
        }

        #endregion

        #region 点击接口实现

        public void OnPointerClick(PointerEventData evt)
        {
            // Only left clicks on a clickable portrait invoke clickEvent.
            if (!_clickable || evt.button != PointerEventData.InputButton.Left)
                return;
            clickEvent.Invoke();
        }

        #endregion

        public enum Source
        {
            Self,
            Portrait,
        }

        public enum Mode
        {
            Cut,
            Scale,

            CutAndScale
        }
    }
}
