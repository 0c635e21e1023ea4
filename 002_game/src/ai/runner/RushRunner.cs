/*
 * Dashes an entity in a straight line from a start point to an end point over a set duration,
 * optionally stopping at or passing through other entities, and applies a buff when it reaches a
 * blocked end. Setters configure it, and Enter clips the path against the navigation scene, then
 * either finishes at once or fixes a velocity. Tick advances the position by scaled time each
 * frame until isDone, and Exit restores the entity's cached physic status. move_to keeps the world
 * position in _position and converts to scene-local space only when moving the entity in a dynamic
 * scene.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using game.ai.entity;
using game.lua;
using game.mono.data;
using game.mono.range;
using game.physic;
using pure.physic;
using pure.utils.animation;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.utils.timeScale;
using UnityEngine;
using System.Linq;
using game.ai.firefx.enums;

namespace game.ai.runner
{
    public class RushRunner
    {
        /// <summary>
        /// UseCollide turns on the entity's collision flag and the per-tick entity hit tests;
        /// KeepAsCollide lets the dash continue after such a hit.
        /// </summary>
        [Flags]
        public enum Mode
        {
            [Description("开启碰撞")] UseCollide = 1 << 0,
            [Description("碰撞后继续")] KeepAsCollide = 1 << 1
        }

        private const float EPSOLON = 0.000000001f;
        private IList<IModelEntity> _potentialTargets;
        private IModelEntity _entity;
        private IPhysicScene _scene;
        private float _duration;
        private TimeScaleType _scaleType;
        private Mode _mode;
        private Vector3 _start, _end;
        private int _buffId;
        private bool _hasBuff;

        private bool _collide;
        private int _layoff;

        public bool isDone { get; private set; }

        private float _distance;
        private Vector3 _velocity;

        private Vector3 _position;
        private double _pass;
        private double _prev;

        private PhysicStatus _cache;

        public RushRunner SetTime(float length, TimeScaleType type)
        {
            _duration = length;
            _scaleType = type;
            return this;
        }

        public RushRunner SetCollide(Mode value)
        {
            _mode = value;
            return this;
        }

        /// <summary>
        /// An id of -1 means no buff is applied on collision.
        /// </summary>
        public RushRunner SetBuff(int val)
        {
            _buffId = val;
            _hasBuff = _buffId != -1;
            return this;
        }

        public RushRunner SetEntity(IModelEntity val)
        {
            _entity = val;
            return this;
        }

        public RushRunner SetPosition(Vector3 start, Vector3 end)
        {
            _start = start;
            _end = end;
            return this;
        }

        public RushRunner SetPotentialTargets(IList<IModelEntity> value)
        {
            _potentialTargets = value;
            return this;
        }

        public RushRunner Enter(double now)
        {
            _scene = _entity.navScene;
            _cache = _entity.physicStatus;
            var ps = _cache;
            ps.useCollide = (_mode & Mode.UseCollide) != 0;
            _entity.physicStatus = ps;

            isDone = false;

            // Speed comes from the unclipped path, so a path the scene shortens is covered at the
            // same speed, finishes early and then waits out the duration. Example: start x=0, end
            // x=10 and duration 0.5 give speed 20. If the path is blocked at x=6, the entity
            // reaches x=6 after 0.3 s and Tick ends the dash once 0.5 s have passed.
            var v = 0f;
            if (_duration > EPSOLON)
            {
                v = (_end - _start).magnitude/_duration;
            }
            if (_scene != null)
            {
                Vector3 nEndVec;
                _collide = _scene.Rayblock(_start,
                                           _end,
                                           _entity.radius,
                                           out nEndVec,
                                           out _layoff);
                _end = nEndVec;
            }
            var vec = _end - _start;
            _distance = vec.magnitude;

            // A zero duration, or a path clipped to nothing, ends the dash at once and fires the
            // collision buff if the scene reported a blocked end.
            if (_duration <= EPSOLON || _distance < EPSOLON)
            {
                move_to(_end);
                fire_collide();
                isDone = true;
            }
            else
            {
                _entity.MoveTo(_start);
                _position = _start;
                _pass = 0;
                _prev = now;
                _velocity = vec*v/_distance;
            }
            return this;
        }

        private void move_to(Vector3 v)
        {
            _position = v;
            if (_scene != null && _scene.dynamic)
            {
                v = _scene.worldToLocal.MultiplyPoint(v);
            }
            _entity.MoveTo(v);
        }

        private void fire_collide()
        {
            if (_hasBuff == false)
                return;
            // The buff applies only when the scene ray reported a block with a positive _layoff,
            // and it runs with the runner's own entity as both source and target.
            if (!_collide || !(_layoff > 0))
                return;
            if (_entity == null)
                return;
            var reuslt = BridgeSkillUtils.ExcuteBuff(_entity.id,
                                                     _entity.id,
                                                     _buffId,
                                                     BuffExecuteReason.None);
            // A buff that kills the entity switches its animator and its mode to dead.
            if (reuslt.isTargetDead)
            {
                default(AnimatorSetJob).SetInt(_entity, AnimatorType.Block, 0);
                default(AnimatorSetJob).SetBool(_entity, AnimatorType.IsDead, true);
                _entity.mode = ActionMode.Dead;
            }
        }

        public void Tick(double now, TimeScale scale)
        {
            var delta = (float) scale.CalcTime(now, _scaleType, ref _prev, ref _pass);
            // Capping a step at 0.1 s keeps one slow frame from jumping the entity far along the
            // path.
            if (delta > 0.1f)
            {
                delta = 0.1f;
            }
            if (delta < EPSOLON) return;
            if (isDone) return;

            var prev = _position;

            var dx = _velocity*delta;
            var dst = dx + _position;

            var ma = (dst - _start).magnitude;
            var needTest = false;
            // Overshooting the path length clamps the target to the end point and marks that the
            // end was reached this tick.
            if (ma > _distance)
            {
                dst = _start + _velocity.normalized*_distance;
                needTest = true;
            }
            Vector3 hitDst = dst;
            var hit = (_mode & Mode.UseCollide) != 0 && collide_test(prev, dst, out hitDst);
            if (hit)
            {
                dst = hitDst;
            }
            move_to(dst);
            // Without KeepAsCollide, a hit ends the dash immediately and no buff fires.
            if (hit && ((_mode & Mode.KeepAsCollide) == 0))
            {
                isDone = true;
            }
            else
            {
                if (_pass >= _duration)
                {
                    // The buff fires only if this final tick's step reached the end point; if time
                    // runs out before that, the dash ends short without it.
                    if (needTest)
                    {
                        fire_collide();
                    }
                    isDone = true;
                }
            }
        }

        /// <summary>
        /// Tests the step in 2D against entities along the segment within the runner's radius plus
        /// 0.25, and against any potential targets. It skips self, invalid entities and those
        /// behind the start. Each candidate's radius is grown by that margin and intersected with
        /// the segment; the contact on the side facing from is kept, and the last intersecting
        /// candidate in list order wins. Example: from (0,0) to (2,0) with contact at (1.5,0) gives
        /// 0.75, applied to the 3D step. A contact behind the start at (-0.2,0) gives -0.1 and
        /// moves the entity back.
        /// </summary>
        private bool collide_test(Vector3 from, Vector3 to, out Vector3 dst)
        {
            using (var recycle = default(RecycleListVO<IModelEntity>))
            {
                dst = to;

                var v1 = from.ToVec2();
                var v2 = to.ToVec2();
                var lin = v2 - v1;
                var ma = lin.magnitude;
                // A step shorter than 0.00001 is not tested, so the entity stays at from with no
                // hit.
                if (ma < 0.00001f)
                {
                    dst = from;
                    return false;
                }
                lin = lin.normalized;
                var subject = recycle.list;
                var d = _entity.radius + 0.25f;
                SightData.GetEnityOnSegment(from,
                                            to,
                                            d,
                                            subject,
                                            SightWork.Hit);
                if (_potentialTargets != null)
                {
                    subject.AddRange(_potentialTargets);
                }
                var found = false;
                var thro = Vector2.zero;
                for (int i = 0; i < subject.Count; ++i)
                {
                    var e = subject[i];
                    if (e == _entity)
                        continue;
                    if (!is_valid(e))
                        continue;
                    var v = e.position.ToVec2();
                    var dot = VectorMath.Dot(lin, (v - v1).normalized);
                    if (dot < 0)
                        continue;
                    var rd = e.radius + d;
                    Vector2 i1, i2;
                    var re = LineMath2F.LineCircleIntersect(v1, v2, v, rd, out i1, out i2);
                    if (re != 0)
                    {
                        found = true;
                        thro = (VectorMath.Dot(( v1 - v ).normalized, (i1 - v).normalized) > 0) ? i1 : i2;
                    }
                }
                if (found)
                {
                    var subma = (thro - v1).magnitude / ma;
                    var backward = VectorMath.Dot((thro - v1).normalized, (v2 - v1).normalized) < 0;
                    if (backward)
                    {
                        subma *= -1;
                    }
                    else
                    {
                        // A forward contact beyond the step end is capped at the full step.
                        subma = Math.Min(subma, 1);
                    }
                    var final = (to - from)*subma;
                    dst = from + final;
                }
                return found;
            }
        }

        /// <summary>
        /// Rejects entities that are disposed, inactive, non-colliding or invisible, and those in
        /// InActivate, Dead or Execute mode.
        /// </summary>
        private static bool is_valid(IModelEntity en)
        {
            if (en.isDisposed || !(en.active && en.physicStatus.useCollide) || !en.visible)
            {
                return false;
            }
            if (en.mode == ActionMode.InActivate || en.mode == ActionMode.Dead || en.mode == ActionMode.Execute)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// isDone is left as it is; Enter resets it on the next use.
        /// </summary>
        public void Exit()
        {
            if (_entity != null)
            {
                _entity.physicStatus = _cache;
            }
            _cache = (PhysicStatus)0;
            _entity = null;
            _scene = null;
            _potentialTargets = null;
        }
    }
}
