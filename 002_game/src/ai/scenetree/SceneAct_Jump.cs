/*
 * Plays a jump along a navigation jump link. OnStart looks up the Navigator_Dll by instance id,
 * asks its nav scene for the jump path with the given id and direction, and starts a pooled
 * TweenJumpRunner. OnUpdate ticks the runner until Done, then exits it and completes; Clean exits
 * a runner still held when the node is torn down.
 */
using game.ai.runner;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_Jump:SceneActBase
    {
        public int navId;
        public  int path;
        public NavJumpDir dir;

        private class Context:BTContext
        {
          
            internal TweenJumpRunner runner;

            protected override void Clean()
            { 
                if (runner != null) {
                    runner.Exit();
                }

                runner = null;
            }
        }


        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            var nav= GameObjectUtils.InstanceIdToObject<Navigator_Dll>(navId);

            // A missing navigator, nav scene or jump path completes the node at once without
            // moving, and OnUpdate reports that as Success.
            if (!nav || nav.navScene == null || !nav.navScene.GetJumpPathById(path,dir,out var jumpPath)) {
                ctx.status = CompStatus.COMPLETE;
            }
            else {
                var runner = TweenJumpRunner.Get();
                runner.Set(input.host,jumpPath);
                runner.Enter();
                ctx.runner = runner;
                ctx.status = CompStatus.RUNING;
            }
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.runner != null) {
                ctx.runner.Tick(input.now);
                if (ctx.runner.Done) {
                    ctx.runner.Exit();
                    ctx.runner = null;
                    ctx.status = CompStatus.COMPLETE;
                }
            }
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
