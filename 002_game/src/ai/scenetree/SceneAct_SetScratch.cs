/*
 * Attaches a scratch prefab to the host via its Aux_ScratchRenderer while the host stays active.
 * The prefab is loaded in OnStart and added to an existing or newly attached renderer, and the
 * returned counter is marked with Use. That counter is released when OnUpdate sees the host
 * deactivate, or by Clean if the node is cleaned first.
 */
using game.ai.entity;
using game.ai.entity.foot;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SetScratch : SceneActBase
    {
        public string prefab = string.Empty;
        public bool autoDispose;

        class Context : BTContext
        {
            internal IRefCounter counter;

            internal void Clear()
            {
                if(counter!=null)                
                { 
                    counter.Release();
                }
                counter = null;
            }

            protected override void Clean()
            {
                base.Clean();
                Clear();
            }
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);

            var loader = new PrefabLoader();
            loader.Read(prefab);
            // A prefab that fails to load completes the node immediately, leaving counter null so
            // Clear has nothing to release.
            if (!loader.prefab)
            {
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            var entity = ((IComplexEntity) input.host);
            var renderer = entity.GetAttach<Aux_ScratchRenderer>() ??
                           entity.Attach<Aux_ScratchRenderer>(new Aux_ScratchRenderer());
            ctx.counter = renderer.Add(loader.prefab);
            // Use pairs with the single Release in Context.Clear, which nulls the counter
            // afterwards.
            ctx.counter.Use();

            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                if (!input.host.active)
                {
                    ctx.Clear();
                    ctx.status = CompStatus.COMPLETE;
                }
            }

            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
