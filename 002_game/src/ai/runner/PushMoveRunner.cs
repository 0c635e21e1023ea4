/*
 * Moves an entity step by step toward a destination that a callback supplies on each update,
 * sliding it through the navigation scene and pushing overlapping neighbours apart, while
 * optionally driving the running animation and facing. A caller configures it with the fluent
 * setters, calls Enter once, calls Update with the current time every frame, may call Pause, and
 * calls Exit to release the entity. Update computes a direction, do_move turns elapsed time into a
 * step length, advance asks the scene for a pushed position, and calc_collide resolves overlaps
 * before the entity is moved.
 */
using System;
using game.ai.auxliliary;
using game.ai.entity;
using game.manager;
using game.mono.data;
using game.physic;
using pure.physic;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.utils.timeScale;
using pure.utils.tween;
using pure.utils.tween.calc;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;


namespace game.ai.runner
{
    public class PushMoveRunner
    {
        bool _updateAnim;
        /// <summary>
        /// -1 means no step time is recorded. The first valid Update then sets it to now, so the
        /// first step has zero length instead of spanning the time since Enter or Pause.
        /// </summary>
        double _advanceTime = -1;
        double _prevMoveTime;
        bool _runingMode;
        SpeedSource _source = new SpeedSource();
        bool _updateOrient =  true;
        IModelEntity _entity;
        GetDestinyCallBack _getDestinyCallBack;

        public PushMoveRunner SetUpdateAnimator(bool val)
        {
            _updateAnim = val;
            return this;
        }

        public PushMoveRunner SetUpdateOrient(bool val)
        {
            _updateOrient = val;
            return this;
        }

        public PushMoveRunner SetGetDestinyCallBack(GetDestinyCallBack call)
        {
            _getDestinyCallBack = call;
            return this;
        }

        public PushMoveRunner SetEntity(IModelEntity val,float speed)
        {
            _entity = val;
            _source.entity = val;
            _source.origin = speed;
            return this;
        }

        /// <summary>
        /// Needs SetEntity first, since it reads the entity's clock and physic status; RVO
        /// avoidance stays off for the whole push move.
        /// </summary>
        public void Enter()
        {
            clear();
            if (_updateAnim)
            {
                default(AnimatorSetJob).SetInt(_entity, AnimatorType.Block, 0);
            }
            _prevMoveTime = _entity.time.time;
            set_animator_status(true);
            var ps = _entity.physicStatus;
            ps.useRvo = false;
            _entity.physicStatus = ps;
        }

        public delegate bool GetDestinyCallBack(IModelEntity entity, out Vector3 dst);

        public void Update(double now)
        {
            if (_getDestinyCallBack == null)
            {
                GlobalLogger.Error(string.Format("{0} has not GetDestinyCallback", this));
                return;
            }
            Vector3 dstVec;
            var ok = _getDestinyCallBack(_entity, out dstVec);
            if (ok)
            {
                var dirVec = dstVec - _entity.position;
                if (_advanceTime.Equals(-1))
                {
                    _advanceTime = now;
                }
                // Running mode starts on the first non-zero direction and stays on until Enter or
                // Exit clears it, so later zero directions still go through do_move and its stop
                // branch.
                if (!_runingMode && dirVec != Vector3.zero)
                {
                    _runingMode = true;
                    _prevMoveTime = now;

                    set_animator_status(true);
                }
                if (_runingMode)
                {
                    do_move(now, dirVec);
                }
            }
        }

        public void Pause()
        {
            // Dropping the step time makes the first Update after a pause start a fresh
            // zero-length step rather than one covering the whole pause.
            _advanceTime = -1;
            if(_entity != null)
            { 
                _entity.velocity = Vector3.zero;
                _entity.preferVelocity = Vector3.zero;
            }
        }

        void do_move(double now, Vector3 dir)
        {
            // The step time is the gap since the previous step. For example, with speed 4 and
            // updates at 10.00 and 10.05, the pushed distance is 4 × 0.05 = 0.2.
            var delta = now - _advanceTime;
            _advanceTime = now;
            advance(dir, delta, now);
        }

        void advance(Vector3 dir, double delta, double now)
        {
            var scene = _entity.navScene;
            if (scene == null) return;

            var speed = _source.Calculate();
            var dstVec = Vector3.zero;
            var radius = _entity.radius;
            if (radius <= 0.01) radius = 0.3f;

            //最小移动距离, 小于该距离时不计算暂停
            if (dir.magnitude > 0.5f && scene.TryPush(_entity.localPosition, dir.normalized, radius, (float)(speed * delta), out dstVec) && !dstVec.IsNaN() && dstVec != _entity.localPosition)
            {
                // Reached only when the direction is longer than 0.5, the scene accepts the push,
                // and the result is a real number that differs from the current local position.
                _prevMoveTime = now;
                dstVec = calc_collide(dstVec); 
                _entity.MoveTo(dstVec);
                if (_updateOrient)
                {
                    _entity.orientation = _entity.io.cameraOperator.CalcOrientation(_entity, dir);
                }
                set_animator_status(now - _prevMoveTime < 0.3d);
            }
            else
            {
                if(dstVec.IsNaN())
                {
                    GlobalLogger.Error(string.Format("adva errorat pos={3} dir ={0}, sp ={1} dst={2}",dir.ToStringF(), speed*delta, dstVec.ToStringF(), _entity.position.ToStringF()));
                }

                // Zeroing preferred velocity and max speed holds the entity still while the push
                // fails. The animation stays on for 0.3 s after the last step: a step at 10.0
                // keeps it on at 10.2 and turns it off at 10.35.
                _entity.preferVelocity = Vector3.zero;
                _entity.maxSpeed = 0f;
                // 不能移动, 但是也要保持动画，不然会产生卡顿
                set_animator_status(now - _prevMoveTime < 0.3d);
            }
        }

