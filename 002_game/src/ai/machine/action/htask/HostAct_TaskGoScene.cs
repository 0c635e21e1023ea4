/*
 * Moves the host toward a teleport that leads to the next scene of the peeked HostTask_GoScene.
 * OnStart accomplishes and removes the task if it has already arrived, or aborts and removes it
 * when no teleport is found; otherwise it starts the task, calls the Lua enter hook and runs.
 * move_next steers toward the chosen teleport and completes once the host is inside its area. The
 * task itself is left queued at that point. OnStop calls the Lua exit hook.
 */
using System.Collections.Generic;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.memory;
using game.ai.entity;
using game.manager;
using game.mono.mono;
using game.physic;
using UnityEngine;
using game.mono.range;

namespace game.ai.machine.action.htask
{
    public class HostAct_TaskGoScene : HostAct_TaskCore
    {
        private class TeleportComparer : ArrayObjectComparer<Teleport_Dll>
        {
            internal  Vector3 pos;

            /// <summary>
            /// Orders teleports by squared distance to pos, so nearer ones sort first. For example,
            /// distances 2 and 5 compare as 4 &lt; 25, giving -1. It never returns 0, so ties fall
            /// into an arbitrary order.
            /// </summary>
            protected override int CompareUnit(Teleport_Dll x, Teleport_Dll y) { return (x.transform.position - pos).sqrMagnitude < (y.transform.position - pos).sqrMagnitude ? -1 : 1; }
        }
    
        /// <summary>
        /// A single shared comparer whose pos is overwritten before each sort.
        /// </summary>
        private static readonly TeleportComparer s_comparer = new TeleportComparer();

        private static Teleport_Dll get_teleport(IModelEntity model, HostTask_GoScene task)
        {
            int to = task.next;
            // A next value of -1 means there is no scene to go to, so no teleport is returned and
            // tryget_task aborts the task.
            if (to == -1) return null;
            // The list is a recycled buffer that is disposed when the using block ends; only the
            // chosen element escapes.
            using (RecycleListVO<Teleport_Dll> buff = default(RecycleListVO<Teleport_Dll>)) {
                List<Teleport_Dll> list   = buff.list;
                Teleport_Dll result = null;
                if (EntityManager.FindTeleport(model, task.next, list)) {
                    // Sorting is skipped for a single candidate, and list[0] ends up as the
                    // nearest teleport to the host.
                    if (list.Count > 1) {
                        s_comparer.pos = model.position;
                        list.Sort(s_comparer);
                    }

                    result = list[0];
                }

                return result;
            }
        }

        private static bool tryget_task(IModelEntity model, out HostTask_GoScene task, out Teleport_Dll tel)
        {
            task = HostTaskManager.Peek<HostTask_GoScene>();
            tel = null;
            if (task == null) 
                return false;
            if (task.Arrived()) {
                task.Accomplish();
                HostTaskManager.Remove(task);
                return false;
            }
            tel  = get_teleport(model, task);
            // A missing teleport aborts and removes the task, so an unreachable scene does not
            // stay queued.
            if (!tel) {
                task.Abort();
                HostTaskManager.Remove(task);
                return false;
            }

            task.Start();
            return true;
        }

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            Context           context = GetContext<Context>(input);
            IModelEntity      host    = input.GetEntity<IModelEntity>();

            if (!tryget_task(host, out context.task, out context.target)) {
                context.status = CompStatus.COMPLETE;
            } else {
                context.frame  = 0;
                CallLuaEnter(context, context.task);
                context.status = CompStatus.RUNING;
            }
        }

        private static bool update_frame(Context ctx, CpxInput input)
        {
            // Arrival checks start on the third update, and the teleport's position with move mode
            // 2 is written on the fourth.
            if (ctx.frame++ == 3) {
                input.blackboard.Set(AIMachineParameter.BB_DESTINY, ctx.target.transform.position);
                input.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 2);
            }

            return ctx.frame >= 3;
        }

        /// <summary>
        /// Round teleports require being 0.3 inside the radius; for example, a radius of 2 means a
        /// distance under 1.7. Any other mode defers to the teleport's own InArea check.
        /// </summary>
        private static bool in_range(IModelEntity entity, Teleport_Dll tel)
        {
            return tel.range.mode switch {
                RangeMode.Round => (tel.transform.position - entity.position).magnitude < (tel.range.radius - 0.3),
                _                   => tel.InArea(entity.position),
            };
        }

        private static void move_next(Context ctx, CpxInput input, IModelEntity model)
        {
            if (ctx.status != CompStatus.RUNING) {
                return;
            } else if (ctx.task.GetStatus() == CompStatus.FAILURE) {
                input.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 0);
                ctx.status = CompStatus.COMPLETE;
                return;
            } else if (ctx.status != CompStatus.RUNING) {
                return;
            }
            // Reaching the teleport only clears the move mode and completes. The task stays in the
            // manager, where a later tryget_task accomplishes and removes it once Arrived reports
            // true.
            if (update_frame(ctx, input) && in_range(model, ctx.target)) {
                input.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 0);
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
        /// Per-run state: the chosen teleport, the task, and the update counter.
        /// </summary>
        private sealed class Context : TaskContext
        {
            internal Teleport_Dll  target;
            internal HostTask_GoScene  task;
            internal int               frame;

            protected override void on_clean()
            {
                target = null;
                task   = null;
                frame  = 0;
            }
        }
    }
}
