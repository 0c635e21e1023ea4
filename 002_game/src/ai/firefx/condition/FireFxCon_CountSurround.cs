/*
 * Counts entities around the host that match a sight shape, a relation, an entity-type mask and an
 * NPC-type mask, then compares the count with value. The search fills a list owned by a wrapper
 * that is disposed when the using block ends, so the list must not be kept past OnStart. OnUpdate
 * converts the stored status through Get().
 */
using pure.behavior;
using game.ai.firefx.input;
using core = game.ai.firefx.core;
using game.ai.entity;
using game.mono.range;
using game.physic;
using pure.utils.enumeration;
using pure.utils.mathTools;
using pure.utils.memory;

namespace game.ai.firefx.condition
{
    public sealed class FireFxCon_CountSurround : core.FirefxAction
    {
        public SightData sight;
        public Relation relation;
        public EntityType entityType;
        public NpcType npcType;
        public ValueCompareType compare;
        public int value;
        
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            using (var listWrap = new RecycleListVO<IModelEntity>())
            {
                var list = listWrap.list;
                input.SearchTarget(input.host.position, input.host.orientation, sight, relation, false, list);
                int cnt = 0;
                for (var i = 0; i < list.Count;i++)
                {
                    var target = list[i];
                    // A target passes this filter if it shares at least one bit with the
                    // entityType mask.
                    if ((target.entityType & entityType) == 0) continue;
                    if ((target.entityType & EntityType.Npc) != 0)
                    {
                        Aux_Npc npcInfo = target.data as Aux_Npc;
                        // An NPC whose data is not Aux_Npc is still counted; only a known NPC type
                        // outside the npcType mask is skipped.
                        if (npcInfo != null && (npcInfo.type & npcType) == 0) continue;
                    }

                    ++cnt;
                }

                var ok = cnt.Compare(value, compare);
                GetContext(input).status = ok ? pure.database.structure.tree.CompStatus.COMPLETE : pure.database.structure.tree.CompStatus.FAILURE;
            }
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return GetContext(input).status.Get();
        }
    }
}
