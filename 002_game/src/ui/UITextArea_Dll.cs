/*
 * Shows a block of text in a vertical scroll pane whose content height follows the text. Changing
 * the text marks the data as invalid; the next Draw copies it into the first child Text and sets
 * the content height to that Text's preferred height. A Style pass looks up the child Text again
 * and triggers text style, data and size passes, in that order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using pure.ui;
using pure.lang;
using pure.refactor.attributes;
using pure.utils.task;
using pure.utils.debug;

namespace game.ui
{

	public abstract class UITextArea_Dll :BaseScrollPane,ILangElement,IValueField<string>
	{
		#region "数据绑定"

		[SerializeField]
		bool _multilang;
		[SerializeField]
		string _langKey = string.Empty;
		[SerializeField]
		string _text = "text";

		[SerializeField]
		private TextStyle _textStyle = new TextStyle();
		#endregion

		#region "呈现"
		private Text _textfield;
		/// <summary>
		/// Holds 100 until the first data pass measures the text.
		/// </summary>
		float _contentHeight = 100;
		#endregion

		public bool multiLang { get { return _multilang; } set { _multilang = value; } }
		public string langKey { get { return _langKey; } set { _langKey = value; } }
		/// <summary>
		/// Takes a text value by setting text, so it follows the same change check and redraw.
		/// </summary>
		public void Restore(string val)
		{
			text = val;
		}
		/// <summary>
		/// The language content is the current text itself.
		/// </summary>
		public string langContent { get { return _text; } }
		public string text
		{
			get { return _text; }
			set
			{
				// Only a changed value schedules a data pass.
				if (_text != value)
				{
					_text = value;
					Invalidate(InvalidateType.Data);
				}
			}
		}

		public TextStyle textStyle
		{
			get { return _textStyle; }
		}

		protected override void Draw()
		{
			if (IsInvalidate(InvalidateType.Style))
			{
				DrawStyle();
				// The Text component may have been replaced, so style, data and size are all
				// applied again.
				Invalidate(InvalidateType.Data, false);
				Invalidate(InvalidateType.TextStyle, false);
				Invalidate(InvalidateType.Size, false);
			}
			if (IsInvalidate(InvalidateType.TextStyle))
			{
				draw_textstyle();
				Invalidate(InvalidateType.Data, false);
			}
			if (IsInvalidate(InvalidateType.Data))
			{
				DrawData();
				Invalidate(InvalidateType.Scroll, false);
			}
			if (IsInvalidate(InvalidateType.Size))
			{
				DrawLayout();
				Invalidate(InvalidateType.Scroll, false);
			}
		}

		/// <summary>
		/// Does nothing until a Style pass has found a Text component.
		/// </summary>
		private void DrawData()
		{
			if (_textfield)
			{
				_textfield.text = _text;
				// The preferred height is measured after the new text is set, at the Text's
				// current width.
				_contentHeight = _textfield.preferredHeight;
				var tt = content.sizeDelta;
				tt.y = _contentHeight;
				content.sizeDelta = tt;
			}
		}

		protected override void UpdateContentSetting()
		{
			if (content)
			{
				// Finishes with anchors at the top edge across the full width, so the height set
				// in DrawData grows downward.
				content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
				content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
				content.anchorMin = Vector2.up;
				content.anchorMax = Vector2.one;
			}
		}
		protected override void DrawStyle()
		{
			base.DrawStyle();
			_textfield = GetComponentInChildren<Text>();
		}
		private void draw_textstyle()
		{
			if (_textfield)
			{
				// Applies the stored style to the current Text component.
				_textStyle.Validate(_textfield);
			}
		}

		void IValueField<string>.SetValue(string val)
		{
			text = val;
		}

		string IValueField<string>.GetValue()
		{
			return _text;
		}
	}
}
