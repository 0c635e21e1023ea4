/*
 * Computes an animation sequence index for the host's current skill and stores it in
 * output.actionIndex, all during OnStart. OnUpdate then reports Failure when no skill was set and
 * Success otherwise.
 */
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.lua;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_CalcAnimIndex : FirefxAction
    {
        // ___ VARS __________________________________________________________________

        public float interval;
        public int maxActions;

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
                // The inspector values are clamped before use: maxActions below 1 becomes 1, and
                // interval below 0.5 becomes 0.5. For example, an interval of 0.2 is passed as
                // 0.5. The clamp overwrites the fields, so it stays on this node.
                if( maxActions <= 0 ) maxActions = 1;
                if( interval < 0.5f ) interval   = .5f;

                output.actionIndex = BridgeSkillUtils.CalcAnimIndex( input.host.id , input.fxSource , interval , maxActions );
                ctx.status         = CompStatus.COMPLETE;
            }
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );
            return ctx.status == CompStatus.FAILURE ? BehaviorStatus.Failure : BehaviorStatus.Success;
        }
    }
}
