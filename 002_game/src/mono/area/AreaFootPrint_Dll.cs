/*
 * Attaches a footprint render effect to model entities while they are inside an event area.
 * OnEnable subscribes on_invoke to the EventAreaInvoke_Dll, falling back to one on the same
 * object. An enter event adds the prefab to the entity's Aux_FootPrintRender and keeps the
 * returned IRefCounter after calling Use; an exit event releases that counter. OnDisable
 * unsubscribes and releases every counter still held.
 */
using game.physic;
using pure.assetdb;
using UnityEngine;
using pure.stateMachine.interfaces;
using game.ai.entity.foot;
using game.ai.entity;
using System.Collections.Generic;

namespace game.mono.area
{
    public abstract class AreaFootPrint_Dll : MonoBehaviour
    {
        public GameObject prefab;
        public EventAreaInvoke_Dll invoker;
        protected void OnEnable()
        {
            invoker = invoker ?? GetComponent<EventAreaInvoke_Dll>();
            if(invoker) invoker.AddListener(on_invoke);
        }
        private void on_invoke(game.physic.IMovable en, bool enter)
        {
            var entity = en as game.ai.entity.IModelEntity;
            if (entity == null)
                return;
            if (enter)
            {
                // Keyed by entity id, so a repeated enter for the same entity takes no second
                // reference.
                if (!_renders.ContainsKey(entity.id))
                {
                    // Reuses the renderer already attached to the entity, or attaches a new one
                    // first.
                    var dust = entity.GetAttach<Aux_FootPrintRender>() ?? entity.Attach(new Aux_FootPrintRender());
                    var rc = dust.Add(prefab);
                    rc.Use();
                    _renders.Add(entity.id, rc);
                }
            }
            else
            {
                IRefCounter rc;
                if (_renders.TryGetValue(entity.id, out rc))
                {
                    rc.Release();
                    _renders.Remove(entity.id);
                }
            }
        }
        Dictionary<long, IRefCounter> _renders = new Dictionary<long, IRefCounter>();
        protected void OnDisable()
        {
            if(invoker) invoker.RemoveListener(on_invoke);
            foreach (var _ in _renders.Values)
            {
                _.Release();
            }
            _renders.Clear();
        }
    }
}
