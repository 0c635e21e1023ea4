/*
 * Gives an entity a circle shadow on its first awake, replacing any existing shadow renderer with
 * one built from the material path and radius.
 */
using System;
using dl.sequence.entity;
using game.ai.entity;
using pure.assetdb;
using pure.refactor.attributes;
using pure.utils.dlltools;
using UnityEngine;

namespace dl.mono.sequence
{
    public class NpcCircleShadow : MonoBehaviour, IEntityWatcher
    {
        [AssetPtr(typeof(Material))]
        public AssetPtr material = new AssetPtr();
        public float    radius = .5f;
        
        [NonSerialized]
        private bool _inited = false;

        /// <summary>
        /// Runs only once per component. An empty material path or a radius of 0.1 or less leaves
        /// the entity unchanged but still marks the component done.
        /// </summary>
        public void OnEntityAwake(IModelEntity entity)
        {
            if (_inited)
                return ;
            _inited = true;
            if (string.IsNullOrEmpty((string)material))
                return;
            if (radius <= .1f)
                return;
            CircleShadowRenderer rend = entity.GetAttach<CircleShadowRenderer>();
            if (rend != null)
                entity.Detach(rend);
            entity.Attach(new CircleShadowRenderer((string)material, radius));
        }
    }
}
