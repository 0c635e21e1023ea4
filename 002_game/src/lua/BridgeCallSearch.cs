/*
 * Exposes to Lua, through XLua's LuaCallCSharp attribute, two sight-based queries around an entity
 * found by id. Both fill a list with the entities SightData.GetInsight reports from the searcher's
 * position and orientation. They then keep only entities whose entity type, relation to the
 * searcher and, for NPCs, NPC type match the given bit masks. is_validate also drops inactive or
 * invisible entities and those in Back, Plot or Execute mode. CountSurround returns how many
 * entities are kept, and SearchTargets returns their ids in a Lua table, nearest first.
 */
using System;
using game.ai.entity;
using game.manager;
using game.mono.range;
using pure.lua;
using pure.stateMachine.interfaces;
using pure.utils.memory;
using UnityEngine;
using XLua;
using Object = System.Object;

namespace game.lua {
    [XLua.LuaCallCSharp]
    [LuaNameSpace]
    public static class BridgeCallSearch {
        [LuaNameSpace]
        public static int CountSurround(long id, SightData sight, int relation, int entityType, int npcType) {
            // Shorthand that passes 1 as the work value.
            return CountSurround(id, sight, relation, entityType, npcType, 1);
        }

        [LuaNameSpace]
        public static int CountSurround(long id, SightData sight, int relation, int entityType, int npcType, int work) {
            var self = EntityManager.Find<IModelEntity>(id);
            // An unknown id counts as zero surrounding entities.
            if (self == null) {
                return 0;
            }
            // The using declaration disposes the list wrapper when the method exits, so the list
            // must not escape this method.
            using var vo = new RecycleListVO<IModelEntity>();
            var npc_list = vo.list;
            var pos = self.position;
            var rotation = self.orientation;
            sight.GetInsight(pos, rotation, 5.0f, npc_list, (SightWork) work);
            var etype = (EntityType) entityType;
            var traceType = (NpcType) npcType;
            var rel = (Relation) relation;
            int count = 0;
            for (int i = 0, max = npc_list.Count; i < max; ++i) {
                var item = npc_list[i];
                // This is a mask test. For example, an entityType of 0 rejects every item, so the
                // count is 0.
                if ((item.entityType & etype) == 0) continue;
                if (!is_validate(item, self, rel)) continue;
                var aux = item.data as Aux_Npc;
                // Only entities whose data is an Aux_Npc are filtered by NPC type; all others pass
                // this check.
                if (aux != null && (aux.type & traceType) == 0) continue;
                count++;
            }
            return count;
        }

        private static bool is_validate(IModelEntity t, IModelEntity host, Relation relation) {
            if (!t.active) return false; //未激活
            if (!t.visible) return false;
            if (t.mode == mono.data.ActionMode.Back) return false;
            if (t.mode == mono.data.ActionMode.Plot) return false;
            if (t.mode == mono.data.ActionMode.Execute) return false;
            var reaction = host.GetRelationTo(t);
            // relation is a flag set, and any flag shared with the host's actual relation to the
            // target accepts it.
            return (relation & reaction) != 0;
        }

        [LuaNameSpace]
        public static LuaTable SearchTargets(long id, SightData sight, int entityType, int npcType, int relation, int work) {
            var self = EntityManager.Find<IModelEntity>(id);
            // Returns null, not an empty table, when the searcher id is unknown.
            if (self == null) return null;
            using var voList = new RecycleListVO<IModelEntity>();
            var list = voList.list;
            var pos = self.position;
            var rotation = self.orientation;
            sight.GetInsight(pos, rotation, 5.0f, list, (SightWork) work);
            var etype = (EntityType) entityType;
            var traceType = (NpcType) npcType;
            var rel = (Relation) relation;
            var tb = LuaManager.NewTable();
            if (list.Count > 1) {
                // Sorting by distance to the searcher makes the table list nearer targets first.
                list.Sort((a, b) => {
                    return a.DistanceTo(self) < b.DistanceTo(self) ? -1 : 1;
                });
            }
            // Lua arrays start at 1, and the index only advances for kept items, so the table has
            // no gaps.
            int tb_index = 1;
            for (int i = 0, max = list.Count; i < max; ++i) {
                var item = list[i];
                if ((item.entityType & etype) == 0) continue;
                if (!is_validate(item, self, rel)) continue;
                var aux = item.data as Aux_Npc;
                if (aux != null && (aux.type & traceType) == 0) continue;
                tb.Set(tb_index++, item.id);
            }
            return tb;
        }
    }
}
