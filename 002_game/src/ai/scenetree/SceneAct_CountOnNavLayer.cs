/*
 * Counts the entities on a given nav layer that match an entity-type mask and are not inactive or
 * dead, then compares that count against a target using the chosen comparison. OnStart marks the
 * node running. While it is running, each OnUpdate recounts through is_success, which walks a
 * snapshot of all entities from EntityManager and skips those that is_execlude rejects. A match
 * completes the node; a mismatch fails it unless untilSuccess keeps it running for the next tick.
 */
using game.ai.entity;
using game.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using pure.utils.enumeration;
using pure.utils.mathTools;
using pure.utils.memory;
using game.mono.data;

namespace game.ai.scenetree
{
    public sealed class SceneAct_CountOnNavLayer : SceneActBase
    {
        class Context : BTContext
        {
        }

        public int layer;

        public ValueCompareType compare;

        public int count;

        public EntityType entityType; 

        public TargetObject[] excludeList;

        /// <summary>
        /// The count is checked again on every tick until it matches; without it one mismatch fails
        /// the node.
        /// </summary>
        public bool untilSuccess;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            context.status = CompStatus.RUNING;
        }

        /// <summary>
        /// Returns true when any excludeList target, resolved relative to host, is the very entity
        /// being checked; targets that fail to resolve are ignored.
        /// </summary>
        bool is_execlude(IModelEntity host, IEntity en)
        {
            for (int i = 0; i < excludeList.Length; i++)
            {
                var tar = excludeList[i];
                IModelEntity entity;
                if (tar.TryGet<IModelEntity>(host, out entity))
                {
                    if (entity == en)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                if (is_success(input.host))
                {
                    context.status = CompStatus.COMPLETE;
                }
                else if(!untilSuccess)
                {
                    context.status = CompStatus.FAILURE;
                }
            }

            // Maps the stored status to the tree result, so once the node has completed or failed
            // it keeps returning that result without recounting.
            return context.status == CompStatus.COMPLETE
                ? BehaviorStatus.Success
                : context.status == CompStatus.FAILURE
                    ? BehaviorStatus.Failure
                    : BehaviorStatus.Running;
        }

        bool is_success(IModelEntity en)
        {
            int c = 0;
            // The pooled list is filled with every entity, and the using block hands it back when
            // counting ends.
            using (RecycleListVO<IModelEntity> vo = default)
            {
                var list = vo.list;
                EntityManager.ToArray(list);
                for (int i = 0; i < list.Count; i++)
                {
                    var e = list[i];
                    if (e.navLayer != layer) continue;
                    // entityType is a mask: an entity passes when it shares at least one bit with
                    // it.
                    if ((e.entityType & entityType) == 0) continue;
                    if (is_execlude(en, e)) continue;
                    if (e.mode == ActionMode.InActivate || e.mode == ActionMode.Dead)
                    {
                        continue;
                    }

                    c++;
                }
            }

            // With no matching entities, c stays 0 and is still compared against count.
            return c.Compare(count, compare);
        }
        
    }

}
