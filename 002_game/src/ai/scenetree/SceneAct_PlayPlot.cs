/*
 * Starts the Plot_Dll found by the instance id in plot on the host and keeps returning Running
 * until its Done reports true. If no object matches the id, the node succeeds at once.
 */
using game.mono.mono;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_PlayPlot : SceneActBase
    {
        public int plot;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // Unity's boolean test below also treats a destroyed object as missing.
            var prefab = GameObjectUtils.InstanceIdToObject<Plot_Dll>(plot);
            if (!prefab)
            {
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            ctx.status = CompStatus.RUNING;
            ctx.plot = prefab;
            prefab.Play(input.host);
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                // If the plot object is destroyed, the status stays RUNING, so the node keeps
                // returning Running.
                if (ctx.plot)
                {
                    if (ctx.plot.Done())
                        ctx.status = CompStatus.COMPLETE;
                }
            }

            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }

        /// <summary>
        /// Holds the playing plot so OnUpdate can poll it. Clean drops the reference without
        /// stopping the plot.
        /// </summary>
        class Context : BTContext
        {
            internal Plot_Dll plot;
            protected override void Clean()
            {
                base.Clean();

                plot = null;
            }
        }
    }
}
