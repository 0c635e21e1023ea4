/*
 * Base for game entities: it owns the per-entity collections, an IO adapter, position and
 * rotation, and cleanup on dispose. Each tick clears the operations, lets the IO adapter fill
 * them, updates buffs and relation, runs the controller, syncs position, updates auxiliaries and
 * flushes IO. Position is stored as _localpos. When the nav scene is dynamic, the world position
 * is derived from it through localToWorld each tick, so the entity follows a moving space. A
 * position change invalidates the cache, which reinserts the entity into the AOI during
 * update_renderer.
 */
using System;
using System.Collections.Generic;
using game.ai.entity.avatar;
using game.ai.firefx.interfaces;
using game.cam;
using game.lua;
using game.manager;
using pure.entity.interfaces;
using pure.stateMachine.core;
using pure.ticker;
using pure.utils.input;
using pure.utils.mathTools;
using pure.utils.task;
using XLua;
using UnityEngine;

namespace game.ai.entity
{
	[LuaCallCSharp]
	public abstract partial class ModelEntity : ComplexEntity, IModelEntity
	{
		public RenderCollection renderCollection{get;private set;}

		public AnimCollection animCollection{get;private set;}

		public ShaderCollection shaderCollection{get;private set;}

		public BuffCollection buffCollection{get;private set;}

		public HitCollection hitCollection{get;private set;}

		public BoneCollection boneCollection{get;private set;}

		public ActionCollection actionCollection{get;private set;}

		public ThinkCollection thinkCollection{get;private set;}

		public PropertyCollection propertyCollection{get;private set;}

		public AttackVOCollection attackCollection{get;private set;}

		public HitProofCollection hitProofCollection{get;private set;}

		public AntihitCollection antiHit{get;private set;}

		public OperationCollection operation{get;private set;}

		public TargetCollection targets{get;set;}

		public game.mono.data.ActionMode mode {get;set;}

		public EntityType entityType {get;set;}

		public game.mono.data.BuffControlMode buffMode{get{
			return buffCollection.mode;
		}}

		private IAuxIO _io;

		/// <summary>
		/// A swap calls Exit on the old adapter, then SetEntity and Enter on the new one; assigning
		/// the same adapter again does nothing.
		/// </summary>
		public IAuxIO io{get{
			return _io;
		}set{
			if(_io == value) return;
			if(_io != null) {
				_io.Exit();
			}
			_io = value;
			if(_io != null) {
				_io.SetEntity(this);
				_io.Enter();
			}
		}}

		private Relation _rawRelation;

		private Relation _relation;

		private bool _usingDynamicSpace;

		/// <summary>
		/// The setter writes only the raw relation. Reads return the effective value, which is
		/// copied in Initialize and recomputed each tick in update_buff.
		/// </summary>
		public Relation relation{get{
			return _relation;
		}set{
			_rawRelation = value;
		}}

		public virtual float speed{get;set;}

		public game.physic.IAoiBlock aoiblock { get; set; }

		public game.physic.IAoi aoi{get{
			return SceneCenter.aoi;
		}}
		public pure.physic.PhysicStatus physicStatus{get;set;}
		public pure.physic.Movement movement{get;set;}

		private IAux_Data _data;

		/// <summary>
		/// Looked up once from the attachments and cached, retrying while the lookup gives null.
		/// </summary>
		public IAux_Data data{get{
			return _data != null ? _data : (_data = base.GetAttach<IAux_Data>());
		}}
		public game.mono.data.NearbyData nearbyData{get;set;}
		public UnityEngine.Vector3 velocity{get;set;}
		public UnityEngine.Vector3 preferVelocity{get;set;}

		public float maxSpeed{get;set;}

		public int triangle {get;set;}

		public game.physic.IPhysicScene navScene {get; private set;}

		private pure.utils.task.InvalidateCache _invalidCache;

		public game.physic.RvoData rvo {get;set;}

		public bool active{get{
			return !isDisposed && data != null && data.active;
		}}

		public bool isHost {get {
			return this == SceneCenter.followTarget;
		}}

		public virtual Vector3 position {
			get {
				return _position;
			}
		}

		public Vector3 localPosition {
			get {
				return _localpos;
			}
		}

		public virtual float radius { get; set; }

		public float height { get; set; }

		public game.ui.IMapIconGenerator mapGenerator {get;set;}

		public bool interactive { get; set; }

		public bool visible { get; set; }

		public bool focusable { get; set; }

		public bool inView { get; set; }

		public int missionSymbol { get; set; }

		/// <summary>
		/// Replaced in Initialize by a generator seeded from this object's hash code.
		/// </summary>
		public System.Random randomSeed {get;private set;} = new System.Random();
		public float nextRandom {get{
			return (float)randomSeed.NextDouble();
		}}

		[XLua.BlackList]
		public pure.utils.events.simple.SimpleEvent<TouchEventType> mouseEvent {get;} = new pure.utils.events.simple.SimpleEvent<TouchEventType>();

		private IAuxPhysic _collider;

		public IAuxPhysic physic {get{
			return _collider != null ? _collider : (_collider = GetAttach<IAuxPhysic>());
		}}

