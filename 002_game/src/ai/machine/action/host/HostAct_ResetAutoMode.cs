/*
 * Only logs an error saying this is a server function; it fails at start and on every update.
 */
using pure.database.structure.tree;
using pure.behavior;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.ai.machine.action.host
{
    public class HostAct_ResetAutoMode : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            context.status = CompStatus.FAILURE;
            Debug.LogError("is server function");
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Failure;
        }
    }
}
