/*
 * Base class for a list or grid cell that owns a pooled renderer and forwards its lifecycle to an
 * IItemAction. AddToParent creates the renderer from the prefab and positions it. ClearRenderer,
 * which RemoveFromParent and Dispose call, runs the remove hook, unhooks the click, drag and drop
 * triggers, and returns the instance to the pool. Moves either snap the anchored position or run a
 * tween, and selection updates the focus child unless the action takes it over. GetPreferSize
 * recomputes the cached size through the subclass's CalcPreferSize only when it is dirty.
 */
using System;
using pure.ui;
using UnityEngine;
using pure.utils.events.simple;
using pure.lang;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.tween;
using pure.utils.tween.extension;
using game.mediator;
using game.mono;
using XLua;

namespace game.ui
{
	[LuaCallCSharp]
	public abstract class SelectableItemBase : UIRendererBase, ISelectableItem
	{

		public int row { get; set; }

		public int column { get; set; }

		public int index { get; set; }

		/// <summary>
		/// Target position, kept even without a renderer so it can be applied when one is created.
		/// </summary>
		[NonSerialized] private Vector2 _position;

		public Vector2 position => _position;



		private Vector2 _scale = Vector2.one;

		protected override Transform renderRoot => renderer;

		protected RectTransform renderer { get; set; }

		/// <summary>
		/// Uses Unity's object truth test, so a destroyed renderer also reads as false.
		/// </summary>
		public bool rendering => renderer;

		SimpleEvent<ListEvent> ISelectableItem.eventHandler => _eventListener;

		/// <summary>
		/// A ReferenceNull marker reads as null here, while referenceObject still exposes the raw
		/// value; Fade uses this to blank a faded-out cell.
		/// </summary>
		public object data {
			get => _data is ReferenceNull ? null : _data;
			set => _data = value;
		}

		object ISelectableItem.referenceObject => _data;

		private object _data;




		public virtual IItemAction itemAction {
			get => _action;
			set => _action = value;
		}

		private readonly SimpleEvent<ListEvent> _eventListener = new SimpleEvent<ListEvent>();

		/// <summary>
		/// Set when the item must redraw; DrawNow clears it, and measuring with a borrowed renderer
		/// sets it.
		/// </summary>
		[BlackList]
		public bool isDirty { get; protected set; }

		[BlackList]
		public void MarkDirty() => isDirty = true;



		[BlackList]
		public void SetScale(float sx, float sy)
		{
			_scale.Set(sx, sy);
			if(renderer) renderer.localScale = _scale;

		}

		[BlackList]
		public void SetDepth(int val)
		{
			if (renderer) {
				renderer.SetSiblingIndex(val);
			}
		}

		private float _alpha = 1f;

		[BlackList]
		public float alpha
		{
			get { return _alpha; }
			set
			{
				// Changes under 0.0001 are ignored; CreateRenderer also applies the stored value
				// to a newly found CanvasGroup.
				if (Math.Abs(_alpha - value) < 0.0001f) return;
				_alpha = value;
				if(_canvasGroup) _canvasGroup.alpha = _alpha;
			}
		}

		[BlackList]
		public float depth { get; set; }


		bool ISelectableItem.selectable { get; set; }

		private bool _selected;
		protected Vector2 preferSize = Vector2.zero;
		protected GameObject focus;
		protected AudioSource sound;
		private CanvasGroup _canvasGroup;
		private string _pname;

		public virtual bool selected {
			get => _selected;
			set {
				if (_selected == value) return;
				_selected = value;
				OnSelectedChanged();
			}
		}

		protected GameObject prefab { get; private set; }

		protected SelectableItemBase() : this(null)
		{
		}

		private bool _firstInit = true;

		/// <summary>
		/// Static counter: each instance takes the next value as the id shown by ToString.
		/// </summary>
		private static int globalIndex = 0;

		private readonly int _uuid;



		protected SelectableItemBase(GameObject prefab)
		{
			this.prefab = prefab;
			_uuid = globalIndex++;
		}


		[BlackList]
		public virtual void AddToParent(RectTransform parent)
		{
			// Nothing to do when already under this parent; a renderer is created only when none
			// exists.
			if (renderer && renderer.parent == parent) return;

			if (!renderer) CreateRenderer(prefab, parent);

			// The first placement snaps into position, because InternalMove skips the tween when
			// onInital is true.
			InternalMove( _firstInit);
			_firstInit = false;
		}


