/*
 * Pairs a chosen action with a target id; target looks the entity up in EntityManager on every
 * read instead of holding a reference.
 */
using game.ai.entity;
using game.manager;
using game.mono.data;

namespace game.ai.personality
{
    public struct ThinkResult
    {
        public readonly long targetId;
        public readonly ActionType action;
        
        public IModelEntity target=> EntityManager.Find<IModelEntity>(targetId);

        public ThinkResult(long id, ActionType type)
        {
            action = type;
            targetId = id;
        }
    }
}
