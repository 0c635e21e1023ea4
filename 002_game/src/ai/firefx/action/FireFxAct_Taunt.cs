/*
 * Forces nearby entities to target the host. OnStart searches, with the sight shape placed at the
 * host's position and orientation, for entities of the given relation. It filters them by
 * entityType and, for npcs, by npcType, then sets each remaining entity's current target to the
 * host. It completes in the same call.
 */
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.ai.scenetree;
using game.mono.range;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 范围嘲讽
    /// </summary>
    public sealed class FireFxAct_Taunt: FirefxAction
    {
        public SightData sight;
        public EntityType entityType;
        public NpcType npcType;
        public Relation relate;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;

            var host = input.host;
            // The pooled list comes from a default RecycleListVO and is released by the using
            // block once the loop ends.
            using (var lst = default(RecycleListVO<IModelEntity>))
            {
                var res = lst.list;
                input.SearchTarget(host.position, host.orientation, sight, relate, false, res);
                for (var i = 0; i < res.Count; i++)
                {
                    var npc = res[i];
                    if ((npc.entityType & entityType) == 0)
                        continue;
                    // Entities whose data is not Aux_Npc skip the npcType test and are taunted on
                    // entityType alone.
                    if (npc.data is Aux_Npc cfg && (cfg.type & npcType) == 0)
                        continue;
                    npc.targets.Set(TargetType.Current, host);
                }
            }
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
