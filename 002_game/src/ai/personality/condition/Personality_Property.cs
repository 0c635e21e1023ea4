/*
 * Condition that compares one property of an entity against a configured threshold with the chosen
 * comparison. For ActionTarget.Self the entity is the host. Otherwise it comes from the
 * Message_Attack in input.message: sideA for ActivePart, sideB for any other target.
 */
using game.ai.personality.core;
using game.ai.personality.message;
using game.mono.data;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.utils.enumeration;
using pure.utils.mathTools;

namespace game.ai.personality.condition {
    public class Personality_Property : PersonalityBase {
        public int propertyId;
        public ActionTarget targetType;
        public float      value = 0;
        public ValueCompareType compare;

        protected override void OnStart(PersonalityInput input,
                                        PersonalityOutput output) {
            // The context starts out as failure until an update decides the result.
            GetContext<DefaultContext>(input).status = CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input,
                                                   PersonalityOutput output) {
            var host = input.host;
            if (targetType != ActionTarget.Self) {
                var msg = input.message as Message_Attack;
                if (msg == null) {
                    // A non-Self target without an attack message is a tree-layout error and
                    // throws.
                    throw new System.Exception($"targetType {targetType} require attack message");
                }
                host = targetType == ActionTarget.ActivePart ? msg.sideA : msg.sideB;
            }
            // A missing or inactive entity fails the check outright.
            if (host == null || !host.active) {
                return BehaviorStatus.Failure;
            }
            // Under the Chaos buff the property is ignored and the result is a coin flip:
            // nextRandom below 0.5 succeeds.
            if ((host.buffMode & BuffControlMode.Chaos) != 0) {
                return host.nextRandom < 0.5f ? BehaviorStatus.Success : BehaviorStatus.Failure;
            }
            var v = host.propertyCollection.Get(propertyId);
            return v.Compare(value, compare) ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
