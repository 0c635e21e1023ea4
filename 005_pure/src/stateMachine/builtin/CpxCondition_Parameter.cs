/*
 * Condition comparing a machine parameter with a threshold. Numbers use the chosen comparison,
 * booleans must equal the threshold, and triggers pass once for each new firing. Unknown keys and
 * other types fail.
 */
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.enumeration;
using pure.utils.mathTools;

namespace pure.stateMachine.builtin
{
    public class CpxCondition_Parameter : CpxCondition
    {
        public long paramId; // parameter.0 (this is a cell-name, is build config)
        public float threshold; //parameter.1
        public ValueCompareType compare; //parameter.2

        #region ====== core ======

        protected override void OnRead()
        {
            // Marks this parameter on the owning transition when the condition is read.
            transiton.MarkCheckParameter(paramId);
        }

        protected override bool CheckValidate(ref TransitionContext ctx)
        {
            var control= ctx.control;
            if (!control.source.TryGet(paramId, out var param))
                return false;
            var p = control.GetParam();
            switch (param.type)
            {
                case CpxParameterType.Bool:
                    // The compare setting is ignored for booleans.
                    return p.GetFloat(param.nameHash).Compare(threshold, ValueCompareType.Equal);
                case CpxParameterType.Int:
                case CpxParameterType.Float:
                    return p.GetFloat(param.nameHash).Compare(threshold, compare);
                case CpxParameterType.Trigger:
                    // A trigger passes when its counter exceeds the last value seen, which is kept
                    // in the blackboard under this condition's uuid. For example, a counter of 3
                    // after a stored 2 passes and stores 3, and the check then fails until the
                    // counter rises again.
                    var stack = control.blackboard; 
                    var current = p.GetTrigger(param.nameHash);
                    var old = stack.TryGet(uuid, out int v) ? v : 0;
                    var result = current > old;
                    if (current > old)
                        stack.Set(uuid, current);
                    return result;
                default:
                    return false;
            }
        }
        #endregion
    }
}
