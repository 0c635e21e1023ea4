/*
 * Runs attacks taken from the model's attack collection. Start clears the running animation and
 * fires one AttackRunner. Each update ticks that runner; when it finishes, or the collection's
 * breakFrame rises past the recorded frame, the action tears down and tries the next attack. In
 * Once mode only the first attempt fires. The action fails when an attempt is refused, when no
 * attack is available, or when no runner exists. Stopping exits the runner, clears temporary
 * hit-proof state, and unlocks and deletes the current attack.
 */
using game.ai.entity;
using game.ai.machine.vo;
using game.ai.runner;
using game.mono;
using game.mono.manager;
using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.animation;
using pure.utils.enumeration;
using pure.database.structure.tree;

namespace game.ai.machine.action.core
{
    public class AIAct_Attack : CpxAction
    {
        public Mode mode;


        /// <summary>
        /// count rises before TryGet, so a failed fetch still counts. In Once mode the first call
        /// sees count 0 and fires, leaving count 1; the call after the runner finishes sees count 1
        /// and fails.
        /// </summary>
        private void try_fire(Context ctx, IModelEntity model)
        {
            if (mode == Mode.Once && ctx.count > 0)
            {
                ctx.status = CompStatus.FAILURE;
                return;
            }

            ctx.count++;
            if (!model.attackCollection.TryGet(out var vo))
            {
                ctx.status = CompStatus.FAILURE;
                return;
            }

            // Recording breakFrame lets move_next notice when the collection's value later rises
            // above it.
            ctx.frame = model.attackCollection.breakFrame;
            var r = new AttackRunner();
            r.SetEntity(model).SetVO(vo).Enter();
            ctx.runner = r;
            ctx.status = CompStatus.RUNING;
        }

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var context = GetContext<Context>(input);
            context.status = CompStatus.RUNING;
            new AnimatorSetJob().SetBool(model, AnimatorType.IsRunning, false);
            context.count = 0;
            try_fire(context, model);
        }

        /// <summary>
        /// Unlike the normal-completion path in move_next, this also deletes the current attack.
        /// </summary>
        private static void remove_fire(Context ctx, IModelEntity model)
        {
            ctx.Clear();
            model.hitProofCollection.ClearTemp();
            model.attackCollection.Unlock();
            model.attackCollection.DeleteCurrent();
        }

        private void move_next(Context ctx, IModelEntity model, double now)
        {
            if (ctx.status != CompStatus.RUNING) return;
            // A higher breakFrame interrupts the running attack: it is deleted, not just unlocked,
            // before the next one is tried.
            if (model.attackCollection.breakFrame > ctx.frame)
            {
                remove_fire(ctx, model);
                try_fire(ctx, model);
            }


            // After a failed try_fire the runner was already cleared, so this check also ends the
            // action.
            if (ctx.runner == null)
            {
                ctx.status = CompStatus.FAILURE;
                return;
            }

            ctx.runner.Tick(now);
            // On normal completion the attack is unlocked but kept, and the next attack is
            // attempted at once.
            if (ctx.runner.Done)
            {
                model.hitProofCollection.ClearTemp();
                model.attackCollection.Unlock();
                ctx.Clear();
                try_fire(ctx, model);
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var context = GetContext<Context>(input);
            move_next(context, model, input.now);
            return context.status.Get();
        }

        protected override void OnStop(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var context = GetContext<Context>(input);
            remove_fire(context, model);

            base.OnStop(input, output);
        }

        /// <summary>
        /// Clear exits and nulls the runner, so calling it again, as OnStop and Clean both may,
        /// does nothing more.
        /// </summary>
        private class Context : RpxContext
        {
            internal AttackRunner runner;
            internal int frame;
            internal int count;

            internal void Clear()
            {
                if (runner != null)
                {
                    runner.Exit();
                    runner = null;
                }
            }

            protected override void Clean()
            {
                base.Clean();
                Clear();
            }
        }

        /// <summary>
        /// Keep fires successive attacks until one is unavailable; Once allows a single attempt per
        /// start.
        /// </summary>
        public enum Mode
        {
            Keep, Once
        }
    }
}
