/*
 * Moves the host around an event area once, resolving the area from its instance id and passing
 * along the nav switchers listed in excludes. OnStart resolves the area, builds the exclude list,
 * loads the idle speed into a SpeedSource and enters a PatrolRuner_Area taken from Get. OnUpdate
 * ticks the runner until it reports Done, then exits it and succeeds. OnPause and OnResume forward
 * to the runner, and pausing forces the speed to be fetched again.
 */
using System.Collections.Generic;
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.runner;
using game.mono.area;
using game.mono.data;
using game.mono.mono;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneNpc_PatrolArea : SceneActBase
    {
        public int area;
        public int[] excludes;

        class Context : BTContext
        {
            internal readonly SpeedSource speed = new SpeedSource();
            internal PatrolRuner_Area runner;
            internal List<NavSwitcher_Dll> excludes = new List<NavSwitcher_Dll>(); 
            internal bool speedOk;


            /// <summary>
            /// Exits the runner and drops it, then resets the speed flag and the exclude list; a
            /// second call finds runner null and only resets the flags.
            /// </summary>
            internal void Clear()
            {
                if (runner != null)
                {
                    runner.Exit();
                    runner = null;
                }

                speedOk = false;
                excludes.Clear();
            }

            protected override void Clean()
            {
                base.Clean();
                Clear();
            }
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            var eventArea = GameObjectUtils.InstanceIdToObject<EventArea_Dll>(area);
            // A missing area logs an error and fails the node without creating a runner, so
            // OnUpdate just reports failure.
            if (!eventArea)
            {
                GlobalLogger.Error(string.Format("{0}.{1} area {2} lost", input.host.name, this, area));
                context.status = CompStatus.FAILURE;
                return;
            }

            context.excludes.Clear(); 
            // Ids that no longer resolve are dropped without failing the node.
            for (int i = 0; i < excludes.Length; i++)
            {
                var exe = GameObjectUtils.InstanceIdToObject<NavSwitcher_Dll>(excludes[i]);
                if (exe)
                {
                    context.excludes.Add(exe);
                }
            }

            fetch_speed(input.host, context);
            context.runner = PatrolRuner_Area.Get();
            context.runner.Set(input.host, context.speed).Preset(eventArea).SetExclude(context.excludes);
            context.runner.isOnce = true;
            context.runner.Enter();
            context.status = CompStatus.RUNING;
        }

        private static void fetch_speed(IModelEntity entity, Context ctx)
        {
            // speedOk stays false while TryGetSpeed fails, so OnUpdate retries every tick; OnPause
            // resets it so the speed is read again after a resume.
            if (ctx.speedOk) return;
            SpeedData speedData;
            ctx.speedOk = entity.physic.TryGetSpeed(ActionMode.Idle, out speedData);
            // The animator values are set from speedData even when TryGetSpeed returned false.
            new AnimatorSetJob().SetInt(entity, AnimatorType.SpeedMode, speedData.speedMode);
            new AnimatorSetJob().SetBool(entity, AnimatorType.IsRunning, true);
            ctx.speed.entity = entity;
            ctx.speed.origin = speedData.speed;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                fetch_speed(input.host, context);
                context.runner.Tick(input.now);
                // Clear runs before the status changes, so the runner is exited on the same tick
                // it finishes.
                if (context.runner.Done)
                {
                    context.Clear();
                    context.status = CompStatus.COMPLETE;
                }
            }

            // A node that failed in OnStart arrives here with FAILURE and returns Failure on every
            // tick.
            return context.status == CompStatus.RUNING
                ? BehaviorStatus.Running
                : context.status == CompStatus.COMPLETE
                    ? BehaviorStatus.Success
                    : BehaviorStatus.Failure;
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.runner != null)
            {
                context.runner.Pause();
                context.speedOk = false;
            }
        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.runner != null)
            {
                context.runner.Resume();
            }
        }
    }
}
