/*
 * Compares the entity's distance from the scene's follow target with a set value, and fails when
 * the entity is not a model or there is no follow target.
 */
using game.ai.entity;
using game.manager;
using game.physic;
using pure.stateMachine.machine;
using pure.utils.enumeration;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.machine.condition.core {
    public class AICon_DistanceToHost: CpxCondition {
        public ValueCompareType compare;
        public float distance;
        
        protected override bool CheckValidate(ref TransitionContext ctx) {
            if (!(ctx.entity is IModelEntity model)) return false;
            IMovable followTarget = SceneCenter.followTarget;
            if (followTarget == null) return false;
            float sqrDistance = (followTarget.position - model.position).sqrMagnitude;
            // Both sides are squared, which avoids a square root: a distance of 3 becomes 9 and is
            // compared with the squared offset.
            float target = distance.Sqr();
            return sqrDistance.Compare(target, compare);
        }
    }
}
