/*
 * An action that never finishes: start sets its context to running and every update returns
 * Running, so it keeps its branch active for as long as it is ticked.
 */
using game.ai.entity;

using pure.behavior;
using pure.stateMachine.machine;

using UnityEngine;
using pure.database.structure.tree;

namespace game.ai.machine.action.client {
    public class AIAct_NotifyMove : CpxAction {

        protected override void OnStart(CpxInput input, CpxOutput output) {
            RpxZero ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return BehaviorStatus.Running;
        }
    }
}
