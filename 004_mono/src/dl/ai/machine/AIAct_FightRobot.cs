/*
 * Action node that marks its progress context complete as soon as it starts and returns Success on
 * every update, so it finishes on its first update and does nothing else.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace dl.ai.machine
{
    /// <summary>
    /// Completes at start and succeeds on every update.
    /// </summary>
    public class AIAct_FightRobot : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxProgress>(input);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
