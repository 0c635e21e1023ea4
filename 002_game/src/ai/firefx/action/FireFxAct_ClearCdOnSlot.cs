/*
 * Clears the skill cooldowns on the configured slot for the host in one OnStart call, passing mode
 * to the bridge as an int.
 */
using game.lua;
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_ClearCdOnSlot : FirefxAction
    {
        public int slot;
        public SlotCdClearMode mode;

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );

            BridgeSkillUtils.ClearSkillCdOnSlot( input.host.id , slot , (int)mode );
            // No result from the bridge is checked; the node completes at once and OnUpdate always
            // reports Success.
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
