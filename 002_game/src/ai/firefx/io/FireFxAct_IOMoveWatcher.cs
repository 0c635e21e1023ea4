/*
 * Waits until the host has a Move operation. It completes at once if one exists on start;
 * otherwise it stays Running and re-checks each update, succeeding on the first tick that finds
 * one. It never reports Failure.
 */
namespace game.ai.firefx.io
{
    using game.ai.entity;
    using game.ai.firefx.core;
    using game.ai.firefx.input;
    using pure.behavior;
    using pure.database.structure.tree;

    public sealed class FireFxAct_IOMoveWatcher : FirefxAction
    {
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            DefaultContext _Context = GetContext<DefaultContext>(input);

            if (running(input.host))
            {
                _Context.status = CompStatus.COMPLETE;
            }
            else _Context.status = CompStatus.RUNING;
        }

        private bool running(IModelEntity host)
        {
            OperationVO vo;
            // A null host counts as not moving, so the action keeps running.
            return host != null && host.operation.TryGet(OperationCode.Move, out vo);
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            DefaultContext _Context = GetContext<DefaultContext>(input);
            if (_Context.status == CompStatus.RUNING)
            {
                if (running(input.host))
                {
                    _Context.status = CompStatus.COMPLETE;
                }
            }
            return _Context.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}
