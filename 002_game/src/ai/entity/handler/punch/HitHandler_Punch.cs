/*
 * Plays out an entity's reaction to a punch. From the HitInfo it takes the launch velocity,
 * gravity, timing and an optional collision buff, then runs a chain of timed animation stages
 * through a TaskSequence. On each Tick it moves the entity along a ballistic arc clamped to the
 * ground. The calls must come in order: construct, SetSelf, optionally SetPrev, Start, Tick until
 * done, then Stop. SetPrev carries the stage, animator modes and, when airborne, the tracked
 * position over from an earlier punch handler, so a combo continues from where the last hit left
 * the entity. The stage tasks are shared static objects that keep no state of their own; they read
 * and write the handler through the context struct.
 */
using System;
using pure.physic;
using UnityEngine;
using pure.stateMachine.interfaces;
using pure.utils;
using pure.utils.animation;
using game.ai.firefx.enums;
using game.lua;
using game.mono.data;
using game.physic;
using pure.utils.mathTools;
using pure.utils.task;
using game.ai.machine.vo;
using ActionMode =game.mono.data.ActionMode;
    
namespace game.ai.entity.handler.punch
{
    public class HitHandler_Punch: IHitHandler
    {
        /// <summary>
        /// Incremented on each construction to give every handler the id that ToString prints; the
        /// first handler gets 0.
        /// </summary>
        private static int count = 0;
        private readonly int _uuid;
        private HitInfo _info;
        private IModelEntity _self;
        private HitAnimationTime _hitTime;
        /// <summary>
        /// -1 means no buff; trigger_collide_buff resets it to -1 after firing, so the buff fires
        /// at most once per handler.
        /// </summary>
        private int _collideBuff = -1;
        private readonly TaskSequence<context> _tasks;
        /// <summary>
        /// Physics status saved by Start and written back by Stop.
        /// </summary>
        private PhysicMode _mode = 0;
        /// <summary>
        /// Current reaction stage; dueTime is set only for Lay, where it marks when lying ends.
        /// </summary>
        private stage_vo _stageVo = new stage_vo(hit_stage.Stand);
        private Vector3 _position;
        private Vector3 _velocity;
        /// <summary>
        /// Origin of both move_h and move_v, with time measured from _startTime.
        /// </summary>
        private Vector3 _startPos;
        private float _gravity;
        private float _vhlen;
        /// <summary>
        /// Zeroing _vh and _vhlen stops horizontal motion, and it also ends the wait_moveh stage.
        /// </summary>
        private Vector3 _vh;
        /// <summary>
        /// Ground and nav info; pos.y is the ground height, and layer is compared after each
        /// horizontal step.
        /// </summary>
        private NavLocationInfo _location = default;
        /// <summary>
        /// Set by Start; a following punch handler reads it in SetPrev to decide _ignorehit.
        /// </summary>
        private double _startTime = -1;
        /// <summary>
        /// Start time of the current stage, used by each stage's duration check.
        /// </summary>
        private double _animStart = -1;
        private float _delayBack = 0f;
        /// <summary>
        /// True when this hit lands within ignoreAnimInterval of the previous punch's start;
        /// hit_fly and hit_air then skip their reaction animation.
        /// </summary>
        private bool _ignorehit = false;
        private int _setMode;
        private int _dirMode;
        private bool _usePrevPos;
        private const float EPSILON = 0.0001f;

        public bool deadly { get; private set; }
        public bool done { get; private set; }
        /// <summary>
        /// Only standing or lying entities can break out (&gt;= Lay covers Lay), and only when the
        /// hit allows it; an airborne entity never can.
        /// </summary>
        public bool breakable { get { return _info.breakable && (_stageVo.stage == hit_stage.Stand || _stageVo.stage >= hit_stage.Lay);}}
        /// <summary>
        /// Ground height is floored at 0, so ground at -2 counts as 0; with EPSILON 0.0001, a y of
        /// 0.00005 is still treated as grounded.
        /// </summary>
        public bool onAir
        {
            get
            {
                float lay = Mathf.Max(0, _location.pos.y);
                return _position.y > lay + EPSILON;
            }
        }

