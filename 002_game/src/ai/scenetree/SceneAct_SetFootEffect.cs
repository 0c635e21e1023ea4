/*
 * Adds a timed foot-effect prefab to the host for as long as the host stays active. OnStart loads
 * the prefab, then gets or attaches the host's Aux_FootEffectRenderer and adds the prefab to it.
 * It keeps the returned reference counter after calling Use. OnUpdate releases that counter and
 * succeeds once the host deactivates; Clean releases it if the node is cleaned first.
 */
using game.ai.entity;
using game.ai.entity.foot;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SetFootEffect:SceneActBase
    {
        public string prefab = string.Empty;
        /// <summary>
        /// Passed with the prefab to the renderer's Add.
        /// </summary>
        public float duration;

        class Context:BTContext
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
            var ctx= GetContext<Context>(input);

            var loader = new PrefabLoader();
            loader.Read(prefab);
            // A prefab path that does not load completes the node at once with nothing attached
            // and a null counter.
            if (!loader.prefab)
            {
                ctx.status= CompStatus.COMPLETE;
                return;
            }

            // The host must implement IComplexEntity, or this cast throws InvalidCastException.
            var entity = ((IComplexEntity) input.host);
            var renderer = entity.GetAttach<Aux_FootEffectRenderer>() ??
                           entity.Attach<Aux_FootEffectRenderer>(new Aux_FootEffectRenderer());
            ctx.counter = renderer.Add(loader.prefab, duration);
            // Use here pairs with the Release in Context.Clear, so each start holds one reference
            // on the counter.
            ctx.counter.Use();

            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx= GetContext<Context>(input);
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
