/*
 * Keeps slider settings (direction, whole numbers, range, value) in serialized fields and mirrors
 * them to a child Slider when one is bound. Setters copy to the Slider at once instead of waiting
 * for Draw. Draw handles only the style pass, which rebinds the Slider and pushes every setting to
 * it. Slider changes reach on_slider_change, which stores the value and raises an event carrying
 * this object's name. Listeners from C# or Lua share that event and are cleared on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using pure.utils.memory;
using pure.utils.events;
using pure.utils.task;
using XLua;
using pure.utils.events.simple;

namespace pure.ui
{
	public abstract class UISlider_Dll:UICore,IRangeField<Single>,IValueField<Single>,IUIChangable<Single>
	{
		
		[SerializeField]
		private Slider.Direction _direction=Slider.Direction.LeftToRight;

		[NonSerialized]
		private Slider _slider;

		[SerializeField]
		private Boolean _wholeNumbers=false;

		[SerializeField]
		private Single _minValue=0.0f;

		[SerializeField]
		private Single _maxValue=1.0f;

		[SerializeField]
		private Single _value=0.0f;

		[NonSerialized]
		private readonly SimpleEvent<String,Single> _events=new SimpleEvent<String,Single>();
		public Slider.Direction direction{
			get {
				return _direction;
			} 
			set {
				if (_direction != value) {
					_direction = value;

					if (_slider) {
						_slider.direction = _direction;
					}
				}
			}
		}

		public Boolean wholeNumbers{
			get{ 
				return _wholeNumbers;	
			}
			set{
				if (_wholeNumbers != value) {
					_wholeNumbers = value;	

					if (_slider) {
						_slider.wholeNumbers = _wholeNumbers;	
					}
				}
			}
		}

		public Single minValue{
			get {
				return _minValue;
			}
			set {
				if (!_minValue.Equals(value)) {
					_minValue = value;
					if (_slider) {
						_slider.minValue = _minValue;	
					}
				}
			}
		}

		public Single maxValue{
			get {
				return _maxValue;
			}
			set {
				if (!_maxValue.Equals(value)) {
					_maxValue= value;
					if (_slider) {
						_slider.maxValue = _maxValue;
					}
				}
			}
		}

		public Single value{
			get {
				return _value;
			}
			set {
				// No equality check. The Slider clamps the value to its range (and rounds it when
				// wholeNumbers is set), and if the result differs from its current value it fires
				// onValueChanged. That overwrites _value with the adjusted number and raises the
				// event, e.g. 2 in range 0..1 may end as 1.
				_value=value;
				if (_slider) {
					_slider.value=value;
				}
			}
		}

		protected override void Draw ()
		{
			if (IsInvalidate (InvalidateType.Style)) {
				DrawStyle ();
			}
		}

		protected override void DrawStyle ()
		{
			base.DrawStyle ();

			// Must run while _slider still holds the old Slider, so its listener is removed before
			// the field is overwritten.
			set_slider (null);
			_slider = GetComponentInChildren<Slider> ();

			if (_slider) {
				// Settings are pushed before the listener is attached, so any adjustment Unity
				// makes here is not reported.
				_slider.direction = _direction;
				_slider.wholeNumbers = _wholeNumbers;
				_slider.maxValue = _maxValue;
				_slider.minValue = _minValue;
			}
			set_slider (_slider);
			if (_slider) {
				// The value is pushed after subscribing, so if the Slider clamps or changes it,
				// _value and the listeners learn the result.
				_slider.value=_value;
			}

		}

		private void set_slider(Slider tgt){
			if (_slider) {
				_slider.onValueChanged.RemoveListener (on_slider_change);
			}

			_slider = tgt;

			if (_slider) {
				_slider.onValueChanged.AddListener (on_slider_change);
			}
		}

		/// <summary>
		/// Called with the Slider's own value, already clamped and rounded, which then replaces the
		/// stored field.
		/// </summary>
		private void on_slider_change( float a ){
			_value = a;
				
			if (_events != null) {
				_events.Invoke (name, a);
			}
		}

		protected override void OnDestroy ()
		{
			set_slider (null);

			RemoveAllListeners ();

			base.OnDestroy ();
		}

		#region IRangeField
		void IRangeField<Single>.SetRange (Single min, Single max)
		{
			// Unlike the minValue and maxValue setters, this skips the equality check and writes
			// both bounds together.
			_minValue = min;
			_maxValue = max;
			if (_slider) {
				_slider.maxValue = max;
				_slider.minValue = min;
			}
		}

		void IRangeField<Single>.GetRange (out Single min, out Single max)
		{
			min = _minValue;
			max = _maxValue;
		}
		#endregion

		#region IValueField

		void IValueField<Single>.SetValue (Single val)
		{
			_value = val;
			if (_slider) {
				_slider.value = val;
			}
		}

		Single IValueField<Single>.GetValue ()
		{
			return _value;
		}
		#endregion

		#region event

		public void RemoveAllListeners(){
			if (_events != null) {
				_events.RemoveAllListeners ();
			}
		}
		public void AddListener( Action<string,Single> action ){
			_events.AddListener (action);
		}

		public void RemoveListener( Action<string,Single> action ){
			_events.RemoveListener (action);
		}

		public void AddListener(LuaFunction call){
			_events.AddListener(call.Cast<Action<string,Single>>());
		}
		public void RemoveListener(LuaFunction call){
			_events.RemoveListener( call.Cast<Action<string,Single>>() );
		}
		#endregion
		protected override void OnDisable ()
		{
			// Unsubscribing on disable stops events from a disabled component; rebinding happens
			// only in DrawStyle.
			set_slider (null);
			base.OnDisable ();
		}
	}
}