		[BlackList]
		public virtual void RemoveFromParent(bool autoDispose)
		{
			ClearRenderer();
			if (autoDispose) {
				Dispose();
			}
		}



		[BlackList]
		public void DrawNow()
		{
			try
			{
				DrawData();
			}
			finally
			{
				// Cleared even when drawing throws.
				isDirty = false	;
			}
		}


		/// <summary>
		/// Listener on the current clicker: it plays the optional sound, runs HandleClick, then
		/// raises a CLICK ListEvent that carries the raw data.
		/// </summary>
		private void on_item_click(string n)
		{
			if (sound) sound.Play();
			HandleClick();
			_eventListener.Invoke(new ListEvent {
				action = ListEvent.CLICK,
				column = column,
				row = row,
				index = index,
				item = this,
				data = _data
			});
			
		}




		protected virtual void CreateRenderer(GameObject template, RectTransform p)
		{
			// Without a prefab, an empty placeholder is made and an error logged; it is neither
			// parented nor initialized.
			if (!template) {
				var go = new GameObject("demo", typeof(RectTransform));
				renderer = go.GetComponent<RectTransform>();
				GlobalLogger.Error(string.Format("{0} not found prefab", this));
			}
			else {
				// The current renderer is kept when it already comes from the same prefab; any
				// other renderer goes back to the pool first.
				if (renderer && GameObjectPool.isUsingPrefab(renderer.gameObject, template)) return;

				ClearRenderer();
				renderer = GameObjectPool.Get(template, LifeMode.LongLife).GetComponent<RectTransform>();

				if (renderer) {
					_pname = renderer.name;
					var f = renderer.Find("focus") as RectTransform;
					// The focus and sound children are optional and found by name.
					focus = f && f != null ? f.gameObject : null;
					update_focus();
					RectTransform s = renderer.Find("sound") as RectTransform;

					sound = s && s != null ? s.GetComponent<AudioSource>() : null;

					_canvasGroup = renderer.GetComponentInChildren<CanvasGroup>();
					if(_canvasGroup) _canvasGroup.alpha = _alpha;
					UILangManager.RestoreUILange(renderer);
					renderer.SetParent(p, false);
					if (_layerPolicy == LayerPolicy.Buttom) {
						renderer.SetAsFirstSibling();
					}
					GameObjectUtils.SetActive( renderer.gameObject,true) ;
					// With tweening, the new instance starts at the stored target, so a later
					// tweened move does not begin where the pooled object was left.
					if (useTween) {
						renderer.anchoredPosition = _position;
					}
					// The init hook runs last, once the renderer is parented and active.
					OnRenderInit();
				}
			}
		}

		private void update_focus()
		{
			if (!focus) return;
			using (var effects = new RecycleListVO<IFocusEffect>())
			{
				var list = effects.list;
				focus.GetComponentsInChildren(list);
				// IFocusEffect components under the focus child animate the state; without them
				// the focus object is just shown or hidden.
				if (list.Count > 0)
				{
					foreach (var f in list)
					{
						f.OnSelect(selected);
					}
				}
				else
				{
					GameObjectUtils.SetActive(focus, selected);
				}
			}

		}

		protected virtual void OnRenderInit()
		{
			if (_action != null) _action.OnInit(this, data);

		}


		protected virtual void OnRenderClear()
		{

			if (_action != null) _action.OnRemove(this, data);
		}

		protected virtual void DrawData()
		{
			if (_action != null) _action.Draw(this, data);
		}


		[BlackList]
		public System.Collections.IEnumerator
			Fade(float delay, CellFade_Dll.CellInOut inout)
		{
			if (_action == null) yield break;

			if (!renderer) yield break;

			var comp = _action.GetFadeControl(this, data, inout);
			if (string.IsNullOrEmpty(comp)) yield break;
			var t = FindChild(comp);
			if (!t) yield break;
			var c = t.GetComponent<CellFade_Dll>();
			if (!c) {
				yield break;
			}

			// Waits delay seconds in unscaled time, so the wait is not affected by Time.timeScale.
			var time = Time.unscaledTime;
			while (true) {
				if (Time.unscaledTime - time >= delay) {
					break;
				}
				yield return null;
			}
			c.Play();


			while (!c.done) yield return null;

			// After a fade-out the data becomes a ReferenceNull marker and is redrawn, so the
			// action draws null data.
			if (inout == CellFade_Dll.CellInOut.Out)
			{
				data = new ReferenceNull();
				DrawNow();
			}

		}


	

