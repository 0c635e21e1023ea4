/*
 * Label that writes one string and one TextStyle to every Text found under it. The text setter
 * sets the data flag, and Draw applies that flag along with the style and text-style flags.
 * multiLang and langKey are only stored here, and langContent returns the same string as text.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using pure.utils.memory;
using pure.utils.events;
using pure.utils.debug;
using pure.utils.task;

namespace pure.ui 
{
	public abstract class UILabel_Dll : UICore,IValueField<string>
	{
 
		[SerializeField]
		private bool _multiLang=false;

		[SerializeField]
		private string _langKey=string.Empty;

		[SerializeField]
		private string _text="Label";

		[SerializeField]
		private TextStyle _textStyle =new TextStyle();

		[NonSerialized]
		private Text [] _textList;

		public bool multiLang{
			get {
				return _multiLang;
			}
			set{
				_multiLang=value;
			}
		}

		public string langContent{
			get {
				return _text;
			}
		}

		public string langKey {
			get {
				return _langKey;
			}
			set {
				_langKey=value;
			}
		}
		#region IValueField

		public void Restore(string val){
			text = val;
		}

		public string text {
			get {
				return _text;
			}
			set {
				if( _text!=value){
					_text=value;
					Invalidate(InvalidateType.Data);
				}
			}
		}

		public TextStyle textStyle {
			get {
				return _textStyle;
			}
		}

		#endregion

		protected override void Start ()
		{
			base.Start ();
		}

		protected override void Draw ()
		{
			// The style pass must come first because the other two passes loop over the _textList
			// it builds; before the first style pass the list is null and they do nothing.
			if (IsInvalidate (InvalidateType.Style)) {
				DrawStyle ();
				Invalidate (InvalidateType.TextStyle,false);
			}

			if (IsInvalidate(InvalidateType.TextStyle)) {
				DrawTextStyle ();	
			}

			if (IsInvalidate (InvalidateType.Data)) {
				DrawText ();
			}

		}

		protected override void DrawStyle ()
		{
			base.DrawStyle ();

			// Collected once per style pass. Text objects added later are not updated until the
			// next style pass, and this overload skips inactive children.
			_textList =  GetComponentsInChildren<Text> ();

		}

		private void DrawTextStyle(){
			if (_textList != null) {
				int i = 0, imax = _textList.Length;

				for (; i < imax; i++) {
					var text=_textList[i];
					_textStyle.Validate (text);	
				}
			}
		
		}

		private void DrawText(){
			if (_textList != null) {
				int i = 0, imax = _textList.Length;

				for (; i < imax; i++) {
					var txt =_textList [i];
					// Every collected Text gets the same string.
					txt.text = text;		
				}
			}
		}

		void IValueField<string>.SetValue (string val)
		{
			text = val;
		}

		string IValueField<string>.GetValue ()
		{
			return text;
		}
	}
}
