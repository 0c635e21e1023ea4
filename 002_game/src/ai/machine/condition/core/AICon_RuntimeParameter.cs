/*
 * Compares one of the entity's runtime properties, or its ratio to another property, with
 * targetValue.
 */
using game.ai.entity;
using pure.stateMachine.machine;
using pure.utils.enumeration;
using pure.utils.mathTools;

namespace game.ai.machine.condition.core {
    public class AICon_RuntimeParameter : CpxCondition {
        public int paramType;

        public ValueCompareType compareMode;

        public ValueMethod valueType;

        public int denominatorType;

        public float targetValue;


        protected override bool CheckValidate(ref TransitionContext ctx) {
            var model = ctx.entity as IModelEntity;
            if (model != null) {
                var one = model.propertyCollection.Get(paramType);
                // Percent divides by the property named by denominatorType: 50 over 200 gives
                // 0.25, so targetValue is written as a fraction, not as 25.
                if (valueType == ValueMethod.Percent) {
                    var other = model.propertyCollection.Get(denominatorType);
                    one /= other;
                }

                return one.Compare(targetValue, compareMode);
            }

            // Non-model entities never pass.
            return false;
        }
    }
}