        public override string ToString()
        {
            return string.Format("(punch handler [{0}])", this._uuid.ToString());
        }
        
        public HitHandler_Punch(HitInfo info)
        {
            _uuid = count++;

            _info = info;
            _collideBuff = info.collideBuffId;
            _velocity = info.velocity;
            // _vhlen is only compared against EPSILON or zero to decide whether horizontal sliding
            // continues.
            _vh = new Vector3(_velocity.x, 0, _velocity.z);
            _vhlen = _velocity.ToVec2().magnitude;
            _gravity = info.power.gravity;
            deadly = info.deadly;
            _tasks = new TaskSequence<context>();
        }

        private void mark_dead()
        {
            _self.mode = ActionMode.Dead;
        }
        
        /// <summary>
        /// Only a deadly hit returns true and marks the entity dead; any other hit returns false
        /// and changes nothing.
        /// </summary>
        public bool Block(HitInfo info)
        {
            if (deadly)
            {
                mark_dead();
                return true;
            }

            return false;
        }

        public IHitHandler SetSelf(IModelEntity self)
        {
            _self = self;
            _position = self.position;
            _startPos = self.position;
            _location.pos = self.position;
            _location.triangle = self.triangle;
            _location.passable = true;

            IPhysicScene scene = self.navScene;
            // Location is queried whenever there is a nav scene; with no nav scene, ground is
            // treated as y = 0.
            if (scene != null)
            {
                scene.GetLocationInfo(ref _location);
            }
            else
            {
                _location.pos.y = 0;
            }
            
            // The 50/50 SetMode roll may be overwritten by SetPrev or rerolled by punch_hitnormal.
            _dirMode = _info.GetDirMode();
            _setMode = _self.nextRandom < .5f ? 1 : 0;
            return this;
        }

        /// <summary>
        /// Must follow SetSelf, since it reads _self.time. For example, a previous punch that
        /// started at 10.0 s, with now at 10.2 s and ignoreAnimInterval 0.3, gives _ignorehit true.
        /// Only an airborne chain takes the previous tracked position and location, so the new arc
        /// starts from the point where the old one was.
        /// </summary>
        public IHitHandler SetPrev(IHitHandler prev)
        {
            HitHandler_Punch punch = prev as HitHandler_Punch;
            if (punch != null)
            {
                _stageVo = punch._stageVo;
                double now = _self.time.time;
                _ignorehit = (now - punch._startTime) < _info.ignoreAnimInterval;
                _setMode = punch._setMode;
                _dirMode = punch._dirMode;
                if (_stageVo.stage == hit_stage.Air)
                {
                    _position = punch._position;
                    _startPos = punch._position;
                    _location = punch._location;
                }
            }
            return this;
        }
        
        public IHitHandler Start()
        {
            // Gravity is switched off because move_v computes the vertical motion itself; Stop
            // restores the saved status.
            if (deadly) mark_dead();
            _mode = (PhysicMode) _self.physicStatus;
            PhysicStatus status = _self.physicStatus;
            status.useGravity = false;
            _self.physicStatus = status;
            // With delayBack (0.5, 1.5) and a random value of 0.25, the entity lies for 0.75 s.
            _delayBack = Mathf.Lerp(_info.power.delayBack.x, _info.power.delayBack.y, _self.nextRandom);
            
            context ctx = new context {now = _self.time.time, handler = this};
            _startTime = ctx.now;
            new AnimatorSetJob().SetInt(_self, AnimatorType.DirMode, _dirMode);
            new AnimatorSetJob().SetInt(_self, AnimatorType.SetMode, _setMode);
            
            // AwayMode stays 0 only for a normal hit on a standing entity; fly, air and lay
            // reactions set it to 1.
            int awayMode = 0;
            // A fly hit on an entity that isn't airborne plays the full launch. If it is already
            // airborne and rising, the chain starts at rising; if falling, it skips rising and
            // rolling.
            if ((_info.source & HitSource.Fly) != 0)
            {
                awayMode = 1;
                if(_stageVo.stage != hit_stage.Air)
                {
                    start_idle_fly(ref ctx);
                }
                else if(_velocity.y > 0)
                {
                    start_air_up(ref ctx);
                }
                else
                {
                    start_air_down(ref ctx);
                } 
            }
            else
            {
                switch (_stageVo.stage)
                {
                    case hit_stage.Stand:
                        start_idle_hit(ref ctx);
                        break;
                    case hit_stage.Air:
                        awayMode = 1;
                        start_air_hit(ref ctx);
                        break;
                    case hit_stage.Lay:
                        awayMode = 1;
                        start_lay_hit(ref ctx);
                        break;
                    default:
                        // Only Stand, Air and Lay exist, so any other value throws.
                        throw new ArgumentOutOfRangeException();
                }
            }
            new AnimatorSetJob().SetInt(_self, AnimatorType.AwayMode, awayMode);

            return this;
        }
        
