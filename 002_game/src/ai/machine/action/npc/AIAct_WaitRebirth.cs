/*
 * Holds an NPC in place until its rebirth time. The due time is the moment it entered Dead mode
 * plus its rebirth duration, and it is checked against input.now on each update. Non-NPC hosts
 * complete at once.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using game.ai.entity;
using game.mono.data;

namespace game.ai.machine.action.npc
{
    public class AIAct_WaitRebirth : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            Context      context = GetContext<Context>(input);
            IModelEntity model   = input.GetEntity<IModelEntity>();
            // Targets are cleared before waiting, for every host including non-NPCs.
            model.targets.Clear();
            if (!(model.data is Aux_Npc npc)) {
                context.status = CompStatus.COMPLETE;
                return;
            }

            double deathTime = npc.GetModeTime(ActionMode.Dead);
            // If no death time is recorded, the host's current time is used instead.
            if (deathTime <= 0) deathTime = model.time.time;
            float rebirthDuration = npc.rebirthDuration;
            // A duration of zero or less becomes infinity, so the wait never ends by time.
            // Otherwise, for example, death at 100 with a duration of 5 gives a due time of 105.
            if (rebirthDuration <= 0) rebirthDuration                 = float.PositiveInfinity;
            context.dueTime                                          = deathTime + rebirthDuration;
            context.status                                           = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            Context context = GetContext<Context>(input);
            if (input.now >= context.dueTime) context.status = CompStatus.COMPLETE;
            return context.status.Get();
        }

        private sealed class Context : RpxContext
        {
            internal double dueTime;
        }
    }
}
