/*
 * Ends the previous scene before the new one goes on. It fires a dispose trigger on the previous
 * scene entity's state machine, then reports running until that entity is marked disposed; with no
 * previous scene it completes at once.
 */
using game.mono.manager;
using pure.behavior;

using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.entity.scene
{
    public sealed class SceneAct_DestroyPrev : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_DestroyPrev OnStart");
            var context = base.GetContext<Context>(input);
            // Kept in the context because OnUpdate polls this same entity's isDisposed flag on
            // every tick.
            context.prev = scene.previous;
            if (context.prev == null)
            {
                //不存在需要卸载的场景
                context.status = CompStatus.COMPLETE;
            }
            else
            {
                //等待卸载
                context.prev.runtimeController.GetParam().SetTrigger(SceneMachineType.TRIGGER_DISPOSE);
                context.status = CompStatus.RUNING;
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = base.GetContext<Context>(input);

            if (context.prev != null && context.prev.isDisposed)
            {
                context.status = CompStatus.COMPLETE;
            }

            return context.status.Get();
        }

        private sealed class Context : RpxContext
        {
            internal SceneEntity prev;

            protected override void Clean()
            {
                // Drops the held entity so a cleaned context keeps no link to the disposed scene.
                prev = null;
            }
        }
    }
}
