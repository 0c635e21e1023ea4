/*
 * Provides the shared lifecycle for child models hosted by a ComplexRenderer. Enter binds the
 * parent, entity and root transform and marks every invalidate type. Each Tick reports camera
 * enter and exit, runs the subclass's OnTick and then repositions the model. A child can lean on a
 * sibling whose support list holds its requireBone: it then follows that sibling's bone, either
 * parented to it or copying its world position, and re-attaches whenever the sibling raises its
 * model-change event. Subclasses set model, call Invoke when it changes and use the invalidate
 * helpers to schedule rebuilds.
 */
using System;
using System.Linq;

using game.ai.entity.avatar;

using pure.utils.color;
using pure.utils.events.simple;
using pure.utils.task;
using pure.utils.memory;

using pure.scene.asset;

using UnityEngine;

namespace game.ai.entity {
	public abstract class ChildRendererCore : IChildRenderer {

		public BoneBundleMode boneMode;
		public string requireBone;

		private SimpleEvent _modelChangeEvent = new SimpleEvent();


		private GameObject _model;

		private InvalidateCache _invalidator;

		private IChildRenderer _supportRenderer;
		private FbxBone_Dll _supportBone;
		private Transform _supportBoneTransform;
		
		private bool _inview;

		public abstract ColorMatrix colorTransform { get; set; }

		protected abstract void OnTick( ref ChildContext ctx );
		
		private static void set_transform_parent( Transform self, Transform p ) {
			if ( self.parent == p ) return;
			self.SetParent( p );
		}

		public bool isPhysicSupport {
			get { return ( setting & ChildRendererSetting.Collider ) != 0; }
		}

		protected bool instantLoad {
			get { return ( setting & ChildRendererSetting.InstantLoad ) != 0; }
		}

		#region override by constructor

		
		public int index { get; set; }
		public string name { get; set; }
		public string[] support { get; set; }

		public ChildRendererSetting setting { get; set; }

		

		#endregion


		protected ComplexRenderer parent { get; private set; }

		public GameObject model {
			get { return _model; }
			// Setting the model also caches its transform, or null when there is no model, and all
			// positioning code reads that cached transform.
			protected set {
				if ( _model != value ) {
					_model = value;
					transform = _model ? _model.transform : null;
				}
			}
		}

		public virtual bool isOff {
			get { return !model; }
		}

		public Vector3 GetPosition() {
			return transform ? transform.localPosition : Vector3.zero;
		}

		public void SetPosition( Vector3 val ) {
			if ( transform ) {
				transform.localPosition = val;
			}
		}


		public bool updateLocked { get; set; }


		public bool stopSupport { get; protected set; }

		public int namehash { get; private set; }
		protected Transform transform { get; private set; }

		protected Transform root { get; private set; }
		protected IModelEntity entity { get; private set; }


		public void Enter( ComplexRenderer p ) {
			
			parent = p;
			entity = parent.entity;
			root = p.model.transform;
			
			visible = true;
			
			// Casting -1, which has every bit set, flags all invalidate types, so subclasses see
			// everything as dirty on their first tick.
			_invalidator.Invalidate( (InvalidateType)( -1 ) );

			namehash = RenderCollection.StringToInt( name );

			OnEnter();
		}

		protected virtual void OnEnter() {
		}
		

		public bool visible { get; set; }

		public virtual void OnEnterCamera(  ) {
		}

		public virtual void OnExitCamera(  ) {
		}


		void IChildRenderer.Tick( ref ChildContext ctx ) {


			// Camera callbacks fire only when entity.inView changes, not on every tick.
			update_renderbility();

			OnTick( ref ctx );


			update_transform();
		}



		private void update_renderbility() {
			bool temp = entity.inView;
			if ( temp != _inview ) {
				_inview = temp;
				if ( temp ) {
					OnEnterCamera();
				}else {
					OnExitCamera();
				}
			}
		}
		


