/*
 * A simple label drawn only for the entity currently reported as EntityManager.entityUnderMouse.
 * The one-argument constructor passes no text and white as the colour.
 */
using game.manager;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.entity
{
    public class AuxLabel_MouseOver : SimpleLabel
    {
        public AuxLabel_MouseOver(GameObject prefab) : this(prefab, null, Color.white)
        {
        }

        public AuxLabel_MouseOver(GameObject prefab, string text, Color color) : base(prefab, text, color)
        {
        }

        protected override bool shouldRender => base.shouldRender && entity == EntityManager.entityUnderMouse;
    }
}
