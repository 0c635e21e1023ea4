/*
 * Condition leaf that passes when the output result's target-dead flag equals compare, so it can
 * select either killing hits or non-killing hits. OnStart decides and OnUpdate replays the
 * verdict.
 */
using pure.behavior;
using game.ai.firefx.input;
using core = game.ai.firefx.core;

namespace game.ai.firefx.condition
{
    public sealed class FireFxCon_IsKillHit : core.FirefxAction
    {
        /// <summary>
        /// Expected value of isTargetDead.
        /// </summary>
        public bool compare;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            GetContext(input).status = output.result.isTargetDead == compare ? pure.database.structure.tree.CompStatus.COMPLETE : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return GetContext(input).status == pure.database.structure.tree.CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
