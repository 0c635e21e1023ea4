/*
 * Walks the host to the entity named by the HostTask_GoEntity that HostTaskManager.Peek returns.
 * OnStart takes and starts that task and sets its target as the host's current target. If the host
 * is already there, the task is accomplished at once; otherwise the Lua enter hook is called and
 * the action keeps running. Each update, tick watches for failure, arrival, or the current target
 * being replaced elsewhere, and removes the task from the manager whenever it ends. OnStop calls
 * the Lua exit hook for any task that was taken.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;
using game.ai.entity;
using game.mono.data;
using game.physic;

namespace game.ai.machine.action.htask
{
    public sealed class HostAct_TaskGoEntity : HostAct_TaskCore
    {
        /// <summary>
        /// Returns false, and leaves nothing running, when there is no task, when it already ended,
        /// or when it has no resolvable target. Every case except the first also removes the task
        /// from the manager.
        /// </summary>
        private static bool tryget_task(out HostTask_GoEntity task, out IModelEntity target)
        {
            target = null;
            task   = HostTaskManager.Peek<HostTask_GoEntity>();
            if (task == null) return false;
            if (task.GetStatus() == CompStatus.FAILURE || task.GetStatus() == CompStatus.COMPLETE) {
                HostTaskManager.Remove(task);
                return false;
            }

            if (task.TryGetTarget(out target)) {
                task.Start();
                return true;
            }

            HostTaskManager.Remove(task);
            return false;
        }

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            Context           context = GetContext<Context>(input);
            IModelEntity      host    = input.GetEntity<IModelEntity>();

            if (!tryget_task(out context.task, out context.target)) {
                context.status = CompStatus.COMPLETE;
                return;
            }

            // Setting the current target here is what tick later compares against to detect that
            // something else retargeted the host.
            host.targets.Set(TargetType.Current, context.target);
            if (is_arrive(host, context.target)) {
                context.task.Accomplish();
                HostTaskManager.Remove(context.task);
                host.LookAt(context.target);
                select_npc(context.target);
                context.status = CompStatus.COMPLETE;
            } else {
                context.frame  = 0;
                CallLuaEnter(context, context.task);
                context.status = CompStatus.RUNING;
            }
        }

        private static void select_npc(IModelEntity en)
        {
            // Only NPC entities are marked as selected: Idle becomes IdleSelected and Execute
            // becomes ExecuteSelected, and any other mode is left unchanged.
            if ((en.entityType & EntityType.Npc) == 0) return;
            if (en.mode == ActionMode.Idle) { en.mode         = ActionMode.IdleSelected; } else if (en.mode == ActionMode.Execute) { en.mode = ActionMode.ExecuteSelected; }
        }

        private static bool is_arrive(IMovable model, IModelEntity target)
        {
            // With a side-position attachment, arrival means being within 0.1 units of that point.
            // Otherwise the target's nearby range decides, and a target without nearbyData never
            // counts as reached.
            if (target.GetAttach<IAuxSidePosition>() is { } attachPos) {
                return (attachPos.position - model.position).magnitude < 0.1f;
            } else {
                var data = target.nearbyData;
                return data != null && data.range.InRange(model.position, target.position);
            }
        }

        private static bool update_frame(Context ctx, CpxInput input)
        {
            // Post-increment trace from frame 0: calls 1 and 2 return false, call 3 returns true,
            // and call 4 (frame was 3) writes the destination and move mode 4 once.
            if (ctx.frame++ == 3) {
                input.blackboard.Set(AIMachineParameter.BB_DESTINY, ctx.target.position);
                input.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 4);
            }

            return ctx.frame >= 3;
        }

        private static void tick(Context ctx, CpxInput input, IModelEntity model)
        {
            // Because of the && below, update_frame advances only while the task is running and
            // has not failed.
            if (ctx.status != CompStatus.RUNING) return;
            if (ctx.task.GetStatus() == CompStatus.FAILURE) {
                input.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 0);
                ctx.status = CompStatus.COMPLETE;
            } else if (update_frame(ctx, input) && is_arrive(model, ctx.target)) {
                input.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 0);
                ctx.task.Accomplish();
                HostTaskManager.Remove(ctx.task);
                ctx.status = CompStatus.COMPLETE;
            } else {
                // If the host's current target was replaced, the task is aborted, and the
                // following status check then removes it and ends the action.
                if (model.targets.Get(TargetType.Current) != ctx.target) 
                    ctx.task.Abort();
                if (ctx.task.GetStatus() != CompStatus.RUNING) {
                    HostTaskManager.Remove(ctx.task);
                    ctx.status = CompStatus.COMPLETE;
                }
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            Context      ctx  = GetContext<Context>(input);
            IModelEntity host = input.GetEntity<IModelEntity>();
            tick(ctx, input, host);
            return ctx.status.Get();
        }

        protected override void OnStop(CpxInput input, CpxOutput output)
        {
            Context ctx = GetContext<Context>(input);
            // The exit hook is called only when OnStart actually took a task.
            if (ctx.task != null) CallLuaExit(ctx, ctx.task);
            base.OnStop(input, output);
        }

        /// <summary>
        /// Per-run state; frame counts the updates since OnStart.
        /// </summary>
        private sealed class Context : TaskContext
        {
            internal HostTask_GoEntity task;
            internal IModelEntity      target;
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
