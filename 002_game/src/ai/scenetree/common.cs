/*
 * Input and output types shared by scene act behaviour trees, plus their abstract node base.
 * SceneInput carries the root, runner, host, plot, camera target and pooled work data. Its Dispose
 * releases the camera target, hands the work data back to the root and drops every reference.
 * SceneOutput only holds an fx target.
 */
using game.ai.entity;
using game.mono.animator.cliploader;
using game.mono.mono;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.ticker;
using pure.utils.memory;
using pure.utils.timeScale;
using UnityEngine;
using static game.manager.EntityManager;

namespace game.ai.scenetree
{
    public class SceneInput : IBehaviorInput
    {
        public const float EPSILON = 0.0001f;
        public SceneActRoot root;
        public SceneActRunnerBase runner;
        public double now { get; set; }

        /// <summary>
        /// Always unscaled: both factors are 1.
        /// </summary>
        public TimeScale GetTimeScale()
        {
            return new TimeScale(1, 1);
        }

        public IModelEntity host;
        public Plot_Dll plot;
        public CameraTarget cameraTarget;

        public ProcessMode mode { get; set; } = ProcessMode.Normal;
        public BtWorkData workData { get; set; }

        public void Dispose()
        {
            if (cameraTarget != null)
            {
                cameraTarget.Dispose();
                cameraTarget = null;
            }

            // Work data goes back to the root only when both exist, and must happen before the
            // root reference is cleared below.
            if (root != null && workData != null)
            {
                root.BackWorkData(workData);
            }

            root = null;
            workData = null;
            host = null;
            plot = null;
        }
    }

    public class SceneOutput : IBehaviorOutput
    {
        public IModelEntity fxTarget;

        public void Dispose()
        {
            fxTarget = null;
        }
    }

    public abstract class SceneActBase : BehaviorTree<SceneInput, SceneOutput>
    {
        protected SceneActBase()
        {
        }
    }
}
