/*
 * Starts SDK login as a login action: OnStart publishes the SDK and config info as app properties,
 * sends a startLogin reply to native code and marks the RpxZero context complete, so OnUpdate can
 * report Success at once.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.native;
using pure.stateMachine.machine;
using pure.utils.json;

namespace game.entry
{
    public class LoginAct_SdkLogin : CpxLoginAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            NativeManager.SetAppProperty("sdkInfo", NativeManager.sdkInfo);
            NativeManager.SetAppProperty("configInfo", NativeManager.configInfo);
            NativeManager.OnReply(new JsonObject { { "method", "startLogin" } });
            GetContext<RpxZero>(input).status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