		public bool isRendering {
			get {
				ensure_renderer();
				return _renderer != null && _renderer.rendering;
			}
		}

		/// <summary>
		/// triangle and missionSymbol start at -1 as "unset". Think and hit collections are
		/// attached as auxiliaries, while the other collections are plain fields.
		/// </summary>
		protected ModelEntity()
		{
			physicStatus = (pure.physic.PhysicStatus)(pure.physic.PhysicMode.UseGeometry | pure.physic.PhysicMode.UseCollide);
			triangle = -1;
			missionSymbol = -1;
			visible = true;

			_io = AuxIO_None.Default;
			
			targets = new TargetCollection(this);
			renderCollection = new RenderCollection();
			animCollection = new AnimCollection();
			shaderCollection = new ShaderCollection();
			boneCollection = new BoneCollection();
			actionCollection = new ActionCollection();
			operation = new OperationCollection();
			buffCollection = new BuffCollection().Set(this);
			hitProofCollection = new HitProofCollection().Set(this);
			attackCollection = new AttackVOCollection();
			propertyCollection = new PropertyCollection().Set(this);
			antiHit = new AntihitCollection(this);

			thinkCollection = base.Attach(new ThinkCollection());
			hitCollection = base.Attach(new HitCollection());
		}

		private short _navlayer = -1;
		[XLua.BlackList]
		public game.mono.manager.SceneEntity sceneControl {get{
			return game.mono.manager.SceneManager.current;
		}}
		/// <summary>
		/// Changing the layer finds its navigator. In a dynamic scene, the current world position
		/// and rotation are converted into that scene's local space; otherwise local equals world.
		/// </summary>
		public short navLayer {
			get { return _navlayer; }
			set {
				if(_navlayer == value) return;
				_navlayer = value;
				game.physic.IPhysicScene scene;
				navScene = EntityManager.TryGetNavigator(value, out scene) ? scene : null;
				if(navScene != null && navScene.dynamic) {
					_usingDynamicSpace = true;
					_localpos = navScene.worldToLocal.MultiplyPoint(_position);
					_localrot = get_local_rotate(_rotate);
				} else {
					_usingDynamicSpace = false;
					_localpos = _position;
					_localrot = _rotate;
				}
			}
		}

		/// <summary>
		/// Passes the Euler angles through worldToLocal as a vector and rebuilds a rotation from
		/// the result; outside dynamic space it returns the input unchanged.
		/// </summary>
		private Quaternion get_local_rotate(Quaternion val)
		{
			if(!_usingDynamicSpace) return val;
			var euler = val.eulerAngles;
			euler = navScene.worldToLocal.MultiplyVector(euler);
			return Quaternion.Euler(euler);
		}

		public override void Initialize()
		{
			int seed = this.GetHashCode();
			randomSeed = new System.Random(seed);
			_relation = _rawRelation;
		}

		/// <summary>
		/// Returns 0 when no IAux_Relation is attached.
		/// </summary>
		public Relation GetRelationTo(IModelEntity target)
		{
			var rel = base.GetAttach<IAux_Relation>();
			return (Relation)(rel != null ? (int)rel.GetRalationTo(target) : 0);
		}

		public virtual void OnInitialized()
		{
		}
		
		[System.NonSerialized]
		private UnityEngine.Vector3 _localpos;

		private Vector3 _position = Vector3.zero;
		
		public float localOrient {get {
			return _localrot.eulerAngles.y;
		}}
		private Quaternion _rotate;
		public Quaternion rotate {
			get {
				return _rotate;
			}
			set {
				if(_rotate == value) return;
				_rotate = value;
				_orientation = _rotate.eulerAngles.y;
				_localrot = get_local_rotate(value);
			}
		}
		private float _orientation;
		/// <summary>
		/// Changes under 0.001 are ignored. The raw value is kept, but the rotation uses the
		/// wrapped angle, e.g. 370 stores 370 and rotates by Euler(0,10,0).
		/// </summary>
		public float orientation{get{
			return _orientation;
		}set{
			if(Mathf.Abs(_orientation - value) < 0.001f) return;
			_orientation = value;
			value = Mathf.Repeat(value, 360f);
			_rotate = Math.Abs(value) < 0.00001f ? Quaternion.identity : Quaternion.Euler(0f, value, 0f);
			_localrot = get_local_rotate(_rotate);
		}}
		private Quaternion _localrot;

		private float _scale = 1f;
		/// <summary>
		/// Changes of 0.0001 or less are ignored.
		/// </summary>
		public float scale {
			get { return _scale; }
			set {
				if (Mathf.Abs(_scale - value) > 0.0001f) {
					_scale = value;
				}
			}
		}

		/// <summary>
		/// The operations are cleared before IO fills them. After the controller, a disposed entity
		/// stops, and disposeAtEndFrame disposes only after IO has flushed.
		/// </summary>
		public override void Tick(double now)
		{
			operation.time = time;
			operation.Clear();
			_io.Tick(now);

			update_buff();

			UpdateController(now);

			if (isDisposed) return;
			update_renderer();
			UpdateAuxiliary(now);
			_io.Flush();
			if (disposeAtEndFrame)
			{
				Dispose();
			}
		}

