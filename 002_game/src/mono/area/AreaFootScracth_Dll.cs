/*
 * Attaches a scratch render effect to model entities for as long as they stay inside an event
 * area. OnEnable subscribes on_invoke to the EventAreaInvoke_Dll, or to one on the same object. An
 * enter event adds the prefab to the entity's Aux_ScratchRenderer and stores the returned
 * IRefCounter after Use; an exit event releases it. OnDisable unsubscribes and releases all
 * counters left.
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
    public abstract class AreaFootScracth_Dll : MonoBehaviour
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
                // One counter per entity id; a duplicate enter is ignored and takes no extra
                // reference.
                if (!_renders.ContainsKey(entity.id))
                {
                    // Uses the entity's existing scratch renderer when present, otherwise attaches
                    // a new one.
                    var dust = entity.GetAttach<Aux_ScratchRenderer>() ?? entity.Attach(new Aux_ScratchRenderer());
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
