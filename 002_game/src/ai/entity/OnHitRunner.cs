/*
 * Runs a firefx tree on the entity it is attached to, in response to a hit caught by a tree hit
 * proof. SetInput stores clones of the input and output, and SetAttacher keeps the owner and a
 * copy of the hit context. Enter runs the first pass and Tick continues it. A pass that returns
 * anything other than Running detaches the runner and sets Done. Exit disposes the clones. Unlike
 * HitRunner it neither sets a current target nor runs hit proofs.
 */
namespace game.ai.entity
{
    using System;

    using firefx.input;
    using machine;
    using machine.vo;
    using personality.message;
    using pure.behavior;
    using pure.entity.interfaces;
    using pure.stateMachine.interfaces;
    using pure.stateMachine.machine;
    using pure.ticker;

    using Object = System.Object;

    public class OnHitRunner : IAuxInternalTick, IAuxiliary, ITicker, IBTRunner, IRunner
    {
        private firefx.input.FireFxInput   _input;
        private firefx.input.FireFxOutput  _output;
        private IModelEntity      _entity;
        private IModelEntity      _self;
        private readonly firefx.core.FirefxAction  _node;
        /// <summary>
        /// HitContext is a struct, so this holds a copy taken at SetAttacher; later changes to the
        /// caller's context do not show here.
        /// </summary>
        private HitContext       _hitCtx;

        public bool              Done { get; private set; }

        public int               runnerId { get; private set; }
        public int               sourceId { get; private set; }
        public string            sourceKey { get; private set; }


        public OnHitRunner(firefx.core.FirefxAction src)
        {
            this._node = src;
        }


        public OnHitRunner SetInput(firefx.input.FireFxInput input, firefx.input.FireFxOutput output)
        {
            this._input = input.Clone();
            this._output = output.Clone();
            // As in the other runners, workData comes from the source input's root rather than
            // from the clone.
            this._input.workData = input.root.GetWorkData();
            return this;
        }

        public OnHitRunner SetAttacher(IModelEntity me, HitContext ctx)
        {
            this._self = me;
            this._hitCtx = ctx;
            return this;
        }


        #region 3]

        void IAuxiliary.SetEntity(pure.stateMachine.interfaces.IEntity entity)
        {
            // Stays null for a non-IModelEntity, and Enter and Tick would then fail on Detach.
            this._entity = entity as IModelEntity;
        }

        public void Enter()
        {
            var status = update_tree(this._node, this._input, this._output);
            // Failure detaches at once. The Success case below also detaches, so only Running
            // keeps the runner attached.
            if (status == BehaviorStatus.Failure)
            {
                this._entity.Detach(this);
                this.Done = true;
                return;
            }

            if (status != BehaviorStatus.Running)
            {
                this.Done = true;
                this._entity.Detach(this);
            }
        }


        /// <summary>
        /// Same sequence pass as HitRunner.update_tree: COMPLETE children are skipped, the first
        /// Failure or Running returns at once, and an all-Success pass, or no children, returns
        /// Success.
        /// </summary>
        private static BehaviorStatus update_tree(firefx.core.FirefxAction node, firefx.input.FireFxInput input, firefx.input.FireFxOutput output)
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
            // The tick time is written into the cloned input before the pass so time-based nodes
            // see it.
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
        /// Disposes the clones made in SetInput; null checks cover a runner that never got input.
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
