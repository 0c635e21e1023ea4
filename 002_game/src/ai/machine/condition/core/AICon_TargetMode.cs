/*
 * Checks whether the chosen target is in targetMode, which defaults to Dead. A missing or disposed
 * target fails the check, as does one whose entityType shares no flag with entityType.
 */
using game.ai.entity;
using game.mono.data;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.core {
    public class AICon_TargetMode : CpxCondition {
        public ActionMode targetMode = ActionMode.Dead;

        public TargetType type;
        public bool compare;
        
        public EntityType entityType;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            if (!(ctx.entity is IModelEntity model)) return false;
            var tar = model.targets.Get(type);
            if (tar == null || tar.isDisposed) return false;
            if ((tar.entityType & entityType) == 0) return false;
            return tar.mode == targetMode;
        }
    }
}
