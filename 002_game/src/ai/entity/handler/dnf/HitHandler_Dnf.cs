/*
 * Drives an entity's reaction to one hit as a chain of subtasks: enter sets animator modes, fly
 * moves the body along an arc with wall collision, end slides it sideways, delayback waits a
 * random pause, back plays a recovery trigger and dead raises the death flag. Start saves the
 * physics status, turns gravity off and enters the chain. Tick advances it until it reports
 * finished, and Stop restores the saved status. Block merges a later movement hit into a running
 * flight. Every subtask reads and writes the handler's fields through the context struct.
 * PunchPower is the serializable strength block read by the fly and delayback steps.
 */
using game.ai.entity;
using game.ai.firefx.enums;
using game.lua;
using game.mono.data;
using game.physic;
using pure.physic;
using pure.refactor.property;
using pure.stateMachine.interfaces;
using pure.utils.animation;
using pure.utils.task;
using UnityEngine;

namespace game.ai.entity.handler.dnf
{
    public class HitHandler_Dnf : IHitHandler
    {
        /// <summary>
        /// Shared by every instance; each constructor takes the next value as its `_uuid`, which
        /// only appears in ToString.
        /// </summary>
        private static int count;

        /// <summary>
        /// Once true it stays true: Block combines with `||` and trigger_collide_buff only ever
        /// sets it to true.
        /// </summary>
        public bool deadly { get; private set; }

        private IModelEntity _self;

        /// <summary>
        /// Animation timing copied from the entity's physic data in Start; its begin, mid, end and
        /// back values are all scaled by ANIM_FADE before use.
        /// </summary>
        private HitAnimationTime _hitTime;

        public bool done => _phase == hit_phase.Done;

        /// <summary>
        /// Set by move_to when the collision ray reports a layer above zero, and consumed and
        /// cleared by trigger_collide_buff.
        /// </summary>
        private bool _collide;

        /// <summary>
        /// Buff id to apply on a recorded collision; -1 means none is pending.
        /// </summary>
        private int _collideBuff;

        /// <summary>
        /// Accumulated hit source flags; Block ORs in the source of each merged hit, so Move and
        /// Fly are never removed once present.
        /// </summary>
        private HitSource _source;

        private readonly TaskSequence<context> _tasks;

        public bool breakable
        {
            get
            {
                if (!_info.breakable) return false;
                // Relies on the declaration order of hit_phase, so End, Back and Done count as
                // breakable and Start and Fly do not.
                return _phase == hit_phase.Idle || _phase > hit_phase.Fly;
            }
        }

        public bool onAir { get; private set; }

        /// <summary>
        /// Scales every animation time so timers expire at 95% of the clip length, e.g. a 0.5 s end
        /// clip gives a 0.475 s slide.
        /// </summary>
        private const float ANIM_FADE = 0.95f;

        /// <summary>
        /// Physics status saved in Start before gravity is disabled, and written back in Stop.
        /// </summary>
        private PhysicMode _mode;

        private Vector3 _position;

        /// <summary>
        /// Origin of the collision ray in move_to; dnf_fly resets it to the current position each
        /// time it enters.
        /// </summary>
        private Vector3 _startPos;

        private hit_phase _phase = hit_phase.Idle;

        private HitInfo _info;

        /// <summary>
        /// The subtasks are added as enter, fly, end, delayback, back, dead, matching the phase
        /// each one sets.
        /// </summary>
        public HitHandler_Dnf(HitInfo info)
        {
            _uuid = count++;
            _info = info;
            _source = info.source;
            _collideBuff = info.collideBuffId;
            deadly = info.deadly;
            _tasks = new TaskSequence<context>();
            _tasks.Add(new dnf_enter());
            _tasks.Add(new dnf_fly());
            _tasks.Add(new dnf_end());
            _tasks.Add(new dnf_delayback());
            _tasks.Add(new dnf_back());
            _tasks.Add(new dnf_dead());
        }


        /// <summary>
        /// Rays from the flight origin to the requested point, clamping the point at any wall hit,
        /// then keeps the requested height so a block only changes horizontal position.
        /// </summary>
        private void move_to(Vector3 dst)
        {
            var src = dst;
            int ly;
            if (collide(_startPos, ref dst, out ly))
            {
                if (ly > 0)
                {
                    _collide = true;
                }
            }

            // Restores the requested y because Rayblock and the local-space conversion may both
            // change it.
            dst.y = src.y;
            _self.MoveTo(dst);
            _position = dst;
        }


