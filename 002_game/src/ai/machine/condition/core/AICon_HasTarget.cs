/*
 * Checks that the entity has a live target in the given slot with a matching entity type, then
 * matches the result against compare.
 */
using game.ai.entity;
using game.mono.data;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.core {
    public class AICon_HasTarget : CpxCondition {
        public bool compare;

        public TargetType type;
        public EntityType entityType;
        public bool includeExecute;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            if (!(ctx.entity is IModelEntity model)) return false;
            var result = check_target(model);
            return result == compare;
        }


        /// <summary>
        /// Disposed, inactive or dead targets fail. A target in Execute counts only when this model
        /// is its Executor, so an entity being executed by someone else is ignored. Last, the
        /// target's entityType must share a flag with entityType.
        /// </summary>
        private bool check_target(IModelEntity model) {
            var tar = model.targets.Get(type);
            if (tar == null || tar.isDisposed) return false;
            switch (tar.mode) {
                case ActionMode.InActivate:
                case ActionMode.Dead:
                    return false;
                case ActionMode.Execute:
                    if (tar.targets.GetSlot(TargetType.Executor) != model.id) {
                        return false;
                    }

                    break;
            }

            return (tar.entityType & entityType) != 0;
        }
    }
}
