/*
 * Writes clearable into cdClearFlag on the controller's current skill entry and completes.
 * FireFxAct_ClearPrevSkillCD later reads this flag from the previous entry to decide whether to
 * clear that skill's cooldown.
 */
using game.lua;
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_MarkCDClearFlag : FirefxAction
    {
        public bool clearable;

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );

            input.ctrl.vo.cdClearFlag = clearable;
            
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