        /// <summary>
        /// Casts with the entity radius plus 0.3 of padding and, for a dynamic scene, converts the
        /// hit point to local space. With no nav scene it reports no hit and layer 0.
        /// </summary>
        private bool collide(Vector3 src, ref Vector3 dst, out int ly)
        {
            var scene = _self.navScene;
            if (scene != null)
            {
                var result = scene.Rayblock(src, dst, _self.radius + 0.3f, out dst, out ly);
                dst = scene.dynamic ? scene.worldToLocal.MultiplyPoint(dst) : dst;
                return result;
            }

            ly = 0;
            return false;
        }

        private void mark_dead()
        {
            _self.mode = ActionMode.Dead;
        }

        /// <summary>
        /// Returns true when the hit is absorbed and false when the info type differs or a movement
        /// hit arrives outside the Fly phase. Merging ORs in the new source, fires any pending
        /// collide buff, adopts the new info and re-enters the chain.
        /// </summary>
        public bool Block(HitInfo info)
        {
            if (info.infoType != _info.infoType)
                return false;

            // An already deadly handler absorbs every hit of its type without changing anything.
            if (this.deadly) return true;
            deadly = deadly || info.deadly;
            if (deadly) mark_dead();

            // Hits with neither Move nor Fly only contribute their deadly flag.
            if ((info.source & (HitSource.Move | HitSource.Fly)) == 0)
            {
                return true;
            }

            if (_phase != hit_phase.Fly)
                return false;

            _source |= info.source;
            // Runs before `_collideBuff` is replaced, so a collision from the earlier hit still
            // applies the earlier hit's buff.
            trigger_collide_buff();
            _collideBuff = info.collideBuffId;
            _info = info;
            var ctx = new context
            {
                handler = this,
                now = _self.time.time,
                info = info
            };
            // Re-entering lets dnf_fly restart the arc from the current position, and its deadline
            // can only be extended.
            _tasks.Enter(ref ctx);
            return true;
        }


        public IHitHandler SetSelf(IModelEntity value)
        {
            _self = value;
            return this;
        }

        public IHitHandler SetPrev(IHitHandler prev)
        {
            return this;
        }


        /// <summary>
        /// Only acts from Idle, so repeated calls return without effect. Gravity is turned off
        /// because dnf_fly computes the vertical motion itself.
        /// </summary>
        public IHitHandler Start()
        {
            if (_phase != hit_phase.Idle)
                return this;

            if (deadly)
            {
                mark_dead();
            }
            
            _position = _self.position;
            _startPos = _position;
            var aux = _self.physic;
            _hitTime = aux.hitTime;
            _mode = _self.physicStatus;
            var status = _self.physicStatus;
            status.useGravity = false;
            _self.physicStatus = status;
            // Set before entering, so dnf_fly's first start_anim sees Start and plays the begin
            // animation.
            _phase = hit_phase.Start;
            var ctx = new context()
            {
                now = _self.time.time,
                handler = this,
                info = _info
            };
            _tasks.Enter(ref ctx);
            return this;
        }

        /// <summary>
        /// Sets PhaseMode then fires TriggerPunch, each on a fresh default job. Callers pass 0 on
        /// the first fly start, 1 on later ones, 2 from dnf_end, 3 from the fly switch and 4 from
        /// dnf_delayback.
        /// </summary>
        private void play_anim(int phase)
        {
            AnimatorSetJob aj;
            aj = default;
            aj.SetInt(_self, AnimatorType.PhaseMode, phase);
            aj = default;
            aj.Trigger(_self, AnimatorType.TriggerPunch);
        }

        /// <summary>
        /// Applies only when a collision was recorded, a buff id is set, and both attacker and self
        /// exist. If the buff reports the target dead, the handler becomes deadly. Clearing the
        /// flag and the id lets each collision fire the buff at most once.
        /// </summary>
        private void trigger_collide_buff()
        {
            if (!_collide) return;
            if (_collideBuff == -1) return;
            var atk = _info.attacker;
            if (atk == null) return;
            var def = _self;
            if (def == null) return;
            var info =
                BridgeSkillUtils.ExcuteBuff(atk.id, def.id, _collideBuff, BuffExecuteReason.CollideHit);
            if (info.isTargetDead)
            {
                deadly = true;
                mark_dead();
            }

            _collide = false;
            _collideBuff = -1;
        }

        /// <summary>
        /// Builds a fresh context with the current info each frame. When the chain's MoveNext
        /// returns false the phase becomes Done, and every later call returns at once.
        /// </summary>
        public void Tick(double now)
        {
            if (_phase == hit_phase.Done)
                return;
            var ctx = new context()
            {
                now = now,
                handler = this,
                info = _info,
            };
            if (!_tasks.MoveNext(ref ctx))
            {
                _phase = hit_phase.Done;
            }
        }