		void ISelectableItem.MoveTo(Vector2 val)
		{
			_position = val;
			InternalMove( false);
		}

		void ISelectableItem.MoveTo(float x, float y)
		{
			_position.x = x;
			_position.y = y;
			InternalMove( false);
		}

		protected virtual void InternalMove(bool onInital)
		{
			if (!renderer) return;

			// A running tween is released before a new one starts, so only the newest target
			// animates.
			if (useTween && !onInital) {
				if (_tween != null) _tween.Release();
				_tween = renderer.TweenMoveTo(_position).SetEaseType(easeType).SetDuration(tweenDuration).OnComplete(on_tween_complete);
				_tween.Play();
			}
			else {
				renderer.anchoredPosition = _position;
			}
			
		}
		
		private TweenLite<Vector2> _tween;
		private void on_tween_complete(TweenCore a)
		{
			// Clears the field only if the finishing tween is still the current one, leaving any
			// newer tween alone.
			if ((object)a == _tween) {
				_tween = null;
			}
		}

		void ISelectableItem.SetPrefab(GameObject obj)
		{
			prefab = obj;
		}

		Vector2 ISelectableItem.GetPreferSize()
		{
			// The action can force a new measurement on each call; errors in CalcPreferSize are
			// logged, the flag is still cleared, and the cached preferSize is returned.
			if (_action != null && _action.IsSizeDirty(this, _data))
			{
				_sizeDirty = true;
			}

			if (_sizeDirty) {
				try {
					CalcPreferSize();
				} catch (Exception e)
				{
					GlobalLogger.Error(e);
				} finally
				{
					_sizeDirty = false;
				}
			}

			return preferSize;
		}

		/// <summary>
		/// Starts true, so the first GetPreferSize always measures.
		/// </summary>
		private bool _sizeDirty = true;



		private LayerPolicy _layerPolicy = LayerPolicy.Top;

		LayerPolicy ISelectableItem.layerPolicy {
			get => _layerPolicy;
			set => _layerPolicy = value;
		}

		public bool useTween { get; set; }

		public EaseType easeType { get; set; }


		public float tweenDuration { get; set; }


		UnityEngine.EventSystems.UIBehaviour ISelectableItem.GetInteractiveObject()
		{
			// Prefers the configured click trigger, otherwise the first IUIPressable under the
			// renderer, or null.
			if (_clicker != null) {
				return _clicker as UnityEngine.EventSystems.UIBehaviour;
			}

			if (renderer) {
				var cc = renderer.GetComponentInChildren<IUIPressable>();
				if (cc != null)
				{
					return cc as UnityEngine.EventSystems.UIBehaviour;
				}
			}

			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return renderer ? renderer.GetComponentInChildren<T>() : default(T);
		}

		protected virtual void CalcPreferSize()
		{
		}

		protected virtual void OnSelectedChanged()
		{
			if (_action != null)
			{
				// true: item will handle focus state
				if( _action.OnSelectChanged(this, data)) return;
			}

			update_focus();


		}

		private IUIClickable _clicker;
		private void set_clicker(IUIClickable value)
		{
			// Swapping clickers moves the listener, so only the current clicker calls
			// on_item_click.
			if (_clicker == value) return;
			if (_clicker != null) _clicker.RemoveListener(on_item_click);
			_clicker = value;
			if (_clicker != null) _clicker.AddListener(on_item_click);
		}

		protected virtual void HandleClick()
		{
			if (_action != null) _action.OnClick(this, data);
		}

		public void SetClickTrigger(string o)
		{
			if (string.IsNullOrEmpty(o)) {
				set_clicker(null);
			}
			else {
				// The word self reaches FindChild as an empty path, while an empty argument
				// removes the trigger.
				if (o == "self") {
					o = string.Empty;
				}
				var t = FindChild(o);
				var c = t ? t.GetComponent<IUIClickable>() : null;
				set_clicker(c);
			}
		}



