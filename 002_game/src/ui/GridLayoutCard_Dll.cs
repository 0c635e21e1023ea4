/*
 * Drives a carousel of cards along one axis. Each card sits at its index × cardSize plus a scroll
 * position, and that position, measured from the viewport centre, is run through animation curves
 * to get the card's scale, depth, alpha and a squeeze factor along the axis. Pointer drags move
 * the scroll position, with rubber-band resistance past the ends when loop is off. After release,
 * LateUpdate bounces the content back, snaps it to a card or lets it coast on decaying velocity.
 * Each change of position invalidates the pane, cast to UICore, so items are positioned again, and
 * UpdateDepth orders them by curve depth.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using pure;
using pure.ui;
using pure.utils.memory;
using pure.utils;
using Object = UnityEngine.Object;
using pure.utils.debug;
using pure.utils.input;
using pure.utils.task;
using pure.utils.tween;
using UnityEngine.EventSystems;

namespace game.ui
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class GridLayoutCard_Dll : GridLayoutCore, IDragHandler, IBeginDragHandler, IEndDragHandler, IInitializePotentialDragHandler
    {
        /// <summary>
        /// Values are cast to int and used as the Vector2 component index, so Horizontal drives x
        /// (0) and Vetical drives y (1).
        /// </summary>
        public enum Direction
        {
            Horizontal,
            Vetical
        }

        /// <summary>
        /// The curves below are sampled at t = 0 on the viewport's near edge, 0.5 at its centre and
        /// 1 at its far edge; position returns a factor that multiplies the card's axis coordinate.
        /// </summary>
        public AnimationCurve position = new AnimationCurve();

        public AnimationCurve depth = new AnimationCurve();

        public AnimationCurve scaleX = new AnimationCurve();
        public AnimationCurve scaleY = new AnimationCurve();

        public AnimationCurve alpha = new AnimationCurve();

        /// <summary>
        /// Spacing between neighbouring cards along the axis, and also the step that the exact snap
        /// rounds to.
        /// </summary>
        public float cardSize = 100f;

        /// <summary>
        /// Smooth time in seconds given to SmoothDamp, both for the bounce-back and for the snap to
        /// a card.
        /// </summary>
        [SerializeField]
        public float elasticity = 0.1f;
        /// <summary>
        /// Fraction of velocity kept after one second of coasting; each frame multiplies by this
        /// raised to the frame time.
        /// </summary>
        [SerializeField]
        public float declerationRate = 0.135f;
        [SerializeField]
        public bool inertia = true;
        [SerializeField]
        public bool loop = true;

        [SerializeField]
        public float sensitivity = 1f;

        /// <summary>
        /// When true, every drag frame picks a target a whole number of cards away, which
        /// LateUpdate snaps to after release.
        /// </summary>
        [SerializeField]
        public bool exact = false;

        public Direction direction;

        public bool debugTest = false;

        Vector2 _velocity = Vector2.zero;

        /// <summary>
        /// Scroll offset along the axis; without loop the resting range runs from -_contentSize to
        /// 0.
        /// </summary>
        Vector2 _currentPosition = Vector2.zero;

        Vector2 _viewportSize;

        Vector2 _pointStartLocalCursor;

        Vector2 _contentStartPoint;

        /// <summary>
        /// Position at the end of the previous LateUpdate, used to estimate velocity while
        /// dragging.
        /// </summary>
        Vector2 _prevPosition = Vector2.zero;

        /// <summary>
        /// Span of all cards, data length × cardSize; in loop mode it is also the wrap period.
        /// </summary>
        float _contentSize;

        RectTransform _rect;

		bool _dragging = false;

		/// <summary>
		/// Starts true so the first active LateUpdate disables child drag handlers; OnDisable sets
		/// it again so this repeats after re-enabling.
		/// </summary>
		bool _blocked = true;

        /// <summary>
        /// Rejects drags that run mostly across the axis; when both deltas are equal the drag is
        /// accepted.
        /// </summary>
        static bool is_dragable(PointerEventData data, Direction dir)
        {
            var delta_x = Mathf.Abs(data.delta.x);
            var delta_y = Mathf.Abs(data.delta.y);
            if (dir != Direction.Horizontal && delta_x > delta_y) return false;
            if (dir != Direction.Vetical && delta_y > delta_x) return false;
            return true;
        }

        /// <summary>
        /// Example: viewport width 800 and pos 200 give t = 0.75.
        /// </summary>
        static float evaluate(float pos, float viewWidth, AnimationCurve curve)
        {
            var t = pos / viewWidth + 0.5f;
            return curve.Evaluate(t);
        }

        public override bool depthSensitive { get { return true; } }

        public override bool forceReposition { get { return true; } }

        /// <summary>
        /// base.OnEnable must run first because it fills pane; a pane that is not a UICore leaves
        /// _scrollTarget null, and LateUpdate then returns at once.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            if (!this._rect)
            {
                this._rect = GetComponent<RectTransform>();
            }
            if (this._comparer == null) this._comparer = new CompareMethod();
            this._scrollTarget = this.pane as UICore;
            prepare_test_data();
        }

        void prepare_test_data()
        {
        }

        /// <summary>
        /// 计算 Item 坐标
        /// </summary>
        public override void Position(ISelectableItem item)
        {
            var pos = this.CalcItemPosition(item.index);
            Postion(item, pos, (int)this.direction);
        }

        /// <summary>
        /// All curves are sampled at the unscaled position, and only then is the axis coordinate
        /// multiplied by the position curve. Example: pos 200 with rate 0.8 places the card at 160,
        /// while scale, depth and alpha still use the t for 200.
        /// </summary>
        void Postion(ISelectableItem item, Vector2 pos, int axis)
        {
            item.SetScale(
                evaluate(pos[axis], this._viewportSize[axis], this.scaleX),
                evaluate(pos[axis], this._viewportSize[axis], this.scaleY)
            );
            item.depth = evaluate(pos[axis], this._viewportSize[axis], this.depth);
            item.alpha = evaluate(pos[axis], this._viewportSize[axis], this.alpha);
            var rate = evaluate(pos[axis], this._viewportSize[axis], this.position);
            pos[axis] = pos[axis] * rate;

            item.MoveTo(pos);
        }

        #region "drag"

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Only a left-button drag running mostly along the axis starts; otherwise _dragging
            // stays false and OnDrag ignores the gesture.
            if (eventData.button != PointerEventData.InputButton.Left || !this.isActiveAndEnabled || !is_dragable(eventData, this.direction)) return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this._rect, eventData.position, eventData.pressEventCamera, out _pointStartLocalCursor);
            _dragging = true;
            _contentStartPoint = _currentPosition;

        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_dragging
                || eventData.button != PointerEventData.InputButton.Left
                || !this.isActiveAndEnabled) return;
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(this._rect, eventData.position,
                eventData.pressEventCamera, out localCursor)) return;
            // Desired position is the position at drag start plus how far the cursor has moved in
            // local space.
            var point = _contentStartPoint + localCursor - _pointStartLocalCursor;
            var offset = CalculateOffset(point - _currentPosition);
            var newPos = new Vector2();
            var axis = (int)this.direction;
            // Rubber band: the target is first clamped onto the bound, then pushed back out by a
            // shrinking amount. Example with _contentSize 500 and a target 50 past 0: offset -50,
            // rubber_delta ≈ -26.1, so the content rests at about 26.1. The cross-axis component
            // stays 0.
            newPos[axis] = point[axis] + offset[axis];
            if (!offset[axis].Equals(0)) newPos[axis] = newPos[axis] - rubber_delta(offset[axis], _contentSize);
            SetContentAnchorPosition(newPos);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            _dragging = false;
        }

        /// <summary>
        /// 当用户通过鼠标左键按下时触发，在此确保当前值是0。
        /// </summary>
        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            // A left press clears velocity so that touching the carousel stops any coasting before
            // the drag begins.
            if (eventData.button != PointerEventData.InputButton.Left) return;
            _velocity = Vector2.zero;
        }

        #endregion

        #region "inertia"

        /// <summary>
        /// Unscaled time keeps scrolling running while timeScale is 0. After release, branch order
        /// decides the motion: out-of-bounds bounce first, then a pending snap, then inertia.
        /// </summary>
        protected void LateUpdate()
        {
            if (!this._scrollTarget || !this._scrollTarget.IsActive()) return;
            ensure_unblocked();
            var axis = (int)this.direction;
            var dex_delta = Time.unscaledDeltaTime;
            var offset = CalculateOffset(Vector2.zero);
            if (!_dragging && (offset != Vector2.zero || _velocity != Vector2.zero))
            {
                var position = _currentPosition;
                //if out of bounds ,bounce it back
                if (!offset[axis].Equals(0))
                {
                    // Bouncing clears any pending snap so the snap branch does not pull against it
                    // later; velocity below 1 unit per second is zeroed so the damping ends.
                    var velocity = _velocity[axis];
                    position[axis] = Mathf.SmoothDamp(_currentPosition[axis], _currentPosition[axis] + offset[axis],
                        ref velocity, this.elasticity, float.PositiveInfinity, dex_delta);
                    if (Mathf.Abs(velocity) < 1.0f) velocity = 0;
                    _velocity[axis] = velocity;
                    _distanceToTarget = 0;
                }
                //或者将最近的一个Item调整到中心
                else if (!this._distanceToTarget.Equals(0))
                {
                    var velocity = _velocity[axis];
                    position[axis] = Mathf.SmoothDamp(_currentPosition[axis], this._targetPosition,
                        ref velocity, this.elasticity, float.PositiveInfinity, dex_delta);
                    // The snap ends once velocity falls below 1, landing exactly on the target so
                    // that the distance becomes 0. Example: target -400, current -399.8, velocity
                    // 0.5 finishes at -400.
                    if (Mathf.Abs(velocity) < 1.0f)
                    {
                        velocity = 0;
                        _distanceToTarget = 0;
                        position[axis] = this._targetPosition;
                    }
                    this._distanceToTarget = this._targetPosition - position[axis];
                    _velocity[axis] = velocity;
                }
                //if没有鼠标拖动
                else if (inertia)
                {
                    // Example: with 0.135 and a 16 ms frame the factor is about 0.968; a full
                    // second of coasting leaves 13.5% of the speed.
                    _velocity[axis] *= Mathf.Pow(declerationRate, dex_delta);
                    if (Mathf.Abs(_velocity[axis]) < 1f) _velocity[axis] = 0;
                    position[axis] += _velocity[axis] * dex_delta;
                }
                else
                {
                    _velocity[axis] = 0;
                }

                // Position is applied whenever it changed. A snap that has just finished has
                // already zeroed velocity, but its exact final position was set in the branch
                // above.
                if (_velocity != Vector2.zero || position != _currentPosition)
                {
                    SetContentAnchorPosition(position);
                }
            }

            // While dragging, velocity is eased toward this frame's displacement divided by frame
            // time, with weight 10 × frame time.
            if (_dragging && inertia)
            {
                var newVelocity = _currentPosition;
                _velocity = Vector3.Lerp(_velocity, (newVelocity - _prevPosition) / dex_delta, dex_delta * 10);
                if (this.exact)
                {
                    // Example: cardSize 100, position -230, velocity -160, sensitivity 1: multiple
                    // -2, the rounded -1.6 adds -2, target -400. Without loop the target is then
                    // clamped into -_contentSize..0.
                    var multiple = (int)Mathf.Round(_currentPosition[axis] / this.cardSize);
                    //计算有方向的系数和敏感度支持
                    var orientation_sensit = (int)Mathf.Round(_velocity[axis] * this.sensitivity / this.cardSize);
                    this._targetPosition = this.cardSize * (multiple + orientation_sensit);
                    //非循环模式
                    if (!loop)
                    {
                        if (this._targetPosition > 0) this._targetPosition = 0;
                        if (_targetPosition < -_contentSize) _targetPosition = -_contentSize;
                    }
                    _distanceToTarget = this._targetPosition - _currentPosition[axis];
                }
            }

            //prevent position error
            _prevPosition = _currentPosition;
        }

        /// <summary>
        /// The scroll target is invalidated only on an actual change, so frames with no movement
        /// request no relayout.
        /// </summary>
        void SetContentAnchorPosition(Vector2 anchor)
        {
            if (_currentPosition != anchor)
            {
                _currentPosition = anchor;
                this._scrollTarget.Invalidate(InvalidateType.Scroll);
            }
        }

        Vector2 CalcItemPosition(int index)
        {
            return this.CalcPosition(index, (int)this.direction);
        }

        /// <summary>
        /// Rect positions are not supported by this layout; items are placed through Position
        /// instead.
        /// </summary>
        public override Rect CalcItemPos(int index)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Without loop: index × cardSize + scroll. With loop, a card whose far edge is below -half
        /// moves forward and one beyond +half moves back, by whole content lengths. Example: 5
        /// cards of 100 (content 500, half 250), scroll 0, index 4: 400 &gt; 250 gives -100; scroll
        /// -400, index 0: far edge -300 &lt; -250 gives 100.
        /// </summary>
        Vector2 CalcPosition(int index, int axis)
        {
            var output = new Vector2();
            var halfSize = this._contentSize * 0.5f;
            output[axis] = index * cardSize + _currentPosition[axis];

            var min = output[axis] + cardSize;
            if (!loop) return output;

            if (min < -halfSize)
            {
              var multiply = (int)((halfSize - min) / this._contentSize);
              output[axis] += multiply * this._contentSize;
            }

            if (output[axis] > halfSize)
            {
              var multiply = (int)((output[axis] + halfSize) / this._contentSize);
              output[axis] -= multiply * this._contentSize;
            }
            return output;
        }

        /// <summary>
        /// Returns the axis correction that would bring current + delta inside -_contentSize..0. It
        /// is zero inside that range, and always zero in loop mode. Example: content 500 and
        /// position -560 give 60.
        /// </summary>
        Vector2 CalculateOffset(Vector2 delta)
        {
            if (loop) return Vector2.zero;
            var offset = new Vector2();
            var axis = (int)this.direction;
            var min = -this._contentSize;
            var newPos = this._currentPosition + delta;
            if (newPos[axis] < min) offset[axis] = (min - newPos[axis]);
            if (newPos[axis] > 0) offset[axis] = (0 - newPos[axis]);
            return offset;
        }
        #endregion

        protected override void OnDisable()
        {
            this._blocked = true;
            base.OnDisable();
        }

        /// <summary>
        /// Viewport size is stored for curve sampling and visibility. The reported size is the
        /// viewport when clipping and zero otherwise, while _contentSize keeps the card span.
        /// </summary>
        public override void CalcContentSize(Rect viewport, bool clipping, ref Vector2 size)
        {
            this._dataLen = this.pane.length;
            this._viewportSize = size;
            this._viewportSize = viewport.size;
            size = clipping ? viewport.size : Vector2.zero;
            _contentSize = _dataLen * cardSize;
        }

		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return true;
        }

		/// <summary>
		/// Runs once per enable and disables every other IDragHandler component in the children, so
		/// only this layout takes drags.
		/// </summary>
		void ensure_unblocked()
        {
            if (!this._blocked) return;
			foreach (IDragHandler handler in this.GetComponentsInChildren<IDragHandler>())
            {
                if (handler == this) continue;
                var child = handler as MonoBehaviour;
                if (child && child != null) child.enabled = false;
            }
            this._blocked = false;
        }


        /// <summary>
        /// Sorts ascending by curve depth, then assigns 0, 1, 2… so the highest depth gets the last
        /// index. Only List and array inputs are sorted; any other IList is numbered in its given
        /// order.
        /// </summary>
        public override void UpdateDepth(IList<ISelectableItem> items)
        {
            if (items is List<ISelectableItem>)
            {
                ((List<ISelectableItem>)items).Sort(this._comparer);
            }
            else if (items is ISelectableItem[])
            {
                Array.Sort((ISelectableItem[])items, this._comparer);
            }
            for (int i = 0; i < items.Count; i++) items[i].SetDepth(i);
        }

        /// <summary>
        /// Only the card's position point is tested against a viewport-sized rect centred on the
        /// origin, so a card counts as visible only when that point lies inside.
        /// </summary>
        public override bool CalcItemVisible(object data, int index, Rect renderRect, bool clipping)
        {
            var vire = new Rect(_viewportSize * -0.5f, _viewportSize);
            var pos = CalcItemPosition(index);
            return vire.Contains(pos);
        }

        public override void CalcColumnRow(ISelectableItem item, int index)
        {
        }

        /// <summary>
        /// Resistance grows with overstretch but stays below viewSize. Example: overstretch 50 and
        /// viewSize 500 give 500 × (1 − 1/1.055) ≈ 26.1, with the sign kept.
        /// </summary>
        static float rubber_delta(float overStretching, float viewSize)
        {
            return (float)(1 - 1 / (Mathf.Abs(overStretching) * 0.55 / viewSize + 1)) * viewSize * Mathf.Sign(overStretching);
        }

		int _dataLen;

		/// <summary>
		/// Orders by depth ascending; a null x sorts first and a null y sorts last.
		/// </summary>
		class CompareMethod : IComparer<ISelectableItem>
		{
			public int Compare(ISelectableItem x, ISelectableItem y)
			{
				if (x == null) return -1;
				if (y == null) return 1;
				if (x.depth > y.depth) return 1;
				if (x.depth < y.depth) return -1;
				return 0;
			}
		}

		CompareMethod _comparer;

		UICore _scrollTarget = null;

		/// <summary>
		/// Non-zero while a snap to _targetPosition is still in progress.
		/// </summary>
		float _distanceToTarget = 0;

		float _targetPosition = 0;
    }

}