        /// <summary>
        /// A stage that is disabled does nothing in Enter and reports false from MoveNext; Tick
        /// marks the handler done once the sequence's MoveNext returns false.
        /// </summary>
        void start_idle_fly(ref context ctx)
        {
            _tasks
                .Add(hit_fly)
                .Add(action_up)
                .Add(action_roll)
                .Add(action_down)
                .Add(action_bounce)
                .Add(action_lay)
                .Add(action_end)
                .Enter(ref ctx);
        }
        
        void start_air_up(ref context ctx)
        {
            _tasks
                .Add(action_up)
                .Add(action_roll)
                .Add(action_down)
                .Add(action_bounce)
                .Add(action_lay)
                .Add(action_end)
                .Enter(ref ctx);
        }
        
        void start_air_down(ref context ctx)
        {
            _tasks
                .Add(action_down)
                .Add(action_bounce)
                .Add(action_lay)
                .Add(action_end)
                .Enter(ref ctx);
        }
        
        /// <summary>
        /// A standing hit has no stand-up stage. It ends once the hit animation time has passed and
        /// the horizontal slide is over.
        /// </summary>
        void start_idle_hit(ref context ctx)
        {
            _tasks
                .Add(hit_nrm)
                .Add(wait_moveh)
                .Enter(ref ctx);
        }
        
        void start_air_hit(ref context ctx)
        {
            _tasks
                .Add(hit_air)
                .Add(action_down)
                .Add(action_bounce)
                .Add(action_lay)
                .Add(action_end)
                .Enter(ref ctx);
        }
        
        /// <summary>
        /// hit_lay leaves the inherited stage alone, so wait_lay keeps the entity down until the
        /// Lay dueTime set by the earlier bounce or lay.
        /// </summary>
        void start_lay_hit(ref context ctx)
        {
            _tasks
                .Add(hit_lay)
                .Add(wait_lay)
                .Add(action_end)
                .Enter(ref ctx);
        }

        /// <summary>
        /// Animator parameter hashes are computed once and shared by all handlers.
        /// </summary>
        static readonly int APunch = AnimatorType.GetHash("Punch");
        static readonly int APunchMode = AnimatorType.GetHash("punchMode");
        static readonly int APunchUp = AnimatorType.GetHash("PunchUp");
        static readonly int APunchDown = AnimatorType.GetHash("PunchDown");
        static readonly int APunchRoll = AnimatorType.GetHash("PunchRoll");
        static readonly int APunchLay = AnimatorType.GetHash("PunchLay");
        static readonly int APunchBounce = AnimatorType.GetHash("PunchBounce");
        static readonly int APunchFin = AnimatorType.GetHash("PunchFin");
        
        /// <summary>
        /// One static instance serves every handler; all of its state lives in the handler that ctx
        /// carries.
        /// </summary>
        static punch_up action_up = new punch_up();
        class punch_up : ISubTask<context>
        {
            static bool enabled(ref context ctx)
            {
                // move_v sets _velocity.y to v0 + gravity·t; with v0 6 and gravity -12, rising
                // ends at t = 0.5 s.
                return ctx.handler._velocity.y > 0;
            }
            public void Enter(ref context ctx)
            {
                if(!enabled(ref ctx)){return;}
                HitHandler_Punch hit = ctx.handler;
                hit._animStart = ctx.now;
                hit._stageVo = new stage_vo(hit_stage.Air);
                new AnimatorSetJob().Trigger(hit._self, APunchUp);
            }

