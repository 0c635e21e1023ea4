/*
 * MonoBehaviour that maps a GameObject back to its renderer's entity, returning null when no
 * renderer is set.
 */
using UnityEngine;

namespace game.ai.entity
{
    public class entity_ref : MonoBehaviour, IEntityRetriver
    {
        public RendererCore render;

        IModelEntity IEntityRetriver.entity
        {
            get { return render != null ? render.entity : null; }
        }
    }
}