        /// <summary>
        /// Separates pos from each colliding entity found in a 5 by 5 square centred on it, testing
        /// neighbours one after another against the already adjusted pos. An overlap, meaning the
        /// centres are no farther apart than the sum of the radii, is split by weight. The host
        /// weight is its collideLevel; a neighbour's is its collideLevel minus 5, floored at 0.
        /// Example: radii 0.3 and 0.3 with centres 0.4 apart give an overlap of 0.2, and levels 10
        /// and 10 give weights 10 and 5, so the host backs off about 0.133 and the neighbour about
        /// 0.067.
        /// </summary>
        private Vector3 calc_collide(Vector3 pos)
        {
            var scene = SceneCenter.aoi;
            // Without an AOI scene the position is returned unchanged.
            if (scene == null)
                return pos;

            using (var recycle = default(RecycleListVO<IModelEntity>))
            {
                var container = recycle.list;
                var rect = new Rect()
                {
                    width = 5,
                    height = 5,
                    position = pos.ToVec2() - new Vector2(2.5f, 2.5f)
                };
                scene.GetObjectInArea(rect, container, new aio_filter( _entity ));

                float hostWeight = _entity.physic.collideLevel;

                for (int i = 0; i < container.Count; ++i)
                {
                    var en = container[i];
                    var v2 = (en.localPosition - pos).ToVec2();
                    var distance = en.radius + _entity.radius;
                    var ma = v2.magnitude;
                    if (ma > distance)
                    {
                        continue;
                    }
                    
                    v2 = v2.normalized*(distance - ma);
                    float enWeight = en.physic.collideLevel - 5f;
                    if (enWeight < 0)
                        enWeight = 0;
                    float an_1, an_2;
                    // Equal weights, including both at 0, split the overlap evenly, which also
                    // avoids dividing by a zero sum.
                    if (hostWeight.Equals(enWeight))
                    {
                        an_1 = an_2 = 0.5f;
                    }
                    else
                    {
                        var weight = hostWeight + enWeight;
                        an_1 = hostWeight / weight;
                        an_2 = enWeight / weight;
                    }
                    // v2 points from pos toward the neighbour, so subtracting moves the host away
                    // and adding moves the neighbour away. The neighbour is moved at once, not
                    // merely accounted for.
                    pos -= (v2 * an_1).ToVec3();
                    en.MoveTo(en.localPosition + (v2 * an_2).ToVec3());
                }
                return pos;
            }
        }

        void set_animator_status(bool val)
        {
            if (!_updateAnim)
                return;
           default(AnimatorSetJob).SetBool(_entity, AnimatorType.IsRunning, val);
        }

        /// <summary>
        /// Turns RVO off rather than restoring an earlier status, zeros all motion, and drops the
        /// entity and callback. The orientation flag is not reset, so a reused runner keeps its
        /// last SetUpdateOrient value.
        /// </summary>
        public void Exit()
        {
            if (_entity != null)
            {
                var ps = _entity.physicStatus;
                ps.useRvo = false;
                _entity.physicStatus = ps;
                _entity.velocity = Vector3.zero;
                _entity.preferVelocity = Vector3.zero;
                _entity.maxSpeed = 0f;
                _entity = null;
            }
            clear();
            _source.Reset();
            _getDestinyCallBack = null;
            _updateAnim = false;
        }

        void clear()
        {
            _prevMoveTime = -1;
            _advanceTime = -1;
            _runingMode = false;
        }

        struct aio_filter : IAOIPredicator<IModelEntity>
        {
            private IModelEntity _me;

            public aio_filter(IModelEntity me)
            {
                _me = me;
            }

            /// <summary>
            /// Keeps only other live, active, colliding entities on the same navigation layer; the
            /// mode test rejects InActivate, Dead and Execute.
            /// </summary>
            bool IAOIPredicator<IModelEntity>.Check(IModelEntity en)
            {
                if (en == _me)
                    return false;
                if(!(!en.isDisposed && en.active) || !en.physicStatus.useCollide)
                    return false;
                if(!(en.navLayer == _me.navLayer))
                    return false;
                if(!(en.mode != ActionMode.InActivate && en.mode != ActionMode.Dead) || en.mode == ActionMode.Execute)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
