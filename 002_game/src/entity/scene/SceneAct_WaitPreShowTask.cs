/*
 * Waits until the scene manager's special mode meets a configured condition, rechecking on each
 * tick until it does.
 */
using game.manager;
using game.mono.manager;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.entity.scene
{
    public class SceneAct_WaitPreShowTask : CpxAction
    {
        public SceneSpecialMode mode;
        public bool check;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_WaitPreShowTask OnStart");
            var context = base.GetContext<RpxZero>(input);
            context.status = check_mode() ? CompStatus.COMPLETE : CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = base.GetContext<RpxZero>(input);

            if (context.status == CompStatus.RUNING)
            {
                context.status = check_mode() ? CompStatus.COMPLETE : CompStatus.RUNING;
            }

            return context.status.Get();
        }

        private bool check_mode()
        {
            var v = (SceneManager.specialMode & mode) != 0;
            // True when "any bit of mode is set" equals check. With check false, the wait lasts
            // while any of mode's bits are set; with check true, it lasts until one of them is.
            return v == check;
        }
    }
}
