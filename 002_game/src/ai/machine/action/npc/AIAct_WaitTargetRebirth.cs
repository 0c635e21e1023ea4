/*
 * Waits while the host's current target stays the same live entity within the NPC's chase range.
 * OnStart records that target, logging an error and completing if there is none. Each update,
 * check completes when the target is replaced, disposed, or out of chase range.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.debug;
using game.ai.entity;
using game.mono.range;

namespace game.ai.machine.action.npc
{
    public sealed class AIAct_WaitTargetRebirth : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            Context      context     = GetContext<Context>(input);
            IModelEntity model       = input.GetEntity<IModelEntity>();
            context.target = model.targets.Get(TargetType.Current);
            if (context.target == null) {
                GlobalLogger.Error("target is null");
                context.status = CompStatus.COMPLETE;
            } else context.status = CompStatus.RUNING;
        }

        private static void check(Context ctx, IModelEntity model)
        {
            if (ctx.status != CompStatus.RUNING) return;
            // A host whose data is not Aux_Npc is never checked, so for such hosts the action
            // keeps running.
            if (!(model.data is Aux_Npc npc)) return;
            IModelEntity target = model.targets.Get(TargetType.Current);
            // This is a reference comparison: any retargeting ends the wait, even to another valid
            // entity.
            if (target != ctx.target) {
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            if (ctx.target.isDisposed) {
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            // Leaving the chase range also ends the wait.
            if (!npc.InRange(ctx.target, NpcRangeUsage.Chase)) ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            Context context = GetContext<Context>(input);
            IModelEntity model   = input.GetEntity<IModelEntity>();
            check(context, model);
            return context.status.Get();
        }

        private sealed class Context : RpxContext
        {
            internal IModelEntity target;

            /// <summary>
            /// Drops the target reference so a recycled context does not keep the entity alive.
            /// </summary>
            protected override void Clean() { target = null; }
        }
    }
}
