/*
 * Asks the bridge to create the next skill entry for skillId on the host and, on success, adds it
 * to the host's attack collection. Either way the node completes with Success.
 */
using game.lua;
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.physic;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 释放技能
    /// </summary>
    public sealed partial class FireFxAct_FireSkill : FirefxAction
    {
        public int skillId;

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {

            if( BridgeSkillUtils.CreateNextVO( input.host.id , skillId , out var vo ) )
            {
                input.host.attackCollection.Add( vo );
            }

            // The context is fetched after the bridge call, and status is set to COMPLETE whether
            // or not an entry was created.
            var ctx = GetContext<DefaultContext>( input );
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
