/*
 * Callback that receives the IModelEntity for NPC initialization.
 */
using game.ai.entity;

namespace game.mono.data.npc
{
    public interface INpcInitCallbackReceiver
    {
        void OnNpcInit(IModelEntity en);

    }
}
