/*
 * Wraps a child PDropDown_Dll as a combobox whose options are built from an object array, and
 * re-raises each selection change as (GameObject name, selected index). Property setters only set
 * invalidation flags. Draw then runs the style, layout, data and text-style passes in that order.
 * The style pass must run first, because it finds the dropdown that every later pass reads and
 * subscribes to its value changes. Listeners added from C# or Lua share one event, which is
 * cleared on destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using pure.assetdb;
using pure.utils.task;
using System;
using XLua;
using pure.utils.events.simple;

namespace pure.ui
{
	public abstract class UICombobox_Dll:UICore,IUIChangable<int>
	{
		[SerializeField]
		private TextStyle _captionText=new TextStyle();
		[SerializeField]
		private TextStyle _itemText=new TextStyle();
		[SerializeField]
		private int _rowCount=3;
		[NonSerialized]
		private object[] _datas;
		[NonSerialized]
		private PDropDown_Dll _trigger;
		[NonSerialized]
		private SimpleEvent<string,int> _event=new SimpleEvent<string, int>();

		public TextStyle captionText{
			get{
				return _captionText;	
			}
		}

		public TextStyle itemText {
			get {
				return _itemText;
			}
		}

		public object[] datas{
			get{ 
				return _datas;	
			}
			set{
				// The check compares references, so changing items inside the same array and
				// assigning it again does not set the data flag.
				if (_datas != value) {
					_datas = value;	
					Invalidate (InvalidateType.Data);
				}
			}
		}

		public int rowCount{
			get{ 
				return _rowCount;	
			}
			set{
				if (_rowCount != value) {
					_rowCount = value;	
					Invalidate (InvalidateType.Size);
				}
			}
		}

		protected override void Draw ()
		{
			if (IsInvalidate (InvalidateType.Style)) {
				DrawStyle ();
				Invalidate (InvalidateType.Size,false);
				Invalidate (InvalidateType.TextStyle,false);
				Invalidate (InvalidateType.Data,false);
			}

			if (IsInvalidate (InvalidateType.Size)) {
				DrawLayout ();
			}

			if (IsInvalidate (InvalidateType.Data)) {
				DrawData ();
			}

			if (IsInvalidate (InvalidateType.TextStyle)) {
				DrawTextStyle();
			}
		}

		protected override void DrawStyle ()
		{
			base.DrawStyle ();

			// GetComponentInChildren also checks this GameObject and may return null; SetTrigger
			// accepts null and simply leaves nothing bound.
			SetTrigger (GetComponentInChildren<PDropDown_Dll>());
		}

		/// <summary>
		/// Unsubscribes from the old dropdown before replacing it, so a dropdown that is no longer
		/// bound stops calling OnValueChanged.
		/// </summary>
		private void SetTrigger(PDropDown_Dll value){
			if (null != _trigger) {
				_trigger.onValueChanged.RemoveListener (OnValueChanged);
			}

			_trigger = value;

			if (null != _trigger) {
				_trigger.onValueChanged.AddListener (OnValueChanged);
			}
		}

		private void OnValueChanged(int val){
			// Passing the GameObject name lets one handler serve several comboboxes and tell them
			// apart.
			_event.Invoke (name, val );
		}

		private void DrawLayout(){
			if (null == _trigger) {
				return;
			}
			var content = _trigger.GetContent ();
			var itemRect=_trigger.GetItemRect ();

			var contentRect = content.rect;
			var itemRectRect=itemRect.rect;


			// Distance from the content rect's lower-left corner to the item's, plus the item's
			// local position, is the space taken before the first row.
			var offsetH=itemRectRect.min - contentRect.min + (Vector2)(itemRect.localPosition);

			var template = _trigger.template;
			// Height is that offset plus one item height per visible row, e.g. offset 10 with item
			// height 30 and rowCount 3 gives 10 + 90 = 100; the width is kept.
			template.sizeDelta = new Vector2 (template.sizeDelta.x, offsetH.y+itemRectRect.height * _rowCount);
		}

		private void DrawData(){
			if (null == _trigger) {
				return;
			}

			// A null or empty array clears the options instead of building an empty list.
			if (null == _datas || _datas.Length==0) {
				if (null != _trigger) {
					_trigger.options.Clear (); 
				}

				return ;
			}

			// One option per data item, even when the item implements neither interface, so option
			// i always matches _datas[i] and a selected index maps back to the array.
			var list = new List<ProvideData> ();

			for (int i = 0; i < _datas.Length; i++) {
				var d = _datas [i];

				var option = new ProvideData ();

				if (d is ILabelData) {
					option.text = (d as ILabelData).GetLabel ();
				}

				// The image value names the sprite asset, read from the catalogue; the label stays.
				if (d is IImageData) {
					option.image = AssetUtils.Read<Sprite> ((d as IImageData).GetImage ());
				}

				list.Add (option);
			}

			// The whole options list is replaced on each data pass.
			_trigger.options = list;
		}

		private void DrawTextStyle(){
			if (null != _trigger) {
				_captionText.Validate (_trigger.captionText);	
				_itemText.Validate (_trigger.itemText);	
			}
		}
		#region event

		public void RemoveAllListeners(){
			_event.RemoveAllListeners ();
		}
		public void AddListener( Action<string,int> action ){
			_event.AddListener (action);
		}

		public void RemoveListener( Action<string,int> action ){
			_event.RemoveListener (action);
		}

		public void AddListener(LuaFunction call){
			_event.AddListener(call.Cast<Action<string,int>>());
		}
		public void RemoveListener(LuaFunction call){
			_event.RemoveListener( call.Cast<Action<string,int>>() );
		}
		#endregion

		protected override void OnDestroy()
		{
			// Listeners are dropped before the base teardown so no handler outlives the component.
			RemoveAllListeners ();
			base.OnDestroy ();
		}
	}
}
