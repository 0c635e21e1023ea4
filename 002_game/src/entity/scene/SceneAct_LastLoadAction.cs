/*
 * Waits a configured time after starting, then applies Unity's async upload buffer size and time
 * slice from its fields and completes.
 */
using game.mono.manager;
using pure.behavior;
using pure.database.structure.tree;

using pure.stateMachine.machine;
using UnityEngine;

namespace game.entity.scene
{

    public class SceneAct_LastLoadAction : CpxAction
    {
        public float duration;

        public int asyncUploadBufferSize;
        public int asyncUploadTimeSlice;
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_LastLoadAction OnStart");
            var c = base.GetContext<Context>(input);
            // Start time, on the same clock as input.now, is compared against duration on each
            // tick.
            c.time = input.now;
            c.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var c = base.GetContext<Context>(input);

            if (c.status == CompStatus.RUNING)
            {
                // E.g. started at now 10.0 with duration 0.5: the first tick at 10.5 or later
                // applies the settings. They are applied once, because the status then leaves
                // RUNING.
                if (input.now - c.time >= duration)
                {
                    QualitySettings.asyncUploadBufferSize = asyncUploadBufferSize;
                    QualitySettings.asyncUploadTimeSlice = asyncUploadTimeSlice;
                    c.status = CompStatus.COMPLETE;
                }
            }

            return c.status.Get();
        }

        private sealed class Context : RpxContext
        {
            internal double time;
        }
    }
}
