/*
 * Writes the configured ActionMode onto each entity that the targetType flags select (host,
 * current target, preset target) in OnStart, then completes; OnUpdate always reports Success.
 */
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 设置model的 action模式
    /// </summary>
    public sealed class FireFxAct_SetMode : FirefxAction
    {
        public ActionMode mode;
        public SkillTargetMask targetType;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            // Each flag is tested on its own, so a mask with several bits sets the mode on several
            // entities, possibly the same one more than once.
            if ((targetType & SkillTargetMask.Self) != 0)
                SetMode(input.host);
            if ((targetType & SkillTargetMask.CurrentTarget) != 0)
                SetMode(input.currentTarget);
            if ((targetType & SkillTargetMask.MainTarget) != 0)
                SetMode(input.presetTarget);
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
        }

        private void SetMode(IModelEntity en)
        {
            // Missing or disposed entities are skipped, so a mask naming an absent target does
            // nothing for that target.
            if (en == null || en.isDisposed)
                return;
            en.mode = mode;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
