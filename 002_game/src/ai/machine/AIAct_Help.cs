/*
 * A help node with no behaviour of its own: OnStart marks its RpxZero context complete, so the
 * first update already reports the finished status. The interval and threshold parameters are
 * exposed on the node.
 */
using game.ai.entity;
using game.ai.personality;
using game.ai.personality.task;
using game.ai.runner;
using game.manager;
using game.mono.data;
using game.physic;
using pure.stateMachine.machine;
using pure.behavior;
using pure.database.structure.tree;


namespace game.ai.machine
{
    namespace action
    {
        namespace npc
        {
            public class AIAct_Help : CpxAction
            {
                //
                // -----------------------------------------------------------------------
                //
                //                        Cpx 状态
                //
                // -----------------------------------------------------------------------

                public float interval;
                public float threshold;

                // No behaviour of its own: the node completes on its first update.
                protected override void OnStart(CpxInput input, CpxOutput output)
                {
                    GetContext<RpxZero>(input).status = CompStatus.COMPLETE;
                }

                protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
                {
                    // Only reports the status that OnStart set.
                    return GetContext<RpxZero>(input).status.Get();
                }
            }
        }
    }
}
