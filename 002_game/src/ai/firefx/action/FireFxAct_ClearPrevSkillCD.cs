/*
 * Clears the cooldown of the previous skill entry only when that entry exists and has cdClearFlag
 * set. Otherwise it does nothing and still completes with Success.
 */
using game.lua;
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_ClearPrevSkillCD : FirefxAction
    {
        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );

            var vo = input.ctrl.vo;
            // cdClearFlag is the value FireFxAct_MarkCDClearFlag writes on a skill entry, so this
            // acts on a mark left while the previous skill ran.
            var prevVo = ( vo.prev != null && vo.prev.cdClearFlag ) ? vo.prev : null;
            if( prevVo != null )
            {
                BridgeSkillUtils.ClearSkillCd( input.host.id , prevVo.source );
            }
            
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