            public bool MoveNext(ref context ctx)
            {
                return enabled(ref ctx);
            }
        }
        
        static punch_roll action_roll = new punch_roll();
        class punch_roll : ISubTask<context>
        {
            public void Enter(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                hit._animStart = ctx.now;
                hit._stageVo = new stage_vo(hit_stage.Air);
                new AnimatorSetJob().Trigger(hit._self, APunchRoll);
            }
            public bool MoveNext(ref context ctx) 
            {
                // The roll length comes from the entity's punch settings and is measured from this
                // stage's start.
                return ctx.now - ctx.handler._animStart < ctx.punch.GetRollTime();
            }
        }
        
        static punch_down action_down = new punch_down();
        class punch_down:ISubTask<context>
        {
            static bool enabled(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                // Falling lasts until move_v clamps the position to the ground.
                return hit.onAir;
            }
            public void Enter(ref context ctx)
            {
                if (!enabled(ref ctx)) return;
                HitHandler_Punch hit = ctx.handler;
                hit._animStart = ctx.now;
                hit._stageVo = new stage_vo(hit_stage.Air);
                new AnimatorSetJob().Trigger(hit._self, APunchDown);
            }
            public bool MoveNext(ref context ctx)
            {
                return enabled(ref ctx);
            }
        }

        static punch_bounce action_bounce = new punch_bounce();
        class punch_bounce : ISubTask<context>
        {
            public void Enter(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                hit._animStart = ctx.now;
                // The Lay due time is counted from the bounce start; punch_lay resets it from its
                // own start.
                hit._stageVo = new stage_vo(hit_stage.Lay, ctx.now + hit._delayBack); 
                new AnimatorSetJob().Trigger(hit._self, APunchBounce);
            }
            public bool MoveNext(ref context ctx)
            {
                bool enabled = ctx.now - ctx.handler._animStart < ctx.punch.GetBounceTime();
                return enabled;
            }
        }
        
        static punch_lay action_lay = new punch_lay();
        class punch_lay : ISubTask<context>
        {
            public void Enter(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                hit._animStart = ctx.now;
                hit._stageVo = new stage_vo(hit_stage.Lay, ctx.now + hit._delayBack);
                new AnimatorSetJob().Trigger(hit._self, APunchLay);
                // Clearing horizontal motion makes move_h return at once, so a lying entity stops
                // sliding.
                hit._vh = Vector3.zero;
                hit._vhlen = 0f;
            }
            public bool MoveNext(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                // With _delayBack 0.75 and lay entered at 12.0, lying ends at 12.75.
                return hit._stageVo.stage == hit_stage.Lay && ctx.now < hit._stageVo.dueTime;
            }
        }

        static punch_end action_end = new punch_end();
        class punch_end : ISubTask<context>
        {
            static bool enabled(ref context ctx)
            {
                // A deadly hit skips both Enter and MoveNext here, so a dead entity never plays
                // the stand-up and stays down.
                return !ctx.handler.deadly;
            }
            public void Enter(ref context ctx)
            {
                if (!enabled(ref ctx)) return;
                HitHandler_Punch hit = ctx.handler;
                hit._animStart = ctx.now;
                hit._stageVo = new stage_vo(hit_stage.Stand);
                new AnimatorSetJob().Trigger(hit._self, APunchFin);
            }
            public bool MoveNext(ref context ctx)
            {
                if (!enabled(ref ctx)) return false;
                HitHandler_Punch hit = ctx.handler;
                return ctx.now - hit._animStart < ctx.punch.GetStandTime(); 
            }
        }
        
        static punch_waitmoveh wait_moveh = new punch_waitmoveh();
        class punch_waitmoveh : ISubTask<context>
        {
            public void Enter(ref context ctx){}
            
            public bool MoveNext(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                // Ends when move_h stops sliding (duration reached or blocked by the nav mesh) or
                // the power duration passes.
                return hit._vhlen > 0 && ctx.now - hit._startTime < hit._info.power.duration;
            }
        }
        
