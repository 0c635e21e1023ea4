/*
 * Does nothing when it starts and reports Success on its first update, so it never keeps a branch
 * running.
 */
using pure.behavior;
using pure.stateMachine.machine;

namespace game.ai.machine.action.serv {
    public class AIAct_ListernClientMove : CpxAction {
        protected override void OnStart(CpxInput input, CpxOutput output) { }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return BehaviorStatus.Success;
        }
    }
}
