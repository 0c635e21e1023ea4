/*
 * A host task that points at one entity; TryGetTarget reads entityId as an NPC type id or an
 * instance id, depending on idType.
 */
using game.ai.entity;
using game.manager;
using game.mono;
using game.mono.range;
using game.ui;
using pure.stateMachine.machine;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.machine.action.htask
{
    /// <summary>
    /// 前往指定 entity
    /// </summary>
    public class HostTask_GoEntity : HostTask
    {
        public enum IDType
        {
            Instance,
            TypeNpc
        }

        public IDType idType;

        public long entityId;

        public Vector3 position;

        public bool TryGetTarget(out IModelEntity entity)
        {
            if (idType == IDType.TypeNpc)
            {
                // In TypeNpc mode, entityId carries an NPC type id and is cast to int for the
                // lookup.
                return EntityManager.TryFindNpcByTypeId((int) entityId, out entity);
            }

            // Instance mode looks up the entity by its full long id.
            return EntityManager.TryFind(entityId, out entity);
        }

        public override HostTaskType type
        {
            get { return HostTaskType.GotoEntity; }
        }
    }
}
