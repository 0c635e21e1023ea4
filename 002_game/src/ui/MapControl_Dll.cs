/*
 * Links the map to the active camera control, holds the scale between camera map units and UI
 * units, and drives the map's IMapControl children. Each Update, once a camera control and follow
 * target exist, it adopts the current control; only a changed control redraws the sprite,
 * recomputes scale and notifies children. It then ticks every child and centers the scroll view on
 * the follow target once after each enable, size change or control change. TryWorld2Map multiplies
 * by scale and TryMap2World divides by it, so they invert each other, and both fail while no
 * control is set.
 */
using game.cam;
using game.manager;
using pure.ticker;
using pure.ui;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.refactor.attributes;

namespace game.ui {

	/// <summary>
	/// Pairs size flags with a zoom factor that the inspector limits to 0.05–2. The defaults cover
	/// both Big and Small at zoom 1.
	/// </summary>
	[Serializable]
	public struct MapZoom {
		[EnumFlag] public MapSize type;
		[Range(0.05f, 2)] public float  zoom;

		public MapZoom(MapSize t = MapSize.Big | MapSize.Small, float z = 1) {
			type     = t;
			zoom = z;
		}
	}

	public abstract class MapControl_Dll : UIBehaviour {
		public ImageShape      shape;
		public ScrollRect_Dll scroll;

		/// <summary>
		/// Collected once, on the first enable.
		/// </summary>
		private             IMapControl[] _children;
		/// <summary>
		/// Cleared whenever centering is needed again; auto_centeralize sets it so centering runs
		/// once per reset.
		/// </summary>
		[NonSerialized] private bool          _centralized;
		public              MapSize        sizeType = MapSize.Small;
		public              float          scale { private set; get; }

		[TypeLimite(typeof(UIBehaviour), typeof(IImage))]
		[SerializeField]
		private Component _image;

		public Sprite GetSprite() {
			return camSetting?.GetMap();
		}

		public float GetImageScale() {
			return camSetting != null ? camSetting.GetImageScale(sizeType) : 1;
		}

		public ICameraControl camSetting { private set; get; }

		protected override void OnEnable() {
			base.OnEnable();
			if(_children == null) {
				_children = GetComponentsInChildren<IMapControl>();
			}
			if(!_image) {
				_image = GetComponentInChildren(typeof(IImage));
			}
			if(SceneCenter.camCtrl != null && SceneCenter.followTarget != null) {
				set_control(SceneCenter.camCtrl);
			}
			_centralized = false;
		}

		protected override void OnRectTransformDimensionsChange() {
			_centralized = false;
		}

		protected void Update() {
			if(!isActiveAndEnabled) return;
			if(SceneCenter.camCtrl == null || SceneCenter.followTarget == null) return;
			set_control(SceneCenter.camCtrl);
			var                      now = SystemTime.GetTime();
			
			for (int i = 0; i < _children.Length; i++) {
				_children[i].Tick(now);
			}
			auto_centeralize();
		}

		void set_control(ICameraControl c) {
			// The reference check makes this a no-op on every frame where the control has not
			// changed.
			if(camSetting == c) return;
			camSetting = c;
			// Scale uses sizeType as it is at the moment the control changes.
			scale       = camSetting.GetCoordiatorScale(sizeType);
			draw_map();
			for (int i = 0; i < _children.Length; i++) {
				_children[i].OnSceneChange();
			}
			_centralized = false;
		}

		void auto_centeralize() {
			if(!scroll||camSetting==null) {
				return;
			}
			var entity = SceneCenter.followTarget;
			if(entity == null) return;
			if(_centralized) {
				return;
			}
			// The flag is set before the conversion, so a failed conversion is not retried until
			// the next reset.
			_centralized = true;
			if(!TryWorld2Map(entity.position, out var pos)) {
				return;
			}
			var srect     = GetComponent<RectTransform>().rect;
			var viewRect  = scroll.viewport.rect;
			// Subtracting half the viewport puts the target at the viewport center.
			pos -= viewRect.size * .5f;

			var rect = scroll.viewport.rect;
			// Gives the scrollable range per axis. Example: content 1000 wide, viewport 200,
			// target at map x 500 gives (500-100)/800 = 0.5.
			var cmpSize = srect.size - rect.size;
			// An axis where content and viewport are the same size has nothing to scroll; it
			// stays at 0.
			cmpSize.x              =  cmpSize.x != 0 ? pos.x / cmpSize.x : 0;
			cmpSize.y              =  cmpSize.y != 0 ? pos.y / cmpSize.y : 0;
			scroll.normalizedPosition = cmpSize;
		}

		void draw_map() {
			if(!_image) return;
			if(camSetting == null) return;
			var map = camSetting.GetMap();
			((IImage)_image).sprite = map;
		}

		internal void SetOffset(Vector2 off) {
			for (int i = 0; i < _children.Length; i++) {
				_children[i].offset = off;
			}
		}

		public bool TryWorld2Map(Vector3 world, out Vector2 screen) {
			if(camSetting != null) {
				screen =  camSetting.World2Map(world);
				screen *= scale;
				return true;
			} else {
				screen = Vector2.zero;
				return false;
			}
		}
		public bool TryMap2World(Vector2 screen, out Vector3 world)
		{
			if(camSetting != null)
			{
				// Example: scale 2 turns map (40,20) into camera map (20,10).
				screen /= scale;
				world =  camSetting.Map2World(screen);
				return true;
			}
			else {
				world = Vector2.zero;
				return false;
			}
		}
	}
}
