/*
 * Holds the scene sequence until SceneCenter.followTarget exists; it completes on start if the
 * target is already there.
 */
using game.mono.manager;
using game.manager;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.entity.scene
{
    public class SceneAct_WaitCharacter : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_WaitCharacter OnStart");
            var context = base.GetContext<RpxZero>(input);
            context.status = finish ? CompStatus.COMPLETE : CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = base.GetContext<RpxZero>(input);

            if (context.status == CompStatus.RUNING)
            {
                // Once complete, the status is not rechecked, so a later null follow target does
                // not reopen the wait.
                context.status = finish ? CompStatus.COMPLETE : CompStatus.RUNING;
            }

            return context.status.Get();
        }

        static bool finish
        {
            get { return SceneCenter.followTarget != null; }
        }
    }
}
