/*
 * Tests whether the NPC's current target stands inside its chase range, measured from the birth
 * point and not from the NPC's position.
 */
using game.ai.entity;
using game.mono.range;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.ai.machine.condition.npc {
    public class AICon_InChaseArea : CpxCondition {

        public bool compare;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            var model = ctx.entity as IModelEntity;
            // in_range gives false for any missing piece, and that false is still matched against
            // compare, so compare false passes for a non-model entity.
            var res = in_range(model);
            return res == compare;
        }
        
        private static bool in_range(IModelEntity model) {
            if (model == null) return false;
            if (!(model.data is Aux_Npc aux)) return false;
            if (!aux.TryGetRange(NpcRangeUsage.Chase, out var range)) return false;
            var target = model.targets.Get(TargetType.Current);
            if (target == null) return false;
            var center = aux.birthPoint;
            return range.InRange(target.position, center);
        }
    }
}
