/*
 * Walks the host once along a waypoint path, resolved from the path instance id, in one-way mode
 * in the direction set by forward. OnStart resolves the waypoints, applies the idle speed to the
 * animator and a SpeedSource, and enters a PatrolRuner_Path3D taken from Get. OnUpdate ticks the
 * runner until it is Done, then exits it and succeeds. Pause and resume are forwarded to the
 * runner when one exists.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.runner;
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
    public sealed class SceneNpc_PatrolPath : SceneActBase
    {
        private class Context : BTContext
        {
            internal PathWayPoint_Dll waypoints;
            internal SpeedSource speed = new SpeedSource();
            internal PatrolRuner_Path3D runner;

            internal void Clear()
            {
                if (runner != null)
                {
                    runner.Exit();
                    runner = null;
                }
            }

            /// <summary>
            /// Clean also drops the waypoint reference; Clear on its own only exits the runner.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                Clear();
                waypoints = null;
                runner = null;
            }
        }

        public int path;
        public bool forward;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            context.waypoints = GameObjectUtils.InstanceIdToObject<PathWayPoint_Dll>(path);
            // A missing path logs an error and fails the node without creating a runner.
            if (!context.waypoints)
            {
                GlobalLogger.Error(string.Format("{0}.{1} area {2} lost", input.host.name, this, path));
                context.status = CompStatus.FAILURE;
                return;
            }

            var entity = input.host;
            SpeedData speedData;
            // The result of TryGetSpeed is ignored, and the speed is read only here, never
            // refreshed on later ticks or after a resume.
            entity.physic.TryGetSpeed(ActionMode.Idle, out speedData);
            new AnimatorSetJob().SetInt(entity, AnimatorType.SpeedMode, speedData.speedMode);
            new AnimatorSetJob().SetBool(entity, AnimatorType.IsRunning, true);
            context.speed.entity = entity;
            context.speed.origin = speedData.speed;
            context.runner = PatrolRuner_Path3D.Get();
            context.runner.Set(entity, context.speed);
            context.runner.Preset(context.waypoints, PatrolMode.PathOneWay);
            // forward and isOnce are set before Enter, so the runner already has them when it
            // starts.
            context.runner.forward = forward;
            context.runner.isOnce = true;
            context.runner.Enter();
            context.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                context.runner.Tick(input.now);
                // Once Done is seen the runner is exited and dropped, so later ticks only return
                // the stored status.
                if (context.runner.Done)
                {
                    context.Clear();
                    context.status = CompStatus.COMPLETE;
                }
            }

            // A failed start keeps FAILURE and returns Failure on every tick.
            return context.status == CompStatus.RUNING
                ? BehaviorStatus.Running
                : context.status == CompStatus.COMPLETE
                    ? BehaviorStatus.Success
                    : BehaviorStatus.Failure;
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            // After completion or a failed start, runner is null, so pause and resume do nothing.
            if(context.runner != null) context.runner.Pause();
        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if(context.runner != null) context.runner.Resume();
        }
    }
}
