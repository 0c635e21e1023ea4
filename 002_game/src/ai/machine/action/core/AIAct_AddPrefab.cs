/*
 * Attaches an auxiliary renderer to the entity's model at start. The renderer is built from
 * prefab, body and bone, with offset applied. OnUpdate only returns the status that OnStart set,
 * so the action reports running for as long as the tree keeps it active. The per-run Context holds
 * the renderer between OnStart and OnStop, so stop can detach the same instance.
 */
using game.ai.entity;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;
using UnityEngine;

namespace game.ai.machine.action.core
{
    public class AIAct_AddPrefab : CpxAction
    {
        public string body;
        public string bone;
        public string prefab;
        public Vector3 offset;
        public bool removeAsExit;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var context = GetContext<Context>(input);
            context.status = CompStatus.RUNING;
            context.renderer = new AuxRenderer(prefab, body, bone, double.MaxValue)
            {
                offset = offset,
            };
            var model = input.GetEntity<IModelEntity>();
            model.Attach(context.renderer);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = GetContext<Context>(input);
            return context.status.Get();
        }

        protected override void OnStop(CpxInput input, CpxOutput output)
        {
            var context = GetContext<Context>(input);
            // With removeAsExit false, the renderer stays attached after the action ends, and the
            // context keeps its reference until Clean.
            if (removeAsExit)
            {
                var render = context.renderer;
                var model = input.GetEntity<IModelEntity>();
                if (render != null)
                {
                    model.Detach(render);
                }

                context.renderer = null;
            }
        }

        private class Context : RpxContext
        {
            internal AuxRenderer renderer;

            protected override void Clean()
            {
                renderer = null;
            }
        }
    }
}
