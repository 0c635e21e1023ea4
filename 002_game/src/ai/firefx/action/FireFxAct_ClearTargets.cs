/*
 * Empties input.targets in OnStart. Status is set to COMPLETE before the list is cleared, and
 * OnUpdate always reports Success.
 */
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_ClearTargets : FirefxAction
    {
        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );
            ctx.status = CompStatus.COMPLETE;

            input.targets.Clear();
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
