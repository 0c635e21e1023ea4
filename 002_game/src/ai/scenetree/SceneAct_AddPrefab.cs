/*
 * Scene act node that attaches a prefab renderer to the host at a named body and bone with an
 * offset, and leaves it attached while the node runs. Per-run state lives in a Context taken from
 * the input. Context.Clean detaches the renderer when removeAsExit was set at start. In Quick mode
 * nothing is attached and the node completes at once.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_AddPrefab : SceneActBase
    {
        public string body;
        public string bone;
        public string prefab;
        public Vector3 offset;
        public bool removeAsExit = true;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            Context context = GetContext<Context>(input);
            // Copied into the context so that Clean uses the value in force when this run started,
            // and the host is stored so Clean can detach without the input.
            context.removeAsExit = removeAsExit;
            context.host = input.host;
            if (input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
            }
            else
            {
                // The renderer is created only outside Quick mode, so a Quick run leaves
                // context.renderer null and Clean has nothing to detach.
                AuxRenderer renderer = new AuxRenderer(prefab, body, bone, double.MaxValue)
                {
                    offset = offset
                };
                input.host.Attach(renderer);
                context.renderer = renderer;
                context.status = CompStatus.RUNING;
            }
        }
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
            }
            // Once started in normal mode, this returns Running until input.mode becomes Quick.
            return context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
        private class Context : BTContext
        {
            internal AuxRenderer renderer;
            internal IModelEntity host;
            internal bool removeAsExit;
            /// <summary>
            /// Detaches only when removeAsExit was set and both references were recorded. The
            /// references are then cleared, so a reused context holds no entity.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                if (removeAsExit && renderer != null && host != null)
                {
                    host.Detach(renderer);
                }
                host = null;
                renderer = null;
            }
        }
    }
}
