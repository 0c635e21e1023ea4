/*
 * Applies one attack's firefx tree to a target entity. The caller sets fields with the Set
 * methods, then OnHit attaches the runner to the target. IAuxiliary.SetEntity stores the entity
 * and requires a runtime controller. Enter runs the entity's before-hit proofs, then the tree's
 * first pass. If that pass fails, the runner detaches with no effect. Otherwise it either records
 * only death, during a skip window, or runs fire_hit, which builds a HitInfo, feeds it to the hit
 * collection, triggers the AI, notifies, tints and handles the attacker dying. Tick continues the
 * tree until a pass stops returning Running, and then detaches.
 */
namespace game.ai.entity
{
    using System;

    using machine;
    using machine.vo;
    using mono.data;
    using personality.message;
    using physic;
    using pure.behavior;
    using pure.entity.interfaces;
    using pure.stateMachine.interfaces;
    using pure.stateMachine.machine;
    using pure.ticker;
    using pure.utils.mathTools;
    using pure.utils.tween;
    using UnityEngine;

    using Object = System.Object;

    public class HitRunner : IAuxInternalTick, IAuxiliary, ITicker, IBTRunner, IRunner
    {
        private firefx.input.FireFxInput   _input;
        private firefx.input.FireFxOutput  _output;
        private IModelEntity      _entity;
        private IModelEntity      _attacker;
        private readonly firefx.core.FirefxAction  _node;

        /// <summary>
        /// Whether this attack may knock the target away, and its strength; both are read only by
        /// get_hitaway.
        /// </summary>
        private bool             _hitFly;
        private float            _hitPower;
        private float            _stun;
        private float            _flyStun;
        /// <summary>
        /// When true, Enter asks the output to end the fight between input and entity after a
        /// successful pass.
        /// </summary>
        private bool             _forceFight;
        private IModelEntity     _target;
        private RpxController    _rpx;

        public bool              Done { get; private set; }

        public int               runnerId { get; private set; }
        public int               sourceId { get; private set; }
        public string            sourceKey { get; private set; }


        public HitRunner(firefx.core.FirefxAction src)
        {
            this._node = src;
        }


        public HitRunner SetFly(bool fly, float power)
        {
            this._hitFly    = fly;
            this._hitPower  = power;
            return this;
        }

        public HitRunner SetInput(firefx.input.FireFxInput input, firefx.input.FireFxOutput output)
        {
            this._input = input.Clone();
            this._output = output.Clone();
            // The cloned output is reset for this runner so state from the source output is
            // cleared.
            this._output.ResetForHitRunner();
            this._input.workData = input.root.GetWorkData();
            return this;
        }

        public HitRunner SetStun(float stun, float flyStun)
        {
            this._stun    = stun;
            this._flyStun = flyStun;
            return this;
        }


        public HitRunner SetTarget(IModelEntity me, IModelEntity target)
        {
            this._attacker = me;
            this._target   = target;
            return this;
        }

        public HitRunner SetForceFight(bool value)
        {
            this._forceFight = value;
            return this;
        }

        /// <summary>
        /// Called last after the setters. AppendTarget reads _entity right after the attach, so it
        /// relies on _entity being set by then.
        /// </summary>
        internal void OnHit()
        {
            this._target.Attach(this);
            this._input.AppendTarget(this._entity);
        }

        #region 3]


        void IAuxiliary.SetEntity(pure.stateMachine.interfaces.IEntity entity)
        {
            // A non-IModelEntity leaves _entity null and skips the controller check.
            this._entity = entity as IModelEntity;
            if (this._entity == null)
            {
                return;
            }

            this._rpx = this._entity.runtimeController;
            this.asset_rpx();
        }


        /// <summary>
        /// Throws when the entity has no runtime controller, since fire_hit and get_hit call it.
        /// </summary>
        private void asset_rpx()
        {
            if (this._rpx == null)
            {
                var str = $"{this._entity.name} has no runtime control, mode= {this._entity.mode}";
                throw new Exception(str);
            }
        }

