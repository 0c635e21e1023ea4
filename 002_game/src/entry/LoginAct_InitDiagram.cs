/*
 * A login step with no work of its own: it marks its context complete when started and reports
 * success on every update.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

using UnityEngine;

namespace game.entry {
    public class LoginAct_InitDiagram:CpxLoginAction {

        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = this.GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE;
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return BehaviorStatus.Success;
        }
    }
}
