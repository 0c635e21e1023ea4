/*
 * Logs a deprecation warning on start and completes at once, so each update reports Success.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.debug;

namespace pure.stateMachine.builtin
{
    public class CpxAct_SetInited : CpxAction
    {
        public bool value;
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            GlobalLogger.Warn("CpxAct_SetInited is depreciated");
            this.GetContext<RpxZero>(input).status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
