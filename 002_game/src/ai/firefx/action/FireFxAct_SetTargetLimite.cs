/*
 * Computes input.maxHit, the per-press target cap, in OnStart and completes. When the Self flag is
 * set it adds the configured count, and when the Buff flag is set it adds the effect source's
 * MaxHitTarget buff property; count 3 plus a buff value of 2.0 gives 5.
 */
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 一次按键生效的最多目标数上限
    /// </summary>
    public sealed class FireFxAct_SetTargetLimite : FirefxAction
    {
        public BuffPropertySource source;
        public int count;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            // With neither flag set, the cap written is 0.
            var src = 0;
            if ((source & BuffPropertySource.Self) != 0)
            {
                src = count;
            }
            //buff增加的次数
            if ((source & BuffPropertySource.Buff) != 0)
            {
                // The int cast truncates toward zero, so a property value of 1.9 adds only 1.
                var cnt = input.fxSource.getBuffProperty((int)BuffProperty.MaxHitTarget);
                src += (int)cnt;
            }
            input.maxHit = src;
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
