/*
 * Looks only at the task that HostTaskManager.Peek returns, and matches "it exists and has type"
 * against compare.
 */
using game.ai.machine.action.htask;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.host {
    public class AICon_HasTask : CpxCondition {
        public HostTaskType type;
        public bool compare;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            var task = HostTaskManager.Peek();
            var res = task != null && task.type == type;
            return compare == res;
        }
    }
}
