/*
 * Writes the configured interactive and visible flags onto the host once in OnStart and completes
 * at once, so OnUpdate always reports Success.
 */
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 设置npc 交互能力和可见性
    /// </summary>
    public sealed class FireFxAct_NpcSetInsteractive: FirefxAction
    {
        public bool interactive;
        public bool visible;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            // Both flags are always written, so a false value switches the capability off rather
            // than leaving it unchanged.
            input.host.interactive = interactive;
            input.host.visible = visible;
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
