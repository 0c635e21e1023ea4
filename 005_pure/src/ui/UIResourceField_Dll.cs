/*
 * Shows a resource amount as text beside an icon, taking the icon sprite and text colour from
 * CurrencyTheme for the resource type. Values come in through properties or the float, string,
 * Color and int IValueField interfaces, each routed to one property. Setters set invalidation
 * flags, and Draw applies them in style, setting, text-style, data order. The style pass finds the
 * icon and Text children, the setting pass applies the theme, and the data pass writes the text.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using pure.database.config;
using pure.utils.memory;
using System;
using System.Linq;
using pure.utils.debug;
using pure.utils.task;
using System.Globalization;

namespace pure.ui {
	public abstract class UIResourceField_Dll:UICore, IValueField<float>,IValueField<string>,IValueField<Color>,IValueField<int>
	{
		[SerializeField]
		private TextStyle _textStyle=new TextStyle();

		[SerializeField]
		private int _resourceType;

		[NonSerialized]
		private Text _textField;
		[NonSerialized]
		private Image _icon;
		[NonSerialized]
		private float _value;
		[NonSerialized]
		private string _text="0";
		public ColorPlatter colorPlatter;

		[SerializeField]
		private Color _color;

		[SerializeField]
		private bool _useResourceColor=false;
	

		public int resourceType {
			get {
				return _resourceType;
			}
			set {
				if (_resourceType != value) {
					_resourceType = value;
					Invalidate (InvalidateType.Setting);
				}
			}
		}

		public TextStyle textStyle {
			get {
				return _textStyle;
			}
		}
		public float value{
			get {
				return _value;
			}
			set{
				if (!_value.Equals (value)) {
					_value = value;

					// Invariant culture keeps "." as the decimal separator whatever the locale, so
					// 1.5 becomes "1.5". value and text share _text, so the last one set is what
					// is displayed.
					_text = _value.ToString(CultureInfo.InvariantCulture);

					Invalidate (InvalidateType.Data);
				}
			}
		}

		public string text {
			get {
				return _text;
			}
			set{ 
				if (_text != value) {
					_text = value;	
					Invalidate (InvalidateType.Data);
				}
			}
		}

		public Color color {
			get {
				return _color;
			}
			set {
				if (_color != value) {
					_color = value;
					// While the theme colour is in use the custom colour is not shown, so no
					// redraw is needed.
					if (!_useResourceColor) {
						Invalidate (InvalidateType.Setting);
					}
				}
			}
		}

		public bool useResourceColor {
			get {
				return _useResourceColor;
			}
			set {
				if (_useResourceColor != value) {
					_useResourceColor = value;
					Invalidate (InvalidateType.Setting);
				}
			}
		}


		protected override void Awake ()
		{
			if (colorPlatter != null) {
				// colorPlatter is given this component before base Awake runs.
				colorPlatter.Init (this);
			}
			
			base.Awake ();
		}

		protected override void Draw ()
		{
			if (IsInvalidate (InvalidateType.Style)) {
				DrawStyle ();
				Invalidate (InvalidateType.Data,false);
				Invalidate (InvalidateType.Setting,false);
			}

			if (IsInvalidate (InvalidateType.Setting)) {
				draw_renderer_style ();

				Invalidate (InvalidateType.Data, false);
			}
			if (IsInvalidate (InvalidateType.TextStyle)) {
				DrawTextStyle ();	
			}

			if (IsInvalidate (InvalidateType.Data)) {
				draw_data ();
			}
			
		}

		protected override void DrawStyle ()
		{
			base.DrawStyle ();

			_icon = null;

			// The list exists only inside this using block, so the chosen components are kept in
			// fields and not in the list.
			using (var lstv=default(RecycleListVO<PImage_Dll>)) {
				List<PImage_Dll> lst=lstv.list;

				GetComponentsInChildren<PImage_Dll> (lst);

				// A single PImage_Dll is used whatever its name. With several, the last one named
				// "icon" wins, and if none has that name _icon stays null.
				if (lst.Count == 1) {
					_icon = lst [0];
				} else if (lst.Count > 1) {
					foreach(var ic in lst.Where((PImage_Dll ic )=>{ return ic.name=="icon" ; })){
						_icon=ic;	
					}
				}

				_textField = GetComponentInChildren<Text> ();
			}
		}

		private void draw_renderer_style(){
			CurrencyTheme cfg;
			// For an unknown resource type nothing is changed, and the previous sprite and colour
			// remain.
			if (CurrencyTheme.TryGet (_resourceType, out cfg)) {
				if (_icon) {
					_icon.sprite = cfg.sprite;
				}
				if (_textField) {
					_textField.color = _useResourceColor ? cfg.color : _color;
				}
			}
		}

		private void draw_data(){
			// Needs the Text found by the style pass.
			_textField.text = _text;
		}
		private void DrawTextStyle(){
			_textStyle.Validate (_textField);
		}

		#region IValueField

		void IValueField<float>.SetValue (float val)
		{
			value = val;
		}

		/// <summary>
		/// These public Color members implement IValueField&lt;Color&gt;. GetValue returns the
		/// custom colour even while the theme colour is displayed.
		/// </summary>
		public void SetValue(Color val){
			color = val;
		} 

		void IValueField<int>.SetValue (int val)
		{
			resourceType=val;
		}

		int IValueField<int>.GetValue ()
		{
			return resourceType;
		}

		public Color GetValue(){
			return _color;
		}

		float IValueField<float>.GetValue ()
		{
			return _value;
		}

		void IValueField<string>.SetValue (string val)
		{
			text = val;
		}

		string IValueField<string>.GetValue ()
		{
			return _text;
		}

		#endregion
	}
}
