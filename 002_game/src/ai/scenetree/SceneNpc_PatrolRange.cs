/*
 * Patrols the host once within radius of its birth point, or of its current position when the host
 * data is not an Aux_Npc. OnStart reads the idle speed, sets the animator, and enters a
 * PatrolRuner_Area taken from Get and preset with the radius and centre. OnUpdate re-fetches the
 * speed when needed and ticks the runner until it is Done, then clears it and succeeds. Pausing
 * forces a fresh speed read on the next tick.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.runner;
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.animation;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneNpc_PatrolRange : SceneActBase
    {
        private class Context : BTContext
        {
            internal readonly SpeedSource speed = new SpeedSource();
            internal PatrolRuner_Area runner;
            internal bool speedOk;
            /// <summary>
            /// Exits any runner and resets the SpeedSource entity and the speed flag, so a
            /// restarted node reads the speed afresh.
            /// </summary>
            internal void Clear()
            {
                if (runner != null)
                {
                    runner.Exit();
                }

                runner = null;
                speed.entity = null;
                speedOk = false;
            }

            protected override void Clean()
            {
                base.Clean();
                Clear();
            }
        }

        /// <summary>
        /// Default radius of 5, passed together with the centre to the runner's Preset.
        /// </summary>
        public float radius = 5f;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            context.speed.entity = input.host;
            var entity = input.host;
            var npc = entity.data as Aux_Npc;
            var center = npc != null ? npc.birthPoint : entity.position;
            context.runner = PatrolRuner_Area.Get();
            SpeedData speedData;
            // speedOk is not set here, so the first OnUpdate calls fetch_speed and applies the
            // speed and animator values again.
            entity.physic.TryGetSpeed(ActionMode.Idle, out speedData);
            context.speed.origin = speedData.speed;
            new AnimatorSetJob().SetInt(entity, AnimatorType.SpeedMode, speedData.speedMode);
            new AnimatorSetJob().SetBool(entity, AnimatorType.IsRunning, true);
            context.runner.Set(entity, context.speed);
            context.runner.Preset(radius, center);
            context.runner.isOnce = true;
            context.runner.Enter();
            context.status = CompStatus.RUNING;
        }

        private static void fetch_speed(IModelEntity entity, Context ctx)
        {
            // Skipped once a read has succeeded; a failed read leaves speedOk false and is retried
            // on each tick.
            if (ctx.speedOk) return;
            SpeedData speedData;
            ctx.speedOk = entity.physic.TryGetSpeed(ActionMode.Idle, out speedData);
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
                if (context.runner.Done)
                {
                    context.Clear();
                    context.status = CompStatus.COMPLETE;
                }
            }

            // No path in this node sets FAILURE, so any status other than RUNING reports Success.
            return context.status == CompStatus.RUNING
                ? BehaviorStatus.Running
                : BehaviorStatus.Success;
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            // Without a runner, as after completion, pause and resume do nothing.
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
