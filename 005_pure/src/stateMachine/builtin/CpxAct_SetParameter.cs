/*
 * Writes a fixed value into a machine parameter when it starts, then completes at once.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    public class CpxAct_SetParameter : CpxAction
    {
        public long paramId;
        public float targetValue;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var control = input.control;
            // An unknown paramId writes nothing, yet the node still completes. The value is stored
            // as a float whatever the parameter type.
            if (control.source.TryGet(paramId, out var data))
                control.GetParam().SetFloat(data.nameHash, targetValue);
            this.GetContext<RpxZero>(input).status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
