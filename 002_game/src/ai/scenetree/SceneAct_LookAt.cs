/*
 * Scene act node that turns the host, or the scene follow target when forHost is set, toward a
 * target found from targetObj. It faces the target at start. Outside Once mode it keeps turning
 * whenever the target's position changes. The Context stores the resolved host, the target object
 * and the last position faced.
 */
using game.ai.entity;
using game.manager;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;
namespace game.ai.scenetree
{
    public sealed class SceneAct_LookAt : SceneActBase
    {
        public TargetObject targetObj;
        public RunMode runMode;
        public bool forHost;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            context.host = forHost ? SceneCenter.followTarget as IModelEntity : input.host;
            // A target that cannot be found throws, which stops the tree update.
            if (!targetObj.TryGet(context.host, out context.target))
            {
                throw new System.Exception($"not target found :{context.host.name}");
            }
            context.position = context.Get();
            context.host.LookAt(context.position);
            if (input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
            }
            else
            {
                // Once turns once and finishes. Forever keeps tracking while RUNNING, and it never
                // completes outside quick mode.
                context.status = runMode == RunMode.Once ? CompStatus.COMPLETE : CompStatus.RUNING;
            }
        }
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                Vector3 pos = context.Get();
                // LookAt is only called again when the target has moved. Unity's Vector3 == treats
                // very small differences as equal, so tiny movements are ignored.
                if (pos != context.position)
                {
                    context.host.LookAt(pos);
                    context.position = pos;
                }
                // Quick mode is checked only after a last re-aim.
                if (input.mode == ProcessMode.Quick)
                {
                    context.status = CompStatus.COMPLETE;
                }
            }
            return context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
        private class Context : BTContext
        {
            internal Vector3 position;
            internal IModelEntity host;
            internal object target;
            /// <summary>
            /// Handles GameObject and IMovable targets. Any other target type gives the world
            /// origin, so the host would face (0,0,0).
            /// </summary>
            internal Vector3 Get()
            {
                if (target is GameObject) return (target as GameObject).transform.position;

                else if (target is IMovable) return (target as IMovable).position;
                else return Vector3.zero;
            }

            /// <summary>
            /// Only the references are dropped. The stored position is overwritten at the next
            /// start.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                host = null;
                target = null;
            }
        }
    }
}