        private void run_hitproof()
        {
            // Only attacker, input and output are filled; relation, current, rebound and
            // searchArea keep default values.
            HitContext ctx = default;
            ctx.attacker = this._attacker;
            ctx.input = this._input;
            ctx.output = this._output;
            this._entity.hitProofCollection.OnHit(HitPhase.OnBeforeHit, ref ctx);
        }


        public void Enter()
        {
            this._input.currentTarget = this._entity;
            // Proofs run before the tree so they can react to the hit first, for example by
            // rebounding or attaching a runner.
            this.run_hitproof();
            var status = update_tree(this._node, this._input, this._output);
            // A failed first pass detaches the runner with no hit applied.
            if (status == BehaviorStatus.Failure)
            {
                this._entity.Detach(this);
                this.Done = true;
                return;
            }

            if (this._forceFight)
            {
                this._output.EndFight(this._input, this._entity);
            }

            var now  = this._entity.time.time;
            var skip = this._entity.buffCollection.skipHitDuetime;
            // While the entity's skip time lies ahead of its current time, no reaction plays and
            // only death is recorded.
            if (skip > now)
            {
                this.bypass_hit();
            }
            else
            {
                this.fire_hit();
            }

            // Done is set only when the pass did not return Running; a running tree stays attached
            // for Tick.
            if (status != BehaviorStatus.Running)
            {
                this.Done = true;
                this._entity.Detach(this);
            }
        }

        private void fire_hit()
        {
            var output = this._output.result;
            // A dodge ends here unless the target died anyway.
            if (!output.isTargetDead && output.isDodge) 
            {
                return;
            }

            var mode = this._entity.mode;
            if (mode == ActionMode.Dead)
            {
                return;
            }

            // A hitInfo already on the output, such as the reversed one from a rebound, is used
            // instead of a new one.
            var info = this._output.hitInfo ??
                       new HitInfo().SetAttacker(this._attacker)
                                    .SetSelf(this._entity)
                                    .SetStun(this._stun, this._flyStun);

            // Stun keeps the larger value through SetStun; the stun speed is clamped by
            // SetStunSpeed.
            info
            .SetStun(this._stun, this._flyStun)
            .SetStunSpeed(output.stunSpeed)
            ;

            // Death takes precedence over a critical hit; a hit that is neither lethal nor
            // critical adds no source.
            if (output.isTargetDead)
            {
                info = this.get_killed(info);
            }
            else if (output.isCritical)
            {
                info = this.get_hit(info);
            }

            // A HitInfo with no source flags is never added. For example, a plain non-critical hit
            // with a new HitInfo still sends the message below but plays no reaction.
            if (info.source != 0)
            {
                // The attack list is cleared and the hit trigger fired only if the collection
                // accepted the hit.
                if (this._entity.hitCollection.Add(info))
                {
                    this._entity.attackCollection.Clear();
                    this._entity.runtimeController.GetParam().SetTrigger(AIMachineParameter.TRIGGER_ON_HIT);
                }
            }

            new Message_Attack().Set(this._attacker, this._entity).Notify();

            if (!output.isTargetDead)
            {
                // Only a living target gets the hit tint.
                this._entity.Attach(auxliliary.Aux_HitColor.Get());
            }


            if (output.isHostDead)
            {
                this.on_attacker_dead();
            }
        }


        /// <summary>
        /// The attacker receives a deadly hit with zero stun from the entity. With the default
        /// ignoreDeadMode, an attacker already in Dead mode rejects it.
        /// </summary>
        private void on_attacker_dead()
        {
            var deadInfo = new HitInfo()
                           .SetAttacker(this._entity)
                           .SetSelf(this._attacker)
                           .SetStun(0, 0)
                           .SetDead(true);

            if (this._attacker.hitCollection.Add(deadInfo))
            {
                this._attacker.attackCollection.Clear();
                this._attacker.runtimeController.GetParam().SetTrigger(AIMachineParameter.TRIGGER_ON_HIT);
            }
        }

