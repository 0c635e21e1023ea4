/*
 * Keeps one map icon for each scene object listed by MapManager and places every visible icon on
 * the map each tick. On enable it builds icons for the current entity list and then follows add,
 * remove and clear notifications. On disable it unsubscribes and exits every icon. An icon comes
 * from the entity's own generator or, if there is none, from the first configured symbol whose
 * type flags overlap the entity type. Tick, which MapControl_Dll calls on its IMapControl
 * children, converts each entity's world position to map space, subtracts the shared offset, and
 * with camFollow clamps it to this rect's circle or box.
 */
using game.ai.entity;
using pure.ticker;
using pure.ui;
using pure.utils.mathTools;
using System;
using System.Collections.Generic;
using game.manager;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.refactor.attributes;


namespace game.ui {
	[RequireComponent(typeof(RectTransform))]
	public abstract class MapContainer_Dll : UIBehaviour, IMapControl ,ITicker
	{
		[SerializeField] private MapSymbol[] _defineSymbols = new MapSymbol[0];
		/// <summary>
		/// Keyed by scene object. add_item skips entities already present, so a duplicate Add
		/// notification makes no second icon.
		/// </summary>
		private Dictionary<ISceneObject, IMapIcon> _renderers = new Dictionary<ISceneObject, IMapIcon>();
		[SerializeField]
		private RectTransform     _container = null;
		public RectTransform container { get { return _container; } }
		public MapSize sizeType { get { return _control ? _control.sizeType : default(MapSize); } }
		[SerializeField] private MapControl_Dll _control;
		public  bool                            camFollow = true;

		protected ImageShape shape { get { return _control ? _control.shape : ImageShape.Round; } }

		private RectTransform _rectTransform;
		public RectTransform rectTransform { get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); } }

		protected override void OnEnable() {
			base.OnEnable();
			
			if(!_control) {
				_control = GetComponentInParent<MapControl_Dll>();
			}
			
			// Existing entities get icons before the subscription, so objects added before this
			// enable are still shown.
			foreach (var en in MapManager.entityList) {
				add_item(en);
			}
			MapManager.AddListener(on_entity_change);
		}

		private void on_entity_change(ISceneObject en, int act) {
			switch((MapManager.Action)act) {
				case MapManager.Action.Add:
					add_item(en);
					break;
				case MapManager.Action.Remove:
					remove_item(en);
					break;
				case MapManager.Action.Clear:
					clear_items();
					break;
				default:
					break;
			}
		}

		private void add_item(ISceneObject en) {
			if(!_renderers.ContainsKey(en)) {
				//生成自定义渲染代理
				IMapIcon image;
				if(en.mapGenerator != null) {
					image = en.mapGenerator.Create(this, en);
				} else {
					image = create_default_item(en);
				}
				// A null icon, from no generator and no matching symbol, leaves the entity
				// unregistered, so a later Add tries again.
				if(image != null) {
					_renderers.Add(en,image);
					image.Enter();
				}
			}
		}

		private void remove_item(ISceneObject en) {
			if(_renderers.TryGetValue(en, out var image)) {
				image.Exit();
				_renderers.Remove(en);
			}
		}

		private void clear_items() {
			foreach(var item in _renderers.Values) {
				item.Exit();
			}
			_renderers.Clear();
		}

		private IMapIcon create_default_item(ISceneObject en) {
			return tryget(en.entityType, out var symbol) ? symbol.Create(this, en) : null;
		}

		public void Tick(double now) {
			if(!isActiveAndEnabled) return;
			if(!(SceneCenter.followTarget is IModelEntity followEntity)) {
				return;
			}
			//地图可用理论区域
			var rect = rectTransform.rect;
			var   size       = rect.size;
			var   pivot      = rectTransform.pivot;
			// Puts the rect origin at -size*pivot so coordinates are pivot-relative: 200x100 with
			// pivot (0.5,0.5) spans (-100,-50) to (100,50), with center (0,0).
			rect.position = -Vector2.Scale(size, pivot);
			var center = rect.center;
			// Half the shorter side, so a 200x100 map gives radius 50.
			var radius = Mathf.Min(size.x, size.y) * 0.5f;
			foreach(var kvp in _renderers) {
				var en = kvp.Key;
				var image = kvp.Value;
				//更新渲染状态
				bool display = image.UpdateNow(now, followEntity);
				if(!display) continue;
				if(image.rotatable && en is IRotatable rotatable) {
					image.rectTransform.eulerAngles = new Vector3(0, 0, 180 - rotatable.orientation);
				}
				// An entity is skipped when the control has no camera setting to map with.
				if(!_control.TryWorld2Map(en.position, out var img_pos)) {
					continue;
				}
				if(camFollow) {
					img_pos -= offset;
					if(shape == ImageShape.Round) {
						// Round maps keep icons within radius of the pivot: (80,0) with radius 50
						// becomes (50,0).
						img_pos = Vector2.ClampMagnitude(img_pos, radius);
					} else if(RectMath2F.Interset(rect, center, img_pos, out var clamp)) {
						img_pos = clamp;
					}
					var ia    = image.rectTransform.anchorMin;
					// anchoredPosition is measured from the icon's anchor, so the pivot-relative
					// point is shifted by size*(pivot-anchorMin). With pivot (0.5,0.5), an icon
					// anchored at (0,0) in a 200x100 map gets a shift of (100,50).
					var delta = Vector2.Scale(size, pivot - ia);
					img_pos                     += delta;
					image.rectTransform.anchoredPosition = img_pos;
				} else {
					img_pos -= offset;
					var aiv = image.rectTransform.anchorMin;
					// Without follow there is no clamping, and the position is shifted by
					// -size*anchorMin.
					var aiv1 = Vector2.Scale(size, -aiv);
					img_pos                     += aiv1;
					image.rectTransform.anchoredPosition = img_pos;
				}
			}
		}

		bool tryget(EntityType t, out MapSymbol symbol) {
			for (int i = 0; i < _defineSymbols.Length; i++) {
				var s = _defineSymbols[i];
				// The first symbol sharing any flag bit with the entity type wins, so array order
				// sets priority.
				if((s.type & t) == 0) continue;
				symbol = s;
				return true;
			}
			symbol = null;
			return false;
		}

		public Vector2 offset { get; set; }
		public virtual void OnSceneChange() {
		
		}

		protected override void OnDisable() {
			// Unsubscribing before clearing keeps a late notification from refilling the emptied
			// dictionary.
			MapManager.RemoveListener(on_entity_change);
			clear_items();
			base.OnDisable();
		}
	}
}
