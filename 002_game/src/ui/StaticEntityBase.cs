/*
 * A scene entity whose position is kept apart from its Transform. MoveTo only records a pending
 * position. Tick commits it and re-inserts the entity into the scene's area-of-interest index,
 * once a navigator exists for the entity's navLayer. Disposal removes the entity from the map and
 * entity managers and releases the component cache used by the obsolete lookup helpers.
 */
using UnityEngine;
using pure.ticker;
using pure.stateMachine.core;
using pure.utils.task;
using pure.utils.debug;
using pure.utils.mathTools;
using game.manager;
using game.utils;
using game.physic;
using UnityEngine.Rendering;
using pure.stateMachine.interfaces;
using game.ai.entity;
using System;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace game.ui
{
    public abstract class StaticEntityBase : Entity, ISceneObject
    {
        public game.mono.data.NearbyData nearbyData { get; set; }
        public Transform transform { get; }
        public Vector3 position { get; protected set; }
        public Vector3 localPosition { get { return position; } }
        public float radius { get; set; }
        public float height { get; set; }


        /// <summary>
        /// The Transform's current world position becomes the initial pending position.
        /// </summary>
        protected StaticEntityBase(Transform t):this(t,t.position)
        {
        }
        private ComponentCache _componentCache = new ComponentCache();
        protected StaticEntityBase(Transform t, Vector3 myPos)
        {
            transform = t;
            // The committed position keeps its default until the first Tick that finds a
            // navigator.
            _transformPosition = myPos;
            missionSymbol = -1;
        }
        #region override
        public override void Tick(double now)
        {
            if (!transform) return;
            // Once a navigator has been found, an unchanged pending position skips the work. After
            // MoveTo(p), the next Tick sees that p differs from position, commits it and
            // re-inserts the entity.
            if (_navScene != null && _transformPosition == position) return;//let the inaccuratable position skip recalc
            // Without a navigator for navLayer nothing is committed, so the attempt repeats on
            // every Tick.
            if (!EntityManager.TryGetNavigator(navLayer, out _navScene)) return;
            position = _transformPosition;
            SceneCenter.aoi.Insert(this);
        }
        public override void Initialize()
        {
        }
        #endregion

        #region move
        public float speed { get; set; }
        public float DistanceTo(IMovable tgt)
        {
            // The distance is measured on the two-component vector that ToVec2 builds from the
            // difference.
            return (tgt.position - position).ToVec2().magnitude;
        }
        /// <summary>
        /// Stores the new position; the next tick commits it and re-registers in the index.
        /// </summary>
        public void MoveTo(Vector3 coords)
        {
            _transformPosition = coords;
        }
        public Vector3 velocity { get; set; }
        public Vector3 preferVelocity { get; set; }
        public float maxSpeed { get; set; }
        public int triangle { get; set; }
        public short navLayer { get; set; }
        private IPhysicScene _navScene;
        private Vector3 _transformPosition;
        public IPhysicScene navScene { get { return _navScene; } }
        public IAoiBlock aoiblock { get; set; }
        public IAoi aoi { get { return SceneCenter.aoi; } }
        public pure.physic.PhysicStatus physicStatus { get; set; }
        public pure.physic.Movement movement { get; set; }
        public RvoData rvo { get; set; }
        #endregion
        #region map icon
        public int missionSymbol { get; set; }
        public IMapIconGenerator mapGenerator { get; set; }
        #endregion
        public EntityType entityType { get; set; }
        [Obsolete]
        public T GetComponentInChildren<T>()
        {
            // A destroyed or missing Transform yields default(T) without a cache lookup.
            return !transform ? default(T) : _componentCache.Get<T>(transform.gameObject);
        }
        [Obsolete]
        public System.Collections.Generic.IList<T> GetComponentsInChildren<T>()
        {
            return transform ? _componentCache.GetList<T>(transform.gameObject) : new T[0];
        }

        private void DisposeSelf()
        {
            MapManager.Remove(this);
            EntityManager.Remove<StaticEntityBase>(this);
            if(_componentCache != null)
            {
                _componentCache.Dispose();
                // Nulling the cache keeps a second disposal from disposing it again.
                _componentCache = null;
            }
        }
        protected override void DoDispose(bool disposing)
        {
            // The entity's own registrations are removed before the base disposal runs.
            DisposeSelf();
            base.DoDispose(disposing);
        }
    }
}
