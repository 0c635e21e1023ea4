using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace game.entry
{
    /// <summary>
    /// Adds nothing to the base action: a login step with no work of its own, complete on its
    /// first update.
    /// </summary>
    public class LoginAct_InitMainUI : CpxLoginAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            GetContext<RpxZero>(input).status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return GetContext<RpxZero>(input).status.Get();
        }
    }
}