        static punch_hitlay hit_lay = new punch_hitlay();
        class punch_hitlay : ISubTask<context>
        {
            public void Enter(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                hit._animStart = ctx.now;
                // A lying entity hit again doesn't slide.
                hit._vhlen = 0f;
                hit._vh = Vector3.zero;
                new AnimatorSetJob().Trigger(hit._self, APunch);
                new AnimatorSetJob().SetInt(hit._self, APunchMode,3);
            }
            public bool MoveNext(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                bool enabled = ctx.now - hit._animStart < ctx.punch.GetHitTime(PunchHit.Laydown);
                if (!enabled)
                {
                    // Fires once, on the tick where the lay-hit animation time runs out, since
                    // MoveNext then returns false.
                    new AnimatorSetJob().Trigger(hit._self, APunchLay);
                }
                return enabled;
            }
        }  

        static punch_hitfly hit_fly = new punch_hitfly();
        class punch_hitfly : ISubTask<context>
        {
            static bool enable(ref context ctx)
            {
                // Within the ignore interval the fly-hit animation is skipped, and the chain goes
                // on to rising.
                return !ctx.handler._ignorehit;
            }
            public void Enter(ref context ctx)
            {
                if (!enable(ref ctx)) return;
                HitHandler_Punch hit = ctx.handler;
                hit._animStart = ctx.now;
                hit._stageVo = new stage_vo(hit_stage.Air);
                new AnimatorSetJob().SetInt(hit._self, APunchMode,1);
                new AnimatorSetJob().SetInt(hit._self, AnimatorType.AwayMode, 1);
                new AnimatorSetJob().Trigger(hit._self, APunch);
            }
            public bool MoveNext(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                if (hit._ignorehit) return false;
                return enable(ref ctx) && ctx.now - hit._animStart <ctx.punch.GetHitTime(PunchHit.Fly);
            }
        } 
        
        static punch_hitnormal hit_nrm = new punch_hitnormal();
        class punch_hitnormal : ISubTask<context>
        {
            public void Enter(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                IModelEntity self = hit._self;
                // The SetMode is rerolled on each normal standing hit and pushed to the animator
                // along with the punch trigger.
                hit._setMode =  hit._self.nextRandom < .5f ?  1 :  0;
                hit._animStart = ctx.now;
                hit._stageVo = new stage_vo(hit_stage.Stand);
                new AnimatorSetJob().SetInt(self, AnimatorType.SetMode, hit._setMode);
                new AnimatorSetJob().Trigger(self, APunch);
                new AnimatorSetJob().SetInt(self, APunchMode, 0);
            }
            public bool MoveNext(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                float time = ctx.punch.GetHitTime(PunchHit.Normal);
                bool enabled = ctx.now - hit._animStart < time;
                return enabled;
            }
        }
        
        static punch_hitair hit_air = new punch_hitair();
        class punch_hitair : ISubTask<context>
        {
            static bool enable(ref context ctx)
            {
                return !ctx.handler._ignorehit;
            }
            public void Enter(ref context ctx)
            {
                if (!enable(ref ctx)) return;
                HitHandler_Punch hit = ctx.handler;
                hit._animStart = ctx.now;
                hit._stageVo = new stage_vo(hit_stage.Air);
                new AnimatorSetJob().Trigger(hit._self, APunch);
                new AnimatorSetJob().SetInt(hit._self, APunchMode, 2);
            }
            public bool MoveNext(ref context ctx)
            {
                return enable(ref ctx) && ctx.now - ctx.handler._animStart < ctx.punch.GetHitTime(PunchHit.Air);
            }
        }

        static punch_waitlay wait_lay = new punch_waitlay();
        class punch_waitlay : ISubTask<context>
        {
            public void Enter(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                new AnimatorSetJob().Trigger(hit._self, APunchLay);
            }
            public bool MoveNext(ref context ctx)
            {
                HitHandler_Punch hit = ctx.handler;
                return hit._stageVo.stage == hit_stage.Lay && ctx.now < hit._stageVo.dueTime;
            }
        }
        
