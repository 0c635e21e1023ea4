/*
 * Runs a path search from a PathSourceData record on the blackboard and writes the result back as
 * BB_PATH_INFO. OnStart hands find_path to ThreadSystem.Run together with the model, the record,
 * the controller and the context. find_path sets COMPLETE only when it finishes, and OnUpdate just
 * reports the context status. When there is no source record, OnStart logs an error, removes
 * BB_PATH_INFO and completes at once.
 */
using game.ai.entity;
using game.ai.machine.vo;
using game.physic;
using pure.database.structure.tree;
using pure.physic;
using pure.utils.debug;
using pure.utils.task;
using pure.behavior;
using pure.stateMachine.machine;

namespace game.ai.machine.action.core
{
    /// <summary>
    /// 寻径组件
    /// </summary>
    public class AIAct_PathFinder : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            PathSourceData vo;
            if (input.control.blackboard.TryGet<PathSourceData>(AIMachineParameter.BB_PATH_SOURCE_DATA, out vo))
            {
                // The status is only set to COMPLETE inside find_path, so OnUpdate keeps returning
                // whatever the context held until that call ends.
                ThreadSystem.Run(find_path, input.GetEntity<IModelEntity>(), vo, input.control, ctx);
            }
            else
            {
                GlobalLogger.Error("not path vo found");
                // Removing BB_PATH_INFO here keeps later nodes from reading paths from an earlier
                // search.
                input.control.blackboard.Remove(AIMachineParameter.BB_PATH_INFO);
                ctx.status = CompStatus.COMPLETE;
            }
        }

        private static void find_path(IModelEntity model,PathSourceData vo,RpxController controller,IBTContext ctx)
        {
            try
            {
                var radius = model.radius;
                var scene = model.navScene;
                // The search uses the model's radius and the loopAdd setting from the model's
                // data, alongside the start and destination from the record.
                var cont = new PathFindContext()
                {
                    source = vo.start,destiny = vo.destiny,radius = radius,
                    loopAdd = model.data.pathFindLoopAdd,
                };
                NavCppPath[] paths;
                var result = scene.FindPath(cont, out paths);
                // The result is a flag set; any result carrying Founded stores the paths. A failed
                // search removes any earlier path info.
                if ((result & PathFoundResult.Founded)!= 0)
                {
                    controller.blackboard.Set(AIMachineParameter.BB_PATH_INFO,paths);
                }
                else
                {
                    controller.blackboard.Remove(AIMachineParameter.BB_PATH_INFO);
                }
            }catch(System.Exception err)
            {
                // An exception is logged and treated like a failed search, so the blackboard has
                // no path info afterwards.
                GlobalLogger.Error(err);
                controller.blackboard.Remove(AIMachineParameter.BB_PATH_INFO);
            }finally
            {
                // Running in finally means the node completes whether the search succeeds, fails
                // or throws.
                ctx.status = CompStatus.COMPLETE;
            }
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
              var ctx = GetContext<RpxZero>(input);
              return ctx.status.Get();
        }

    }
}