        /// <summary>
        /// Clears `_self` before restoring, so a second call finds null and does nothing.
        /// </summary>
        public void Stop()
        {
            var c = _self;
            _self = null;
            if (c == null) return;
            c.physicStatus = _mode;
        }

        private readonly int _uuid;

        public override string ToString()
        {
            return $"(dnf[{_uuid.ToString()}], air: {onAir})";
        }

        /// <summary>
        /// Passed by ref to each subtask; rebuilt on every call, so `now` and `info` always belong
        /// to that call.
        /// </summary>
        private struct context
        {
            internal HitHandler_Dnf handler;
            internal double now;
            internal HitInfo info;
        }

        /// <summary>
        /// Declaration order is significant: breakable compares with `&gt;`.
        /// </summary>
        private enum hit_phase
        {
            Idle,
            Start,
            Fly,
            End,
            Back,
            Done
        }

        #region task defines
        /// <summary>
        /// Sets AwayMode from the Fly flag and DirMode from the hit direction. The random 50%
        /// SetMode pick happens only while the phase is still Idle.
        /// </summary>
        private class dnf_enter : ISubTask<context>
        {
            public void Enter(ref context ctx)
            {
                var handler = ctx.handler;
                var en = handler._self;
                var info = ctx.info;
                AnimatorSetJob aj;
                if (handler._phase == hit_phase.Idle)
                {
                    handler._phase = hit_phase.Start;
                    aj = default;
                    aj.SetInt(en, AnimatorType.SetMode,
                        Random.value < 0.5f ? 0 : 1);
                }

                aj = default;
                aj.SetInt(en, AnimatorType.AwayMode, (handler._source & HitSource.Fly) == 0 ? 0 : 1);
                aj = default;
                aj.SetInt(en, AnimatorType.DirMode, info.GetDirMode());
            }

            /// <summary>
            /// Finishes right after Enter, so the chain moves on to dnf_fly immediately.
            /// </summary>
            public bool MoveNext(ref context ctx) => false;
        }

        private class dnf_fly : ISubTask<context>
        {
            private double _time;

            private Vector3 _position;

            private bool _done;

            /// <summary>
            /// Time at which the current hit animation's timed part ends. Once it passes and the
            /// hit is a Fly hit, MoveNext switches to animation 3.
            /// </summary>
            private double _animDue;

            private bool _swithToKeep;

            private Vector3 _v0;

            private float _duration;

            /// <summary>
            /// Time of the last animation start; hits closer than ignoreAnimInterval to it do not
            /// restart the animation.
            /// </summary>
            private double _prevHit;

            private bool _flying;

            /// <summary>
            /// Flight deadline kept across re-entries. Enter takes the max with it, so a merged hit
            /// can only lengthen the flight.
            /// </summary>
            private double _due;

            private Vector3 _gravity;

            /// <summary>
            /// Hits without Move or Fly mark the step done and skip flight. Otherwise the arc
            /// restarts from the handler's position with the new velocity. Example: a first hit at
            /// t=0 with duration 10 sets the deadline to 10. A merged hit at t=3 with duration 5
            /// gives max(8, 10) = 10, so `_duration` becomes 7.
            /// </summary>
            public void Enter(ref context ctx)
            {
                var handler = ctx.handler;
                var info = ctx.info;
                _done = false;
                var p = info.power;
                _gravity = Vector3.up * p.gravity;
                if ((handler._source & (HitSource.Move | HitSource.Fly)) == 0)
                {
                    _done = true;
                    return;
                }

                start_anim(ref ctx);
                handler._phase = hit_phase.Fly;
                var v = info.velocity;
                // Only an upward velocity marks the entity airborne; MoveNext clears it when
                // flight ends.
                if (v.y > 0) handler.onAir = true;
                var now = ctx.now;
                _position = handler._position;
                handler._startPos = handler._position;
                _time = ctx.now;
                _due = System.Math.Max(p.duration + now, _due);
                _duration = (float)(_due - _time);
                _v0 = v;
                _flying = true;
            }

