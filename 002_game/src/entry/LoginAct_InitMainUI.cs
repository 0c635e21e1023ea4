using pure.behavior;
using pure.stateMachine.machine;

namespace game.entry
{
    /// <summary>
    /// Adds nothing to the base action.
    /// </summary>
    public class LoginAct_InitMainUI : CpxLoginAction
    {
    }
}
