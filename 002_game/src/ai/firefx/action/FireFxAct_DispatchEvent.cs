/*
 * Raises a skill event named eventName and carrying the host entity through
 * AreaSkillTrigger_Dll.triggers, then completes. A new event object is built on each start, and
 * eventName is passed without a null or empty check.
 */
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.mono.area;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_DispatchEvent : FirefxAction
    {
        public string eventName;

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );

            var evt = new AreaSkillTrigger_Dll.SkillEvent
            {
                name = eventName ,
                entity = input.host
            };
            AreaSkillTrigger_Dll.triggers.Invoke( evt );
            
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
