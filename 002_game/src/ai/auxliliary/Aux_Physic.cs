/*
 * Holds an entity's physical profile, read from a model GameObject: collider, animator, radius and
 * height, a per-mode speed table, weight, collide level, orientation interpolation, hit timing and
 * punch settings. ChangeModel needs SetEntity to have run first, because it writes radius, height,
 * speed and rvo onto the entity and tags each cylinder wall with the entity's id and triangle.
 * TryGetSpeed picks a speed entry for an action mode, by weighted random choice when several
 * entries match. On each tick where the entity's physics status is nonzero, the walls are
 * refreshed with the current triangle and mode.
 */
using System;
using System.Collections.Generic;
using game.ai.entity;
using game.ai.entity.handler.punch;
using game.ai.personality.message;
using game.cam;
using game.manager;
using game.mono.data;
using game.physic;
using pure.database.structure;
using pure.entity.interfaces;
using pure.physic;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.auxliliary
{
    public class Aux_Physic : IAuxPhysic, IAuxInternalTick
    {
        #region 变量 
        public Collider collider { get; private set; }

        public Animator animator { get; private set; }

        public IList<CollideWall> cylinders
        {
            get { return this._cylinders; }
        }

        public float orientInterpolate { get; set; }

        /// <summary>
        /// Clamped at zero, so an extra decrement leaves the count at 0 instead of going negative.
        /// </summary>
        public int orientIntepolateLockCount
        {
            get { return this._orientlockcount; }
            set
            {
                if (value < 0) value = 0;
                this._orientlockcount = value;
            }
        }

        private int _orientlockcount;

        public float weight { get; set; }

        public float collideLevel { get; set; }

        public HitAnimationTime hitTime { get; private set; }

        public IPunchSetting punch { get; private set; }

        private List<CollideWall> _cylinders = new List<CollideWall>();

        /// <summary>
        /// Starts as the shared empty buffer, so TryGetSpeed finds no entries until a model with
        /// physics data is loaded.
        /// </summary>
        private SpeedData[] _speedData = ZeroBuffer<SpeedData>.Buffer;

        /// <summary>
        /// Base speed from the physics data, used by TryGetSpeed to build its fallback entry when
        /// no entry matches the mode.
        /// </summary>
        private float _speed;

        protected IModelEntity entity { get; private set; }

        #endregion 

        void IAuxiliary.SetEntity(IEntity en)
        {
            this.entity = (IModelEntity) en;
        }

        void IAuxiliary.Enter()
        {
        }

        /// <summary>
        /// Only a capsule along Y (direction 1) supplies radius and height directly. Any other
        /// collider uses its world bounds: a 1.2 x 2 x 0.8 box gives r = 0.6 and h = 2. With no
        /// collider, r = 0.2 and h = 2 are used.
        /// </summary>
        public void ChangeModel(GameObject o)
        {
            collider = o.GetComponentInChildren<Collider>();
            animator = o.GetComponentInChildren<Animator>();

            float r, h;
            var capsule = collider as CapsuleCollider;
            if (capsule && capsule != null && capsule.direction == 1)
            {
                r = capsule.radius;
                h = capsule.height;
            }
            else if (collider)
            {
                Bounds bd = collider.bounds;
                Vector3 sz = bd.size;
                r = Mathf.Max(sz.x, sz.z) * 0.5f;
                h = sz.y;
            }
            else
            {
                h = 2;
                r = 0.2f;
            }

            entity.radius = r;
            entity.height = h;

            // Without PhysicData_Dll, speed, weight and interpolation are zeroed and the speed
            // table is emptied, but collideLevel and entity.rvo keep whatever values they already
            // held.
            var phy = o.GetComponentInChildren<PhysicData_Dll>();
            if (phy)
            {
                entity.speed = phy.speed;
                entity.rvo = phy.rvoData;
                collideLevel = phy.collideLevel;
                weight = phy.weight;
                _speedData = phy.speedData;
                _speed = phy.speed;
                orientInterpolate = phy.orientInterpolate;
                hitTime = phy.hitTime;
            }
            else
            {
                entity.speed = 0;
                orientInterpolate = 0;
                _speed = 0;
                weight = 0;
                hitTime = HitAnimationTime.Default;
                _speedData = ZeroBuffer<SpeedData>.Buffer;
            }

            // Looked up on the root object only, not on its children, and falls back to the shared
            // default punch.
            punch = o.GetComponent<IPunchSetting>() ?? DefaultPunch.Default;
            var cylinderSector = o.GetComponentInChildren<AirCylinder_Dll>();

            // Cleared on every model change so walls from the previous model are not kept. Units
            // without a transform are skipped, and each kept wall carries the collide level as its
            // weight.
            _cylinders.Clear();
            if (cylinderSector)
            {
                foreach (var w in cylinderSector.units)
                {
                    if (!w.transform) continue;

                    w.type = CollideWall.HostType.Entity;
                    w.triangle = entity.triangle;
                    w.entityId = entity.id;
                    w.weight = collideLevel;
                    w.UpdatePosition();
                    _cylinders.Add(w);
                }
            }
        }

        /// <summary>
        /// Gathers the entries for this mode into a pooled list that the using block hands back. It
        /// returns false and builds an entry from _speed, with speedMode 0, when nothing matches.
        /// </summary>
        public bool TryGetSpeed(ActionMode mode, out SpeedData speed)
        {
            using (RecycleListVO<SpeedData> _ = default(RecycleListVO<SpeedData>))
            {
                List<SpeedData> selection = _.list;
                bool found;

                for (int i = 0; i < _speedData.Length; i++)
                {
                    if (_speedData[i].mode == mode)
                    {
                        selection.Add(_speedData[i]);
                    }
                }

                if (selection.Count > 1)
                {
                    //带权概率
                    float tw = 0;
                    for (int i = 0; i < selection.Count; i++)
                    {
                        tw += selection[i].weight;
                    }

                    float cursor = 0;
                    // Example: weights 1 and 3 give tw = 4, and a random 0.5 gives number 2. Entry
                    // 0 fails (2 < 1 is false) and cursor becomes 1. Entry 1 passes (2 < 4), so it
                    // is chosen. Presetting selection[0] covers the case where the loop never
                    // breaks.
                    speed = selection[0];
                    var number = this.entity.nextRandom * tw;
                    for (int i = 0; i < selection.Count; i++)
                    {
                        float w = selection[i].weight;
                        if (number < w + cursor)
                        {
                            speed = selection[i];
                            break;
                        }
                        else
                        {
                            cursor += w;
                        }
                    }

                    found = true;
                }
                else if (selection.Count == 1)
                {
                    speed = selection[0];
                    found = true;
                }
                else
                {
                    speed = new SpeedData()
                    {
                        speed = _speed,
                        mode = mode,
                        speedMode = 0,
                    };
                    found = false;
                }

                return found;
            }
        }

        /// <summary>
        /// Uses the entity's current action mode.
        /// </summary>
        public bool TryGetSpeed(out SpeedData speed)
        {
            return TryGetSpeed(this.entity.mode, out speed);
        }

        void ITicker.Tick(double now)
        {
            // When the status is 0 the walls are not updated, so they keep their last positions
            // and mode.
            var mode = (PhysicMode) entity.physicStatus;
            if (mode == 0)
            {
                return;
            }

            for (int i = 0; i < _cylinders.Count; i++)
            {
                var w = _cylinders[i];
                w.triangle = this.entity.triangle;
                w.rvo = mode;
                w.UpdatePosition();
            }
        }

        void IAuxiliary.Exit()
        {
        }
    }
}
