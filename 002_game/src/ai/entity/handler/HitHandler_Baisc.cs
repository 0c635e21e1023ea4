/*
 * Plays one basic hit reaction on an entity. It sets hit, rebound or death animator parameters,
 * may tween the entity along a knockback path, and stops once the stun time has run out. Callers
 * build it with a HitInfo, call SetSelf, then Start, then Tick each frame until done, and Block
 * merges later hits into the running one. Stop resets the animator values this handler set, as
 * recorded in _animMode, and releases the skill lock the tween took.
 */
using System;
using game.ai.machine;
using game.lua;
using pure.ticker;
using pure.utils;
using pure.utils.animation;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.entity.handler
{
    public class HitHandler_Baisc : IHitHandler
    {
        private HitInfo _info;
        private IModelEntity _self;


        TweenStruct<Vector3> _tween;
        /// <summary>
        /// Records which animator parameters this handler set, so clear_animator resets only those.
        /// </summary>
        [Flags]
        enum AnimMode {
            Dir = 0x1,
            Away = 0x2,
            Set = 0x4,
            Trigger = 0x8,
        }

        private bool _started;
        private double _duetime;
        private bool _stoped;
        AnimMode _animMode = 0;

        public bool deadly { get; private set; }

        public bool done { get; private set; }

        public bool breakable { get; private set; }

        public bool onAir { get { return false; } }

        //撞墙触发performance
        private bool detectCollide {
            // Wall collision applies only to a living target hit by a moving attack from a known
            // attacker, with a collide buff id other than -1.
            get 
            {
                if (_info.collideBuffId == -1) return false;
                if (_info.attacker == null) return false;
                if (deadly) return false;
                return (_info.source & HitSource.Move) != 0;
            }
        }

        public HitHandler_Baisc(HitInfo info)
        {
            _info = info;
            breakable = info.breakable;
            deadly = info.deadly;
        }

        /// <summary>
        /// A reaction that is already deadly absorbs every later hit and returns true. Otherwise a
        /// later hit can extend the stun end time and can turn the reaction deadly, which switches
        /// the animator to death at once; the method then returns false.
        /// </summary>
        public bool Block(HitInfo info)
        {
            if (deadly) return true;

            _duetime = Math.Max(_duetime, get_duetime(info));

            bool _dead = deadly || info.deadly;
            if (deadly != _dead)
            {
                deadly = _dead;
                if (_dead) set_dead_animator();
            }

            return false;
        }

        public IHitHandler SetSelf(IModelEntity value)
        {
            _self = value;
            return this;
        }

        public IHitHandler SetPrev(IHitHandler prev) { return this; }

        private void set_animator()
        {
            if (deadly)
            {
                set_basic_animator();
                set_dead_animator();
            }
            else if ((_info.source & HitSource.Rebound) != 0)
            {
                set_rebound_animator();
            }
            else
            {
                set_basic_animator();
                set_hit_animator();
            }
        }

        private void set_basic_animator()
        {
            var dir = _info.GetDirMode();
            var away = ((_info.source & HitSource.Fly) != 0 ? 1 : 0);
            // Chooses the set variant from the entity's random value; anything above 0.5 gives 1.
            var set = (_self.nextRandom > 0.5f ? 1 : 0);

            new AnimatorSetJob().SetInt(_self, AnimatorType.DirMode, dir);
            new AnimatorSetJob()
                .SetInt(_self, AnimatorType.AwayMode, away)
                .SetInt(_self, AnimatorType.SetMode, set);

            // Only non-zero values are recorded, because a zero needs no reset later.
            if (away != 0) _animMode |= AnimMode.Away;
            if (set != 0) _animMode |= AnimMode.Set;
            if (dir != 0) _animMode |= AnimMode.Dir;
        }

        private void set_dead_animator()
        {
            new AnimatorSpeedJob().Call(_self, 1f); //去掉受击灰度恢复后，animator被改变
            new AnimatorSetJob()
                .SetInt(_self, AnimatorType.Block, 0)
                .SetBool(_self, AnimatorType.IsDead, true);
        }

        private void set_hit_animator()
        {
            new AnimatorSetJob().Trigger(_self, AnimatorType.TriggerHit);
            _animMode |= AnimMode.Trigger;
        }

        private void set_rebound_animator()
        {
            new AnimatorSetJob().Trigger(_self, AnimatorType.HitBack);
            _animMode |= AnimMode.Trigger;
        }

        public IHitHandler Start()
        {
            // Repeated Start calls do nothing after the first.
            if (_started) return this;
            _started = true;
            // Max keeps any later end time already set by an earlier Block.
            _duetime = Math.Max(_duetime, get_duetime(_info));

            set_animator();
            mark_dead();

            if ((_info.source & HitSource.Move) != 0)
            {
                // A move of 0.0001 seconds or less snaps straight to the end point and checks the
                // wall buff at once. A longer one tweens from moveBegin to moveEnd and holds the
                // skill lock until Stop.
                if (_info.moveDuration > 0.0001f)
                {
                    _tween = new TweenStruct<Vector3>()
                        .SetStartValue(_info.moveBegin)
                        .SetEndValue(_info.moveEnd)
                        .SetDuration(_info.moveDuration)
                        .SetEaseType(_info.moveEase)
                        .Play(_self.time.time);

                    _self.runtimeController.GetParam().SetBool(AIMachineParameter.IS_LOCK_BY_SKILL, true);
                }
                else
                {
                    _self.MoveTo(_info.moveEnd);
                    trigger_collidebuff();
                }
            }

            return this;
        }

        public void Tick(double now)
        {
            if (_tween != null)
            {
                Vector3 pos = _tween.Update(now);
                _self.MoveTo(pos);

                // The wall buff is checked when the tween finishes, not when it starts.
                if (_tween.state == TweenState.STOPPED) 
                {
                    dispose_tween();
                    trigger_collidebuff();
                }
            }

            // The handler ends on the first Tick after the stun end time, even if the tween is
            // still running.
            if (now > _duetime)
            {
                Stop();
            }
        }

        public void Stop()
        {
            // Stop runs once; later calls return early.
            if (_stoped) return;
            _stoped = true;
            dispose_tween();
            clear_animator();
            done = true;
        }

        private void dispose_tween()
        {
            if (_tween != null)
            {
                _tween.Reset();
                _tween = null;
            }
        }

        private void trigger_collidebuff()
        {
            if (!detectCollide) return;
            if (!_info.collideWall) return;
            // A layer offset of zero or below skips the buff.
            if (_info.colliderLayerOffset <= 0) return;
            if (_info.attacker == null || _self == null) return;

            // If the buff kills the target, the reaction turns deadly and the away mode is cleared
            // before the death parameters are set.
            if (BridgeSkillUtils
                .ExcuteBuff(_info.attacker.id, _self.id, _info.collideBuffId, game.ai.firefx.enums.BuffExecuteReason.CollideHit)
                .isTargetDead) {
                deadly = true;
                new AnimatorSetJob().SetInt(_self, AnimatorType.AwayMode, 0);
                set_dead_animator();
            }
        }

        private void clear_animator()
        {
            // The skill lock is released on every stop, with or without a tween; a deadly hit then
            // keeps its animator values.
            _self.runtimeController.GetParam().SetBool(AIMachineParameter.IS_LOCK_BY_SKILL, false);
            if (deadly) return;
            if((_animMode & AnimMode.Away) != 0) new AnimatorSetJob().SetInt(_self, AnimatorType.AwayMode, 0);
            if((_animMode & AnimMode.Dir) != 0) new AnimatorSetJob().SetInt(_self, AnimatorType.DirMode, 0);
            if((_animMode & AnimMode.Set) != 0) new AnimatorSetJob().SetInt(_self, AnimatorType.SetMode, 0);
            if((_animMode & AnimMode.Trigger) != 0) new AnimatorSetJob().SetInt(_self, AnimatorType.Block, 0);
        }

        private void mark_dead()
        {
            if (deadly) _self.mode = game.mono.data.ActionMode.Dead;
        }

        private double get_duetime(HitInfo info)
        {
            // Flying hits use stunFly and all others use stun, and both are scaled by stunSpeed:
            // stun 0.5 with stunSpeed 2 ends 1.0 seconds after the entity's current time.
            float stunDuration = (info.source & HitSource.Fly) == 0 ? info.stun : info.stunFly;
            stunDuration *= info.stunSpeed;

            return _self.time.time + stunDuration;
        }
    }
}