            /// <summary>
            /// Called before Enter sets Fly, so the first hit sees Start and uses the begin time
            /// with animation 0. Merged hits see Fly and use the mid time with animation 1.
            /// </summary>
            private void start_anim(ref context ctx)
            {
                var now = ctx.now;
                var info = ctx.info;
                if (now - _prevHit < info.ignoreAnimInterval) return;
                _prevHit = now;
                var handler = ctx.handler;
                if (handler._phase == hit_phase.Start)
                {
                    _animDue = ctx.now + handler._hitTime.begin * ANIM_FADE;
                    handler.play_anim(0);
                }
                else
                {
                    _animDue = ctx.now + handler._hitTime.mid * ANIM_FADE;
                    handler.play_anim(1);
                }

                _swithToKeep = (handler._source & HitSource.Fly) != 0;
            }

            /// <summary>
            /// Ground height under the entity's current position from the nav scene surface, or 0
            /// without a scene.
            /// </summary>
            private static float get_height(IMovable en)
            {
                var scene = en.navScene;
                if (scene != null)
                {
                    return scene.GetSurface(en.position).y;
                }

                return 0;
            }

            /// <summary>
            /// Position is origin + v0·t + ½·g·t², with t measured from the last Enter. Example:
            /// v0.y = 10, gravity -50, t = 0.2 gives y offset 2 − 1 = 1. Flight ends on landing
            /// after 0.1 s, after the duration passes, or on the animation switch.
            /// </summary>
            public bool MoveNext(ref context ctx)
            {
                if (!_done)
                {
                    var handler = ctx.handler;
                    var now = ctx.now;
                    var dt = (float)(ctx.now - _time);
                    var velocity = _v0 * dt + _gravity * dt * dt * 0.5f;
                    var next = velocity + _position;
                    var en = handler._self;
                    var height = get_height(en);
                    if (next.y < height)
                    {
                        // Below ground the point is clamped to the surface. Flight ends only after
                        // 0.1 s, so an arc starting at ground level with no upward speed is not
                        // stopped on its first frame.
                        if (dt > 0.1f)
                        {
                            set_done();
                        }

                        next.y = height;
                    }

                    handler.move_to(next);
                    if (dt > _duration)
                    {
                        set_done();
                    }

                    if (_swithToKeep && now >= _animDue)
                    {
                        if (!_flying)
                        {
                            set_done();
                        }
                        else
                        {
                            handler.play_anim(3);
                            _swithToKeep = false;
                        }
                    }

                    if (_done) handler.onAir = false;
                }

                return !_done;
            }

            private void set_done()
            {
                _done = true;
            }
        }

        /// <summary>
        /// For Fly hits, slides the entity linearly along the hit's horizontal velocity for end ×
        /// 0.95 seconds. Example: velocity x = 4 and end = 0.5 give a 0.475 s slide over 1.9 units.
        /// Non-Fly hits, or a duration under 0.01 s, skip the slide.
        /// </summary>
        private class dnf_end : ISubTask<context>
        {
            private Vector3 _position;

            private Vector3 _distance;

            private double _start;

            private bool _done;

            private float _duration;

            public void Enter(ref context ctx)
            {
                var handler = ctx.handler;
                handler._phase = hit_phase.End;
                if ((handler._source & HitSource.Fly) == 0)
                {
                    _done = true;
                    return;
                }

                _start = ctx.now;
                _duration = handler._hitTime.end * ANIM_FADE;
                if (_duration < 0.01f)
                {
                    _done = true;
                    return;
                }

                var velocity = ctx.info.velocity;
                velocity.y = 0;
                _distance = velocity * _duration;
                _position = handler._self.position;
                handler.play_anim(2);
            }

            public bool MoveNext(ref context ctx)
            {
                if (!_done)
                {
                    var now = ctx.now;
                    // Fraction of the slide elapsed; it is capped at 1 on the last frame so the
                    // entity stops exactly at the full distance.
                    var per = (float)(now - _start) / _duration;
                    if (per > 1)
                    {
                        per = 1;
                        _done = true;
                    }

                    var next = _position + _distance * per;
                    var handler = ctx.handler;
                    handler.move_to(next);
                }

                return !_done;
            }
        }

        /// <summary>
        /// Random pause between delayBack.x and delayBack.y. It is skipped (deadline 0) for non-Fly
        /// or deadly hits. With the Default delayBack of zero the pause is 0, so no animation plays
        /// and MoveNext ends at once.
        /// </summary>
        private class dnf_delayback : ISubTask<context>
        {
            private double _due;

            public void Enter(ref context ctx)
            {
                var handler = ctx.handler;
                _due = 0;
                if ((handler._source & HitSource.Fly) == 0)
                    return;
                if (handler.deadly) return;
                var info = ctx.info;
                var power = info.power;

                var duration = Mathf.Lerp(power.delayBack.x, power.delayBack.y, Random.value);
                var now = ctx.now;
                _due = now + duration;
                handler._phase = hit_phase.Back;
                if (now < _due)
                {
                    handler.play_anim(4);
                }
            }