		private ClosureClick _closureClick = null;

		/// <summary>
		/// Created on first use and disposed in ClearRenderer, so closures must be added again
		/// after the renderer is re-created.
		/// </summary>
		public void AddClosureClick(string name, object arg)
		{
			if (_closureClick == null) _closureClick = new ClosureClick(this);
			_closureClick.Set(name, arg);
		}


	

		private ClosureClickType<string> _stringClosure = null;

		public void AddStringClosure(string name, object arg)
		{
			if (_stringClosure == null) _stringClosure = new ClosureClickType<string>(this);
			_stringClosure.Set(name, arg);
		}

		private IUIDragable _dragger;
		protected virtual void OnDrag(string n, DragData dropper)
		{
			// Records this item and its data before the action sees them, then advances the status
			// to Dragging.
			if(dropper.status != DragStatus.Start) return;
			dropper.data = data;
			dropper.item = this;

			if (_action != null)  _action.OnDrag(this, n, dropper);
			dropper.status = DragStatus.Dragging;
		}

		protected virtual void OnDrop(string n, DragData dropper, DropStatus st)
		{
			if (_action != null) _action.OnDrop(this, n, dropper, st);
		}

		private void set_dragger(IUIDragable value)
		{
			if (_dragger == value) return;
			if (_dragger != null)
			{
				_dragger.RemoveListener(OnDrag);
			}
			_dragger = value;
			if (_dragger != null)
			{
				_dragger.AddListener(OnDrag);
			}
		}

		public void SetDragTrigger(string o)
		{
			if (string.IsNullOrEmpty(o))
			{
				set_dragger(null);
			}
			else
			{
				var t = FindChild(o);
				var c = t ? t.GetComponent<IUIDragable>() : null;
				set_dragger(c);
			}
		}

		private IUIDropable _dropper;
		protected virtual bool IsDropAcceptable(DragData d)
		{
			return _action != null && _action.IsDropAcceptable(this, d);
		}

		private void set_dropper(IUIDropable value)
		{
			if (_dropper == value) return;
			if (_dropper != null)
			{
				_dropper.RemoveListener(OnDrop);
				_dropper.SetWorker(null, null);
			}
			_dropper = value;
			if (_dropper != null) {
				_dropper.AddListener( OnDrop);
				// The drop target gets the shared drag manager and IsDropAcceptable as its
				// acceptance check; a replaced target's worker is cleared.
				_dropper.SetWorker(CanvasManager.dragManager, IsDropAcceptable);
			}
		}


		public void SetDropTrigger(string o)
		{
			if (string.IsNullOrEmpty(o))
			{
				set_dropper(null);
			}
			else
			{
				var t = FindChild(o);
				var c = t ? t.GetComponent<IUIDropable>() : null;
				set_dropper(c);
			}
		}

		protected virtual void ClearRenderer()
		{
			// The remove hook runs while the renderer is still attached, and triggers are unhooked
			// before the object returns to the pool, so a reused instance keeps no listeners from
			// this item.
			if (renderer) {
				if (_tween != null) _tween.Release();
				_tween = null;
				OnRenderClear();
				set_clicker(null);
				set_dragger(null);
				set_dropper(null);

				
				GameObjectPool.Back(renderer.gameObject);

				renderer = null;
				_canvasGroup = null;
				focus = null;
				sound = null;
			}

			// Closure handlers are dropped even when no renderer was attached.
			if (_closureClick != null)
			{
				_closureClick.Dispose();
				_closureClick = null;
			}

			if (_stringClosure != null)
			{
				_stringClosure.Dispose();
				_stringClosure = null;
			}
		}

		[BlackList] 
		public virtual void Dispose()
		{

			// Also disposes the action, which for a disposable LuaItemAction releases its Lua
			// table.
			if (_eventListener != null)
			{
				_eventListener.RemoveAllListeners();
			}
			ClearRenderer();
			if (_action != null)
			{
				_action.Dispose();
				_action = null;
			}
		}

		private IItemAction _action;

		public override string ToString()
		{
			// Shows the renderer name while attached, otherwise the last instance name, plus the
			// id.
			return renderer ? "Cell:[" + renderer.name + "]" + _uuid : $"Cell[Null:{_pname}] :{_uuid}";
		}
	}
}
