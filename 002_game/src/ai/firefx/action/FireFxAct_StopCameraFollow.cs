using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    public sealed class FireFxAct_StopCameraFollow: FirefxAction
    {
        public bool stopped;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            var mode = input.mode;
            // Only Quick mode marks success here; in other modes status is left unset, though
            // OnUpdate returns Success anyway.
            if (mode == ProcessMode.Quick)
                ctx.status = CompStatus.COMPLETE;
            input.host.attackCollection.stopCameraLock = stopped;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