        /// <summary>
        /// DirMode is re-sent on every tick. On the tick the sequence finishes, the stage resets to
        /// Stand, Block is cleared and the entity isn't moved. move_h must run before move_v
        /// because it overwrites all of _position, y taken from _startPos, and move_v then sets y.
        /// </summary>
        public void Tick(double now)
        {
            if (done) return;
            context ctx = new context {now = now, handler = this};
            new AnimatorSetJob().SetInt(this._self, AnimatorType.DirMode, _dirMode);
            if (!_tasks.MoveNext(ref ctx))
            {
                done = true;
                _stageVo = new stage_vo(hit_stage.Stand);
                new AnimatorSetJob().SetInt(this._self, AnimatorType.Block, 0);
                return;
            }
            move_h(now);
            move_v(now);
            _self.MoveTo(_position);
        }

        /// <summary>
        /// Returns early once _self is null, so repeated calls after the first do nothing.
        /// </summary>
        public void Stop()
        {
            if (_self == null) return;
            if (deadly)
            {
                new AnimatorSetJob().SetBool(_self, AnimatorType.IsDead, true);
                mark_dead();
            }
            _self.physicStatus = (PhysicStatus) _mode;
            _self = null;
        }

        void move_v(double now)
        {
            // Closed form y = y0 + v0·t + g·t²/2, based on _info.velocity.y since _velocity.y is
            // overwritten each tick. With y0 0, v0 6, g -12 and t 0.25, y = 1.5 - 0.375 = 1.125.
            float t = (float)(now - _startTime);
            float v0 = _info.velocity.y;
            _position.y = _startPos.y + v0 * t + _gravity * t.Sqr()*0.5f;
            _velocity.y = v0 + _gravity * t;
            
            // Ground height is floored at 0, the same as in onAir.
            float lay = Mathf.Max(_location.pos.y, 0);
            if (_position.y <= lay)
            {
                _position.y = lay;
            }
        }

        void move_h(double now)
        {
            if (_vhlen <= EPSILON) return;
            
            float t = (float)(now - _startTime);
            bool stop = false;
            
            // With duration 0.4 and t 0.5, the position is fixed at the 0.4 s point and horizontal
            // motion stops.
            if (t >= _info.power.duration)
            {
                t = _info.power.duration;
                stop = true;
            }
            _position = _startPos + _vh * t;
            if (stop)
            {
                _vh = Vector3.zero;
                _vhlen = 0f;
            }

            if (_vhlen < EPSILON) return;
            var navScene = _self.navScene;
            if(navScene == null) return;  
            // The layer is saved before the query so it can be compared with the new location.
            short layer = _location.layer;
            
            _location.pos = _position;
            navScene.GetLocationInfo(ref _location);
            if (_location.passable) return;
            
            // Moving onto a blocked location with a higher layer fires the collide buff; a blocked
            // location of any layer stops horizontal motion.
            if (_location.layer > layer)
            {
                trigger_collide_buff();
            }
            
            _vhlen = 0f;
            _vh = Vector3.zero;
        }
        
        void trigger_collide_buff()
        {
            // Needs a buff id, an attacker and an entity that hasn't been released by Stop.
            if (_collideBuff == -1) return;
            IModelEntity caster = _info.attacker;
            if (caster == null) return;
            IModelEntity target = this._self;
            if (target == null) return;
            
            FightResult result = BridgeSkillUtils.ExcuteBuff(caster.id, target.id, _collideBuff, BuffExecuteReason.CollideHit);
            if (result.isTargetDead)
            {
                // A kill from the buff makes the hit deadly, so punch_end skips standing up and
                // Stop sets IsDead.
                this.deadly = true;
            }
            _collideBuff = -1;
        }
        
        enum hit_stage
        {
            Stand,
            Air,
            Lay
        }
        
        /// <summary>
        /// dueTime defaults to 0 and is read only while the stage is Lay.
        /// </summary>
        struct stage_vo
        {
            public hit_stage stage;
            public double dueTime;
            
            public stage_vo(hit_stage st, double due=0)
            {
                stage = st; dueTime = due;
            }
        }

        /// <summary>
        /// Built fresh for each Enter or Tick call. punch reaches the settings through
        /// handler._self, so it works only between SetSelf and Stop.
        /// </summary>
        struct context
        {
            internal HitHandler_Punch handler;
            internal double now;
            private IModelEntity self => handler._self;
            private IAuxPhysic physic => self.physic;
            internal IPunchSetting punch => physic.punch;
        }
    }
}
