/*
 * Keeps a buff on exactly the entities currently inside the bullet's sight area for a set
 * duration. Each update searches around the bullet's position and orientation and filters by
 * entity type and NPC type. Entities that are new receive the buff; entities that have left have
 * their buff removed. The Context maps entity ids to the buff ids returned by AddBuff, so each
 * entity gets one buff per stay. The search runs before the duration check, so the final update
 * still refreshes the set.
 */
using System.Collections.Generic;
using System.Linq;
using game.ai.entity;
using game.ai.machine.vo;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using pure.utils.timeScale;
 

namespace game.ai.firefx.bullet
{
    /// <summary>
    /// 持续性状态修改BOX
    /// </summary>
    public class BulletAct_BuffArea : BulletAction
    {
        // 目标筛选
        public mono.range.SightData       sight;
        public entity.Relation            target;
        /// <summary>
        /// Bit flags, matched when any bit overlaps the entity's type.
        /// </summary>
        public entity.EntityType          entityType;
        /// <summary>
        /// Checked only for entities carrying the Npc type bit.
        /// </summary>
        public entity.NpcType             npcType;

        public int                        buff;
        public float                      buffDuration;
        public int                        buffMaxOverlay;

        public float                      duration;
        public TimeScaleType              timeScale;

        // 额外信息
        private class Context : BTContext
        {
            public double prevTime;
            public double passTime;
            /// <summary>
            /// Maps entity id to the buff id returned by BridgeSkillUtils.AddBuff; that buff id is
            /// needed to remove the buff later.
            /// </summary>
            private Dictionary<long, long> _buffs = new Dictionary<long, long>();

            /// <summary>
            /// Scratch set holding the ids found by the current search.
            /// </summary>
            private HashSet<long>          _help  = new HashSet<long>();

            /// <summary>
            /// Empties the bookkeeping only; no RemoveBuff call is made here.
            /// </summary>
            protected override void Clean() {
                base.Clean();
                _buffs.Clear();
                _help.Clear();
            }

            /// <summary>
            /// Runs in three passes. Example: previously {A,B}, now {B,C}. C gets a buff, A's buff
            /// is removed, and B keeps its existing buff.
            /// </summary>
            public void Update(List<entity.IModelEntity> entities, FxBuffVO buff) {
                _help.Clear();
                foreach (var i in entities) {
                    _help.Add(i.id);
                }

                foreach (var i in entities) {
                    // Entities already holding a buff from this node are skipped, so the buff is
                    // not added again on every update.
                    if (_buffs.ContainsKey(i.id)) continue;

                    // One buff VO is reused; only targetId changes between AddBuff calls.
                    buff.targetId = i.id;
                    var id = BridgeSkillUtils.AddBuff(buff);
                    _buffs.Add(i.id, id);
                }

                // Iterates over a snapshot, because removing from a Dictionary while enumerating
                // it throws.
                foreach (var kv in _buffs.ToArray()) {
                    if (!_help.Contains(kv.Key)) {
                        BridgeSkillUtils.RemoveBuff(kv.Key, kv.Value);
                        _buffs.Remove(kv.Key);
                    }
                }
            }
        }

        protected override void OnStart(input.BulletInput input, input.BulletOutput output) {
            var ctx = GetContext<Context>(input);
            ctx.prevTime = input.now;
            ctx.passTime = 0;
            ctx.status   = CompStatus.RUNING;
        }

        private void search_target(Context ctx, input.BulletInput input) {
            // The search list is valid only inside this using block.
            using (var search = new RecycleListVO<IModelEntity>()) {
                var entities = search.list;
                var me     = input.host;
                var bullet = input.bullet;
                input.SearchTarget(bullet.position, bullet.orientation, sight, target, false, entities);
                // An entity is dropped when its type shares no bit with entityType. An NPC is also
                // dropped when its data is not an Aux_Npc or its NPC type shares no bit with
                // npcType. Non-NPC entities pass after the first test.
                entities.RemoveAll(m => {
                    if ((m.entityType & entityType) == 0)
                        return true;
                    if ((m.entityType & EntityType.Npc) != 0) {
                        Aux_Npc data;
                        if ((data = m.data as Aux_Npc) == null) {
                            return true;
                        }

                        if ((data.type & npcType) == 0) {
                            return true;
                        }
                    }

                    return false;
                });
                var buffvo = new FxBuffVO()
                             {
                                 hostId      = me.id,
                                 buffId      = buff,
                                 duration    = buffDuration,
                                 maxOverlay  = buffMaxOverlay,
                             };
                ctx.Update(entities, buffvo);
            }
        }

        protected override BehaviorStatus OnUpdate(input.BulletInput input, input.BulletOutput output) {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING) {
                search_target(ctx, input);
                // The search above runs before TimeUp, so the update that times out still applies
                // buffs.
                var up = input.TimeUp(timeScale, duration, ref ctx.prevTime, ref ctx.passTime);
                if (up) {
                    ctx.status = CompStatus.COMPLETE;
                }
            }

            return ctx.status.Get();
        }
    }
}
