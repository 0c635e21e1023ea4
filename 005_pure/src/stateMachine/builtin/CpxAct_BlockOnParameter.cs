/*
 * Holds a state until a machine parameter meets a comparison against a fixed value. The check runs
 * at start and again on each update while the node is running, and the node completes the first
 * time the comparison holds.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.enumeration;
using pure.utils.mathTools;

namespace pure.stateMachine.builtin
{
    public class CpxAct_BlockOnParameter : CpxAction
    {
        /// <summary>
        /// Key looked up in the control's parameter source; the entry found supplies the parameter
        /// type and the name hash used to read the value.
        /// </summary>
        public long paramId;
        public float targetValue;
        public ValueCompareType compare;

        #region ====== core ======

        /// <summary>
        /// The parameter is checked once here: if the comparison already holds the node is complete
        /// at once, otherwise it starts as running.
        /// </summary>
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<RpxZero>(input);
            ctx.status = check(input) ? CompStatus.COMPLETE : CompStatus.RUNING;
        }

        /// <summary>
        /// An unknown key counts as met, so the node does not block on it. Bool, Int and Float
        /// values are all read as floats and compared, and any other type counts as unmet.
        /// </summary>
        bool check(CpxInput input)
        {
            if (!input.control.source.TryGet(paramId, out var data))
                return true;

            switch (data.type)
            {
                case CpxParameterType.Bool:
                    return input.GetParam().GetFloat(data.nameHash).Compare(targetValue, compare);

                case CpxParameterType.Int:
                case CpxParameterType.Float:
                    return input.GetParam().GetFloat(data.nameHash).Compare(targetValue, compare);

                default:
                    return false;
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<RpxZero>(input);

            if (ctx.status == CompStatus.RUNING && check(input))
                ctx.status = CompStatus.COMPLETE;
            return ctx.status.Get();
        }

        #endregion
    }
}
