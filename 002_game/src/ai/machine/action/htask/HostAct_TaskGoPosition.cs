/*
 * Moves the host to a point taken from the peeked task, either a fixed HostTask_GoPosition or a
 * point supplied by a HostTask_GoRegion. OnStart takes and starts the task, calls the Lua enter
 * hook, and runs. move_next finishes on failure, on arrival within 0.1 units, or when the task
 * stops running, removing it from the manager in the last two cases. OnStop calls the Lua exit
 * hook.
 */
using UnityEngine;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using game.ai.entity;
using game.physic;

namespace game.ai.machine.action.htask
{
    public class HostAct_TaskGoPosition : HostAct_TaskCore
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            Context           context = GetContext<Context>(input);
            IModelEntity      host    = input.GetEntity<IModelEntity>();

            if (!tryget_task(host, out context.task, out context.position)) {
                context.status = CompStatus.COMPLETE;
            } else {
                context.frame  = 0;
                CallLuaEnter(context, context.task);
                context.status = CompStatus.RUNING;
            }
        }

        private static bool update_frame(Context ctx, CpxInput input)
        {
            // Same counter as the other go-actions: arrival checks begin on the third update, and
            // the destination with move mode 2 is written once, on the fourth.
            if (ctx.frame++ == 3) {
                input.blackboard.Set(AIMachineParameter.BB_DESTINY, ctx.position);
                input.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 2);
            }

            return ctx.frame >= 3;
        }

        /// <summary>
        /// Peek is untyped here, so any other task type returns false and stays queued. A region
        /// with no position also returns false without removing its task.
        /// </summary>
        private static bool tryget_task(IMovable model, out HostTask task, out Vector3 pos)
        {
            pos     = Vector3.zero;
            task    = HostTaskManager.Peek();
            if (task is HostTask_GoPosition t) {
                pos = t.position;
            } else if (task is HostTask_GoRegion region) {
                if (!region.GetPosition(out pos))
                    return false;
            } else {
                return false;
            }
            
            // Tasks that already ended are dropped rather than restarted.
            if (task.GetStatus() == CompStatus.COMPLETE || task.GetStatus() == CompStatus.FAILURE) {
                HostTaskManager.Remove(task);
                return false;
            }
            // Already within 0.1 units: the task is accomplished and removed.
            if ((model.position - pos).magnitude < 0.1f) {
                task.Accomplish();
                HostTaskManager.Remove(task);
                return false;
            }
            // The task is started only once it is known to be pending and not yet reached, so an
            // immediate arrival never runs the Lua enter hook.
            task.Start();
            return true;
        }

        private static void move_next(Context ctx, CpxInput input, IMovable model)
        {
            if (ctx.status != CompStatus.RUNING) return;
            if (ctx.task.GetStatus() == CompStatus.FAILURE) {
                input.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 0);
                ctx.status = CompStatus.COMPLETE;
            } else if (update_frame(ctx, input) && (model.position - ctx.position).magnitude < 0.1) {
                input.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 0);
                ctx.task.Accomplish();
                HostTaskManager.Remove(ctx.task);
                ctx.status = CompStatus.COMPLETE;
            } else if (ctx.task.GetStatus() != CompStatus.RUNING) {
                HostTaskManager.Remove(ctx.task);
                ctx.status = CompStatus.COMPLETE;
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            Context      ctx  = GetContext<Context>(input);
            IModelEntity host = input.GetEntity<IModelEntity>();
            move_next(ctx, input, host);
            return ctx.status.Get();
        }

        protected override void OnStop(CpxInput input, CpxOutput output)
        {
            Context ctx = GetContext<Context>(input);
            if (ctx.task != null) CallLuaExit(ctx, ctx.task);
            base.OnStop(input, output);
        }

        /// <summary>
        /// Per-run state: the resolved destination, the task taken in OnStart, and the update
        /// counter.
        /// </summary>
        private sealed class Context : TaskContext
        {
            internal Vector3  position;
            internal HostTask task;
            internal int      frame;

            protected override void on_clean()
            {
                task = null;
                frame = 0;
                position = Vector3.zero;
                if (task != null) {
                    HostTaskManager.Remove(task);
                }
                task = null;
            }
        }
    }
}