		private void update_transform() {
			
			// Skipped while locked or while the supporting sibling has stopped support, which
			// leaves the model where it is.
			if ( updateLocked ) return;
			if ( _supportRenderer != null && _supportRenderer.stopSupport ) return;
    			
			if ( !transform || boneMode == BoneBundleMode.None ) return;

			switch ( boneMode ) {
				case BoneBundleMode.None:
				case BoneBundleMode.Transform:
					transform.localPosition = Vector3.zero;
					break;
				// Position mode tracks the bone's world position on every tick without parenting;
				// with no bone, the model sits at its root origin.
				case BoneBundleMode.Position:
					
					if ( _supportBoneTransform ) {
						transform.position = _supportBoneTransform.position;
					}else {
						transform.localPosition = Vector3.zero;
					}
					break;	
			}
		}


		bool IChildRenderer.onRoot {
			get { return transform && transform.parent == root; }
		}

		protected virtual void RemoveModel() {
			GameObject cache = model;
			model = null;
			Invoke();
			if ( cache ) GameObjectPool.Back( cache );
		}


		FbxBone_Dll IChildRenderer.FindBone( string bone ) {
			return model ? GameObjectUtils.FindBone< FbxBone_Dll >( model, bone ) : null;
		}
		
		void IChildRenderer.ConnectTo( IChildRenderer sibling ) {

			// A child with no bone mode, or whose sibling does not offer requireBone, stays
			// unconnected and keeps its root placement.
			if ( sibling == this || boneMode == BoneBundleMode.None ) return;

			if ( !sibling.support.Contains( requireBone ) ) return;

			_supportRenderer = sibling;
			_supportBone = _supportRenderer.FindBone( requireBone );
			_supportRenderer.AddListener( on_supporter_update );

			on_supporter_update();
		}


		private void on_supporter_update() {
			
			// Any update lock is lifted each time the supporter changes. An invisible supporter
			// yields no bone, and AttachToBone treats that as attaching to the root.
			updateLocked = false;
			
			if ( boneMode == BoneBundleMode.None || _supportRenderer == null ) return;

			_supportBone = _supportRenderer.visible ? _supportRenderer.FindBone( requireBone ) : null;
			_supportBoneTransform = _supportBone != null && _supportBone ? _supportBone.transform : null;

			AttachToBone();
		}


		protected void AttachToBone() {
			
			// When the supporter has stopped support, the model is still reparented but keeps its
			// current local pose.
			bool active = _supportRenderer == null || !_supportRenderer.stopSupport;
			
			if ( !transform ) return;

			if ( !_supportBoneTransform || boneMode == BoneBundleMode.None ) {
				set_transform_parent( transform, root );
					
				if ( active ) {
					transform.localPosition = Vector3.zero;
					transform.localEulerAngles = Vector3.zero;
					transform.localScale = Vector3.one;
				}
			} else if ( boneMode == BoneBundleMode.Transform ) {
				set_transform_parent( transform, _supportBoneTransform );
				if ( active ) {
					transform.localPosition = Vector3.zero;
					transform.localEulerAngles = Vector3.zero;
					transform.localScale = Vector3.one;
				}
			} else if ( boneMode == BoneBundleMode.Position ) {
				set_transform_parent( transform, root );
				if ( active ) {
					// The model stays under root and only the world position is copied; rotation
					// and scale are left as they are.
					transform.position = _supportBoneTransform.position;
				}
			}

		}

		public virtual void Exit( ) {
			// The model is removed first, so listeners receive the final change notification
			// before all of them are dropped.
			RemoveModel();

			if ( _supportRenderer != null ) {
				_supportRenderer.RemoveListener( on_supporter_update );
				_supportRenderer = null;
			}

			_modelChangeEvent.RemoveAllListeners();
		}

		public void RemoveAllListeners() {
			_modelChangeEvent.RemoveAllListeners();
		}

		public void AddListener( Action action ) {
			_modelChangeEvent.AddListener( action );
		}

		public void RemoveListener( Action action ) {
			_modelChangeEvent.RemoveListener( action );
		}


		protected void Invoke() {
			_modelChangeEvent.Invoke();
		}


		protected void Invalidate( InvalidateType type  ) {
			_invalidator.Invalidate( type );
		}


		protected bool IsInvalidate( InvalidateType type  ) {
			return _invalidator.IsInvalidate( type );
		}


		protected void Validate() {
			_invalidator.Clear();
		}


	}
}