		private void update_buff()
		{
			buffCollection.Update();
			// A non-zero relation from buffs overrides the raw relation; zero falls back to it.
			_relation = (int)buffCollection.relation != 0 ? buffCollection.relation : _rawRelation;
		}

		private void update_renderer()
		{
			ensure_renderer();

			updata_local_position();

			// The AOI is updated only when the position changed this tick; the cache is then reset
			// for the next tick.
			if (_invalidCache.IsInvalidate(InvalidateType.Position))
			{
				if (aoi != null) aoi.Insert(this);
			}
			_invalidCache.Clear();
		}

		/// <summary>
		/// Recomputes the world position from the local one, so an entity standing in a moving nav
		/// space gets a new world position without MoveTo.
		/// </summary>
		private void updata_local_position()
		{
			if(!_usingDynamicSpace) return;
			var pos = navScene.localToWorld.MultiplyPoint(_localpos);
			if(pos != _position) {
				_position = pos;
				_invalidCache.Invalidate(InvalidateType.Position);
			}
		}

		public void LookAt(Vector3 pos)
		{
			if(pos == position) return;
			orientation = VectorMath.CalcOrientation(pos - position);
		}

		public void LookAt(game.physic.IMovable target)
		{
			LookAt(target.position);
		}

		/// <summary>
		/// Drops the cached renderer if it is the one being detached, so ensure_renderer looks it
		/// up again.
		/// </summary>
		public override T Detach<T>(T aux)
		{
			IModelRenderer m = aux as IModelRenderer;
			if(m == _renderer) {
				_renderer = null;
			}
			return base.Detach(aux);
		}

		private IModelRenderer _renderer;

		private void call_luadispose()
		{
			BridgeCallLua.Dispose(this);
		}

		/// <summary>
		/// Lua cleanup runs only when disposing is true; global references to this entity are
		/// cleared in either case.
		/// </summary>
		private void dispose_self(bool disposing)
		{
			if(disposing)
			{
				call_luadispose();
			}
			if(SceneCenter.followTarget == this)
			{
				SceneCenter.followTarget = null;
			}
			if(EntityManager.entityUnderMouse == this) EntityManager.entityUnderMouse = null;
			if(SceneCenter.camCtrl != null) SceneCenter.camCtrl.RemoveFollower(this);
			
			if (aoiblock != null)
			{
				lock (aoiblock)
				{
					aoiblock.Remove(this);
				}
			}

			game.ui.MapManager.Remove(this);
		}

		private void ensure_renderer()
		{
			if (_renderer == null)
			{
				_renderer = GetAttach<IModelRenderer>();
			}
		}

		/// <summary>
		/// Coordinates are in nav-local space when the space is dynamic, otherwise in world space.
		/// NaN input is logged and ignored.
		/// </summary>
		public void MoveTo(Vector3 coords)
		{
			if(VectorMath.IsNaN(coords)) {
				pure.utils.debug.GlobalLogger.Error(string.Format("can not set position {0} to {1}", coords, name));
				return;
			}
			if(_localpos == coords) return;
			_localpos = coords;
			var pos = _usingDynamicSpace ? navScene.localToWorld.MultiplyPoint(_localpos) : _localpos;
			if(pos != _position) {
				_position = pos;
				_invalidCache.Invalidate(InvalidateType.Position);
			}
		}

		/// <summary>
		/// Gap between edges: e.g. centres 5 apart with radii 1 and 0.5 gives 3.5; overlap gives 0.
		/// </summary>
		public float DistanceTo(game.physic.IMovable tgt)
		{
			if(tgt == this) return 0f;
			float dist = VectorMath.ToVec2(tgt.position - position).magnitude;
			dist -= (tgt.radius + radius);
			if(dist < 0f) dist = 0f;
			return dist;
		}

		public T GetComponentInChildren<T>()
		{
			ensure_renderer();
			return _renderer == null ? default(T) : _renderer.GetComponentInChildren<T>();
		}

		public IList<T> GetComponentsInChildren<T>()
		{
			ensure_renderer();
			// Returns an empty array rather than null when there is no renderer.
			return _renderer == null ? new T[0] : _renderer.GetComponentsInChildren<T>();
		}

		protected override void DoDispose(bool disposing)
		{
			dispose_self(disposing);
			base.DoDispose(disposing);
		}
	}

	public sealed class CharacterEntity : ModelEntity
	{
		public override void OnInitialized()
		{
		}
	}

	public class NativeEntity : ModelEntity
	{
		public override void OnInitialized()
		{
		}
	}

	class TreeActCache
	{
		internal game.ai.scenetree.SceneActRunner_Normal runner;
		internal Vector3 position;
		/// <summary>
		/// Exits the runner if one is set, then drops it, so calling Exit again does nothing.
		/// </summary>
		internal void Exit()
		{
			if(runner != null) {
				runner.Exit();
			}
			runner = null;
		}
	}
}
