using game.mono.manager;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.core
{
    /// <summary>
    /// Blocks, staying RUNING, while the scene's special mode shares a flag with mode. It fails
    /// from the first update after they no longer overlap.
    /// </summary>
    public class AIAct_BlockBySceneMode : CpxAction
    {
        public SceneSpecialMode mode;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            context.status = CompStatus.RUNING;
            internal_update(context);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            // Once Failure is set, it stays; the mode is not checked again.
            if (context.status == CompStatus.RUNING)
            {
                internal_update(context);
            }

            return context.status.Get();
        }

        private void internal_update(IBTContext ctx)
        {
            if ((SceneManager.specialMode & mode) == 0)
            {
                ctx.status = CompStatus.FAILURE;
            }
        }
    }
}
