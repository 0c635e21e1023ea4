/*
 * Waits until the host NPC's rebirth duration has passed, counted from when it entered the Dead
 * mode. Hosts whose data is not an Aux_Npc succeed at once.
 */
using game.ai.entity;
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;
using pure.assetdb;

namespace game.ai.scenetree
{
    public sealed class SceneAct_WaitRebirth : SceneActBase
    {

        protected override void OnStart(SceneInput input, SceneOutput output)
        {

            var ctx = GetContext<Context>(input);
            ctx.duetime = 0;
            var npc = input.host.data as Aux_Npc;
            if (npc == null)
            {
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            double duration = npc.rebirthDuration;


            if (duration <= 0.0)
            {
                // A rebirth duration of zero or less gives an infinite due time, so the node keeps
                // returning Running.
                duration = double.PositiveInfinity;
            }
            var timeStartDead = npc.GetModeTime(ActionMode.Dead);

            // With no recorded dead time the wait starts now. For example, now 50 and duration 8
            // give a duetime of 58, while a dead time of 45 would give 53.
            if (timeStartDead <= 0) timeStartDead = input.now;

            ctx.duetime = timeStartDead + duration;

            ctx.status = CompStatus.RUNING;

        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);

            if (ctx.status == CompStatus.RUNING)
            {
                // The comparison is strict, so the node succeeds on the first update later than
                // duetime.
                if (input.now > ctx.duetime)
                {
                    ctx.status = CompStatus.COMPLETE;
                }
            }

            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }

        class Context : BTContext
        {
            internal double duetime;
        }
    }
}
