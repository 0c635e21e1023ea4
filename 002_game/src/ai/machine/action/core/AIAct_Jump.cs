/*
 * Makes the model jump along a NavCppJumPath using a TweenJumpRunner held in a per-run context.
 * OnStart takes the path from the blackboard's BB_JUMP_POINT entry, or looks one up from the
 * model's position. With no path it completes at once. Otherwise OnUpdate ticks the runner until
 * Done. Clean exits any runner still held, so a node stopped mid-jump releases it too.
 */
using game.ai.entity;
using game.ai.runner;
using pure;
using pure.behavior;
using pure.database.structure.tree;
using game.mono.mono;
using game.physic;
using pure.physic;
using pure.stateMachine.machine;
using pure.utils.mathTools;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.machine.action.core
{
    public class AIAct_Jump : CpxAction
    {
        /// <summary>
        /// 上下文
        /// </summary>
        private sealed class Context : RpxContext
        {
            public TweenJumpRunner runner;
            /// <summary>
            /// Runs when the context is cleaned. A runner that was not already exited by OnUpdate
            /// is exited here, and the reference is dropped so it is not exited twice.
            /// </summary>
            protected override void Clean()
            {
                if (runner!=null)
                {
                    runner.Exit();
                    runner = null;
                }
            }
        }
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            var model = input.GetEntity<IModelEntity>();
            // A blackboard path takes priority. find_path runs only when the blackboard returns
            // null.
            var path = input.control.blackboard.Get<NavCppJumPath>(AIMachineParameter.BB_JUMP_POINT)
                ?? find_path(model);
            if (path != null)
            {
                // Set must come before Enter so the runner knows the model and path before it
                // starts.
                ctx.runner = TweenJumpRunner.Get();
                ctx.runner.Set(model,path);
                ctx.runner.Enter();
                ctx.status = CompStatus.RUNING;
            }else
            {
                ctx.status = CompStatus.COMPLETE; //立即执行，不播放动画
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            // The runner is advanced only while the action is RUNING. When it is done, it is
            // exited and released before the action reports complete.
            if (ctx.status==CompStatus.RUNING)
            {
                ctx.runner.Tick(input.now);
                if (ctx.runner.Done)
                {
                    ctx.runner.Exit();
                    ctx.runner = null;
                    ctx.status = CompStatus.COMPLETE;
                }
            }
            return ctx.status.Get();
        }
        /// <summary>
        /// 寻址
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private static NavCppJumPath find_path(IMovable model)
        {
            // Both lookups start from the model's current position.
            Vector3 destiny = model.position;
            var area = JumpArea_Dll.FindArea(destiny);
            if (area)
            {
                // Works on a clone, so SetHead replaces the head on a copy rather than on the
                // area's own path, and the jump starts exactly at the model.
                return area.FindPath(destiny).Clone().SetHead(model.position);
            }
            // When the model is in no jump area, this falls back to the nav scene. The result is
            // whatever TryFindJumpPath leaves in path, which starts as null and then sends OnStart
            // down the complete-at-once branch.
            NavCppJumPath path = null;
            model.navScene.TryFindJumpPath(model.position, ref path);
            return path;
        }
    }
}