        private void bypass_hit()
        {
            var output = this._output.result;
            if (!output.isTargetDead && output.isDodge)
            {
                return;
            }
            // Death is recorded by mode alone, without a HitInfo or a trigger.
            if (output.isTargetDead)
                this._entity.mode = ActionMode.Dead;
        }


        /// <summary>
        /// Needs the AI's CAN_HIT flag and the Hit bit of hitMode; without either, the info comes
        /// back unchanged and carries no source.
        /// </summary>
        private HitInfo get_hit(HitInfo info)
        {
            if (!this._entity.runtimeController.GetParam().GetBool(AIMachineParameter.CAN_HIT))
            {
                return info;
            }

            var data = this._entity.data;
            if ((data.hitMode & HitMode.Hit) == 0)
                return info;

            info.SetSource(HitSource.Hit);
            info = this.get_hitaway(info);
            return info;
        }

        private HitInfo get_killed(HitInfo info)
        {
            info.SetDead(true)
                .SetSource(HitSource.Hit);
            var data = this._entity.data;
            // Chance roll. For example, with dieAwayPossibility 0.3 a roll of 0.2 adds the
            // knock-away and a roll of 0.5 does not. get_hitaway changes the same object, so its
            // return value is not needed.
            if (this._entity.nextRandom <= data.dieAwayPossibility)
            {
                this.get_hitaway(info);
            }

            return info;
        }


        /// <summary>
        /// A knock-away happens only when SetFly allowed it, the entity's hitMode has the Fly bit,
        /// and the physic weight is below the power. For example, power 10 and weight 4 push 2.5
        /// units over 0.1 s, which is not breakable; power 3 and weight 4 add nothing.
        /// </summary>
        private HitInfo get_hitaway(HitInfo info)
        {
            var data = this._entity.data;
            if (!this._hitFly || (data.hitMode & HitMode.Fly) == 0)
                return info;

            var physic = this._entity.physic;
            if (physic != null && physic.weight < this._hitPower)
            {
                var distance = this._hitPower / physic.weight;
                info.SetSource(HitSource.Hit | HitSource.Move | HitSource.Fly)
                    .SetTween(0.1f, EaseType.Linear)
                    .SetPush(distance, -1);
            }

            return info;
        }

        /// <summary>
        /// Sequence pass identical to CaptureRunner's: COMPLETE children are skipped, the first
        /// Failure or Running returns at once, and only an all-Success pass returns Success.
        /// </summary>
        private static BehaviorStatus update_tree(
                firefx.core.FirefxAction node,
                firefx.input.FireFxInput input,
                firefx.input.FireFxOutput output)
        {
            for (var i = 0; i < node.numChildren; i++)
            {
                var child = node.GetChildAt(i);
                if (child.GetStatus(input) == pure.database.structure.tree.CompStatus.COMPLETE)
                    continue;

                var status = child.Update(input, output);
                switch (status)
                {
                    case BehaviorStatus.Failure:
                    case BehaviorStatus.Running: return status;
                    case BehaviorStatus.Success:
                        break;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
            return BehaviorStatus.Success;
        }

        void ITicker.Tick(double now)
        {
            // There is no Done check here; the runner is detached as soon as a pass stops
            // returning Running.
            this._input.now = now;
            var status = update_tree(this._node, this._input, this._output);

            if (status != BehaviorStatus.Running)
            {
                this._entity.Detach(this);
                this.Done = true;
            }
        }
        #endregion

        #region 2]


        /// <summary>
        /// Disposes only the clones; Done is not changed here.
        /// </summary>
        public void Exit()
        {
            this._input?.Dispose();
            this._output?.Dispose();
        }

        #endregion


        void IRunner.Pause() {}

        void IRunner.Resume() {}
    }
}
