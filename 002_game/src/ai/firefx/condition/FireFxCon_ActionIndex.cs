/*
 * Condition leaf that passes when the output's action index equals the configured index. OnStart
 * decides once and stores the verdict in the node context, and OnUpdate only replays it.
 */
using pure.behavior;
using game.ai.firefx.input;
using core = game.ai.firefx.core;

namespace game.ai.firefx.condition
{
    public sealed class FireFxCon_ActionIndex : core.FirefxAction
    {
        /// <summary>
        /// Compared by exact equality with output.actionIndex.
        /// </summary>
        public int index;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            GetContext(input).status = output.actionIndex == index ? pure.database.structure.tree.CompStatus.COMPLETE : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return GetContext(input).status == pure.database.structure.tree.CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
