/*
 * Measures how far the chosen target is from the entity and compares that distance with the set
 * value using compare.
 */
using game.ai.entity;
using game.physic;
using pure.stateMachine.machine;
using pure.utils.enumeration;
using UnityEngine;

namespace game.ai.machine.condition.core {
    //指定目标和自己的距离满足条件
    public class AICon_DistanceCheck : CpxCondition {
        public TargetType target;
        public ValueCompareType compare;
        public float distance;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            // Non-model entities and missing targets fail the check, even for NotEqual.
            if (!(ctx.entity is IModelEntity model)) return false;
            var tgt = model.targets.Get(target);
            if (tgt == null) return false;
            var offset = tgt.position - model.position;
            // Uses the full 3D length, so any height difference counts too.
            var actual = offset.magnitude;
            switch (compare) {
                case ValueCompareType.Less:
                    return actual < distance;
                case ValueCompareType.LessEqual:
                    return actual <= distance;
                case ValueCompareType.Equal:
                    // Exact float equality: a target 3.0001 away is not Equal to a distance of 3.
                    return actual.Equals(distance);
                case ValueCompareType.GreatEqual:
                    return actual >= distance;
                case ValueCompareType.Great:
                    return actual > distance;
                case ValueCompareType.NotEqual:
                    return !actual.Equals(distance);
                default:
                    // Any compare value outside the six handled ones throws.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
