/*
 * Sets the shadow casting mode on an entity's main shader collection; a null entity is ignored.
 */
using pure.stateMachine.interfaces;
using UnityEngine.Rendering;

namespace game.ai.entity
{
    internal struct SetShadowCastJob
    {
        internal void Call(IModelEntity self, ShadowCastingMode value)
        {
            if (self == null) return;
            self.shaderCollection.main.shaderCast = value;
        }
    }
}
