/*
 * Attaches a footprint prefab to the host through its Aux_FootPrintRender while the host stays
 * active. OnStart loads the prefab, reuses or attaches the renderer, adds the prefab and calls Use
 * on the returned counter. OnUpdate releases the counter and succeeds when the host deactivates;
 * Context.Clean releases it if the node is cleaned first.
 */
using game.ai.entity;
using game.ai.entity.foot;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SetFootPrint : SceneActBase
    {
        public string prefab;
        public bool autoDispose;

        class Context : BTContext
        {

            internal IRefCounter counter;

            internal void Clear()
            {
                // The counter is nulled after release, so a later Clean after OnUpdate's Clear
                // does not release it again.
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
            if (!loader.prefab)
            {
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            var entity = ((IComplexEntity) input.host);
            // An existing renderer is reused. A new one is attached only when GetAttach returns
            // null.
            var renderer = entity.GetAttach<Aux_FootPrintRender>() ??
                           entity.Attach<Aux_FootPrintRender>(new Aux_FootPrintRender());
            ctx.counter = renderer.Add(loader.prefab);
            ctx.counter.Use();

            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                // The host's active flag is polled each update; the node stays Running while it is
                // true.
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
