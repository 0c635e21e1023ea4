/*
 * Reads the host's animation index for the current skill source from the bridge into
 * output.actionIndex. When no skill is set (skill 0), it fails instead and leaves the output
 * untouched.
 */
using game.lua;
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 获取当前轮次的序列id
    /// </summary>
    public sealed partial class FireFxAct_GetAnimIndex : FirefxAction
    {
        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );

            var skillId = input.ctrl.skill;
            if( skillId == 0 )
            {
                ctx.status = CompStatus.FAILURE;
            }
            else
            {
                output.actionIndex = BridgeSkillUtils.GetAnimIndex( input.host.id , input.fxSource );
                ctx.status         = CompStatus.COMPLETE;
            }
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );
            // Only the status stored in OnStart decides between Success and Failure, so this node
            // never reports Running.
            return ctx.status == CompStatus.FAILURE ? BehaviorStatus.Failure : BehaviorStatus.Success;
        }
    }
}
