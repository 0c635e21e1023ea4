/*
 * Sends a bullet to an entity picked at random from those the host can see. OnStart runs a sight
 * search from the host's position and orientation with sightData and relation. It keeps only
 * matches of entityType and, for NPCs, of npcType, then moves the start and/or destination to the
 * chosen entity per calcMode. With no match the bullet is left untouched, yet the action still
 * completes.
 */
using game.ai.entity;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.mono.range;
using game.physic;
using pure.utils.memory;

namespace game.ai.firefx.bullet.area
{
    /// <summary>
    /// 位置类型：目标视觉
    /// </summary>
    public sealed class BulletPosition_SearchInSight : BulletAction
    {
        public BulletCalcMode calcMode;
        public SightData sightData;
        public Relation relation;
        public EntityType entityType;
        public NpcType npcType;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            var context = GetContext<pure.behavior.DefaultContext>(input);
            // Marked complete before the search, so an empty result still counts as Success.
            context.status = pure.database.structure.tree.CompStatus.COMPLETE;
            var bullet = input.bullet;
            var target = search_target(input);
            if (target == null) return;
            if ((BulletCalcMode.CalcStart & calcMode) != 0)
                bullet.MoveTo(target.position);
            if ((BulletCalcMode.CalcEnd & calcMode) != 0)
                bullet.destinty = target.position;
        }

        protected override pure.behavior.BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            return pure.behavior.BehaviorStatus.Success;
        }

        private IModelEntity search_target(FireFxInput input)
        {
            // The pooled list is held in a using block, so its Dispose runs on every return path.
            using (RecycleListVO<IModelEntity> list = default)
            {
                var me = input.host;
                var rst = list.list;
                input.SearchTarget(me.position, me.orientation, sightData,
                    relation, false, rst);
                // Walking backwards lets RemoveAt drop an entry without skipping the one after it.
                for (var idx = rst.Count - 1; idx >= 0; --idx)
                {
                    var one = rst[idx];
                    if ((one.entityType & entityType) == 0)
                    {
                        rst.RemoveAt(idx);
                        continue;
                    }

                    if ((one.entityType & EntityType.Npc) != 0)
                    {
                        // An NPC whose data is not an Aux_Npc stays in the list; only an Aux_Npc
                        // whose type shares no bit with npcType is removed.
                        if (one.data is Aux_Npc aux && (aux.type & npcType) == 0)
                        {
                            rst.RemoveAt(idx);
                        }
                    }
                }

                if (rst.Count == 0)
                {
                    return null;
                }

                // The clamp keeps the index in range at the edges. Example: 3 candidates and a
                // draw of 1.0 give 3, which is clamped to 2.
                var final = (int) (input.host.nextRandom * rst.Count);
                final = System.Math.Max(0, System.Math.Min(final, rst.Count - 1));
                return rst[final];
            }
        }
    }
}