            /// <summary>
            /// With a deadline of 0 this is false for any positive time, ending the step
            /// immediately.
            /// </summary>
            public bool MoveNext(ref context ctx) => ctx.now < _due;
        }

        /// <summary>
        /// Fires the pending collide buff first; if that kills the target, recovery is skipped.
        /// Otherwise it triggers TriggerBackfree and waits back × 0.95 seconds.
        /// </summary>
        private class dnf_back : ISubTask<context>
        {
            private double _due;

            public void Enter(ref context ctx)
            {
                _due = 0;
                var handler = ctx.handler;
                handler._phase = hit_phase.Back;
                if ((handler._source & HitSource.Fly) == 0)
                    return;

                if (handler.deadly)
                {
                    return;
                }

                handler.trigger_collide_buff();
                if (handler.deadly)
                {
                    return;
                }

                _due = ctx.now + handler._hitTime.back * ANIM_FADE;

                var en = ctx.handler._self;
                AnimatorSetJob aj;
                aj = default;
                aj.Trigger(en, AnimatorType.TriggerBackfree);
            }

            public bool MoveNext(ref context ctx)
            {
                return ctx.now < _due;
            }
        }

        /// <summary>
        /// Marks the handler Done and, if deadly, sets IsDead. Its MoveNext returns false, so the
        /// chain ends and Tick sees completion.
        /// </summary>
        private class dnf_dead : ISubTask<context>
        {
            public void Enter(ref context ctx)
            {
                var handler = ctx.handler;
                handler._phase = hit_phase.Done;
                if (!handler.deadly)
                    return;
                var en = handler._self;
                AnimatorSetJob aj;
                aj = default;
                aj.SetBool(en, AnimatorType.IsDead, true);
            }

            public bool MoveNext(ref context ctx) => false;
        }

        #endregion
    }

    /// <summary>
    /// Hit strength parameters; dnf_fly reads gravity and duration, and dnf_delayback reads
    /// delayBack as a min–max range.
    /// </summary>
    [SerializeStruct]
    public struct PunchPower
    {
        public static readonly PunchPower Default = new PunchPower
        {
            gravity = -50,
            duration = 10,
            maxPower = 20,
            power = 10,
            angle = Vector2.right,
            delayBack = Vector2.zero
        };

        public float power;
        public float maxPower;
        public float duration;
        public float gravity;
        public Vector2 angle;
        public Vector2 delayBack;


        #region equals

        /// <summary>
        /// Exact field comparison; `==` instead allows float differences under 0.0001, so two
        /// values can be `==` while Equals is false.
        /// </summary>
        public bool Equals(PunchPower other)
        {
            return
                power.Equals(other.power) &&
                maxPower.Equals(other.maxPower) &&
                duration.Equals(other.duration) &&
                gravity.Equals(other.gravity) &&
                angle.Equals(other.angle) &&
                delayBack.Equals(other.delayBack);
        }

        public override bool Equals(object obj)
        {
            return obj is PunchPower other && Equals(other);
        }

        /// <summary>
        /// Combines the six field hashes with the usual multiply-by-397 and XOR, matching the exact
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = power.GetHashCode();
            hashCode = (hashCode * 397) ^ maxPower.GetHashCode();
            hashCode = (hashCode * 397) ^ duration.GetHashCode();
            hashCode = (hashCode * 397) ^ gravity.GetHashCode();
            hashCode = (hashCode * 397) ^ angle.GetHashCode();
            hashCode = (hashCode * 397) ^ delayBack.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(PunchPower lhs, PunchPower rhs)
        {
            return System.Math.Abs(lhs.power - rhs.power) < 0.0001f &&
                   System.Math.Abs(lhs.maxPower - rhs.maxPower) < 0.0001f &&
                   System.Math.Abs(lhs.duration - rhs.duration) < 0.0001f &&
                   System.Math.Abs(lhs.gravity - rhs.gravity) < 0.0001f &&
                   lhs.angle == rhs.angle &&
                   lhs.delayBack == rhs.delayBack;
        }

        public static bool operator !=(PunchPower lhs, PunchPower rhs)
        {
            return !(lhs == rhs);
        }

        #endregion


        public override string ToString()
        {
            return $"P{power},MP{maxPower},D{duration},G{gravity},A:{angle},DB:{delayBack}";
        }
    }
}
