/*
 * Puts the skill behind this effect (input.ctrl.vo.source) into an extra cooldown of duration
 * through BridgeSkillUtils. The step is marked COMPLETE before the call, in the same OnStart, and
 * OnUpdate always reports Success.
 */
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 令技能进入额外cd
    /// </summary>
    public sealed class FireFxAct_SetSkillExtraCD : FirefxAction
    {
        public float duration;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
            BridgeSkillUtils.SetExtraSkillCD(input.ctrl.vo.source, duration);
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
