/*
 * Gives game code typed C# entry points into functions of the Lua module BridgeCallLua, covering
 * NPC creation, summoning, interaction, drops, properties, missions and records. Every public
 * wrapper first calls ensure_manager. On first use, ensure_manager looks up the module through
 * LuaManager and caches each needed function in a static field, and later calls reuse those
 * handles. When CompatibleTools raises onLuaCleanUp, on_lua_clean clears the inited flag, so the
 * next wrapper call binds the functions again. Some wrappers call their function directly, while
 * others fall back to a default result (0, false or no action) when the handle was not bound.
 */
using System;
using pure.stateMachine.interfaces;
using UnityEngine;
using pure.lua;
using XLua;
namespace game.lua {
    public static class BridgeCallLua {
        #region 自动注释请勿修改
        /// <summary>
        /// Cached handles to Lua functions, filled by ensure_manager from the BridgeCallLua table.
        /// The Lua key for each field is the one used in the matching Get call below, and it does
        /// not always match the field name (collect for call_collect, get for get_func).
        /// </summary>
        private static LuaFunction create_npc;
        private static LuaFunction get_monstertype;
        private static LuaFunction summon_npc;
        private static LuaFunction set_summon_host;
        private static LuaFunction dispose;
        private static LuaFunction talk_npc;
        private static LuaFunction pick_drop;
        private static LuaFunction rebirth;
        private static LuaFunction surround_npc;
        private static LuaFunction set_focus;
        private static LuaFunction enter_region;
        private static LuaFunction open_drop_box;
        private static LuaFunction call_npc_func;
        private static LuaFunction make_interactive_drop;
        private static LuaFunction get_thing;
        private static LuaFunction set_batch_property;
        private static LuaFunction activate_station;
        private static LuaFunction save_record;
        private static LuaFunction call_collect;
        private static LuaFunction call_pathfinish;
        private static LuaFunction change_action_mode;
        private static LuaFunction part_off;
        private static LuaFunction activate_mission;
        private static LuaFunction random_teleport;
        private static LuaFunction check_module;
        private static LuaFunction check_bet_pick;
        private static LuaFunction get_func;
        private static LuaFunction get_property;
        private static LuaFunction get_pick_range_add;
        #endregion

        /// <summary>
        /// Removing the handler before adding it keeps on_lua_clean subscribed at most once to the
        /// clean-up event.
        /// </summary>
        static BridgeCallLua() {
            entry.compatible.CompatibleTools.onLuaCleanUp -= on_lua_clean;
            entry.compatible.CompatibleTools.onLuaCleanUp += on_lua_clean;
        }

        /// <summary>
        /// Only the flag is cleared; the cached LuaFunction fields keep their old values until
        /// ensure_manager overwrites them on the next wrapper call.
        /// </summary>
        private static void on_lua_clean() {
            inited = false;
        }

        /// <summary>
        /// True once ensure_manager has run since start-up or since the last Lua clean-up.
        /// </summary>
        private static bool inited;
        /// <summary>
        /// Runs its body once per inited cycle and throws with the module name when LuaManager has
        /// no BridgeCallLua table. Each function is then read into its field by key; the
        /// null-checked wrappers further down treat an empty field as an absent function.
        /// </summary>
        private static void ensure_manager() {
            if (inited) return;
            inited = true;
            LuaTable tb;
            if (!LuaManager.TryGet("BridgeCallLua", out tb)) {
                throw new Exception($"[{nameof(BridgeCallLua)}.lua] lost");
            }
            #region 自动生成请勿修改
            tb.Get("createNpc", out create_npc);
            tb.Get("getMonsterType", out get_monstertype);
            tb.Get("summonNpc", out summon_npc);
            tb.Get("setSummonHost", out set_summon_host);
            tb.Get("dispose", out dispose);
            tb.Get("talkNpc", out talk_npc);
            tb.Get("collect", out call_collect);
            tb.Get("pathFinish", out call_pathfinish);
            tb.Get("pickDrop", out pick_drop);
            tb.Get("rebirth", out rebirth);
            tb.Get("surroundNpc", out surround_npc);
            tb.Get("setFocus", out set_focus);
            tb.Get("enterRegion", out enter_region);
            tb.Get("openDropBox", out open_drop_box);
            tb.Get("callNpcFunc", out call_npc_func);
            tb.Get("makeInteactiveDrop", out make_interactive_drop);
            tb.Get("activateStation", out activate_station);
            tb.Get("changeActionMode", out change_action_mode);
            tb.Get("partOff", out part_off);
            tb.Get("activateMission", out activate_mission);
            tb.Get("randomTeleport", out random_teleport);
            tb.Get("getPickRangeAdd", out get_pick_range_add);
            tb.Get("get", out get_func);
            tb.Get("getProperty", out get_property);
            tb.Get("getThing", out get_thing);
            tb.Get("setBatchProperties", out set_batch_property);
            tb.Get("saveRecord", out save_record);
            tb.Get("checkModule", out check_module);
            tb.Get("checkBetPick", out check_bet_pick);
            #endregion
        }

        /// <summary>
        /// Lua reports success as a bool. A false result is only logged with the entity's name and
        /// id, so the caller gets no failure signal.
        /// </summary>
        public static void CreateNpc(int typeId, ai.entity.IModelEntity entity) {
            ensure_manager();
            var rst = create_npc.Func<int, long, bool>(typeId, entity.id);
            if (!rst) Debug.LogError($"Npc {entity.name}.id == {entity.id} Create Error");
        }

        public static ai.entity.MonsterType GetMonsterType(ai.entity.IModelEntity entity) {
            ensure_manager();
            int val = get_monstertype.Func<long, int>(entity.id);
            // Lua returns -1 when it has no type, and that is mapped to 0. For example, -1 and 0
            // both yield (MonsterType)0, while 3 casts straight to (MonsterType)3.
            if (val == -1) val = 0;
            return (ai.entity.MonsterType) val;
        }

        public static void SummonNpc(int typeId, ai.entity.IModelEntity entity, ai.entity.IModelEntity byWhom, ai.personality.NpcPropertyUnit[] properties) {
            ensure_manager();
            // A null summoner is sent to Lua as id -1.
            var whomid = byWhom != null ? byWhom.id : -1;
            summon_npc.Action(typeId, entity.id, whomid, properties);
        }

        public static void SetSummonHost(ai.entity.IModelEntity entity, ai.entity.IModelEntity host) {
            ensure_manager();
            // A null host is sent as id -1, the same convention SummonNpc uses.
            set_summon_host.Action(entity.id, host != null ? host.id : -1);
        }

        /// <summary>
        /// Private overload that takes a raw id; the public overload below decides whether to call
        /// it.
        /// </summary>
        private static void Dispose(long id) {
            ensure_manager();
            dispose.Action(id);
        }

        public static void Dispose(ai.entity.IModelEntity en) {
            // Entities already flagged as disposed are skipped, so this path does not ask Lua to
            // dispose the same entity twice.
            if (!en.isDisposed) {
                Dispose(en.id);
            }
        }

        /// <summary>
        /// Both GetSceneObjectData overloads use the single Lua function bound from key get: this
        /// one keys by an int id, the one below by a string. When get is unbound the result is
        /// default(T), e.g. 0 for int or null for a class.
        /// </summary>
        public static T GetSceneObjectData<T>(long entityId, int id) {
            ensure_manager();
            return get_func == null ? default(T) : get_func.Func<long, int, T>(entityId, id);
        }

        public static float GetProperty(long entityId, int propertyId) {
            ensure_manager();
            // Returns 0 when getProperty was not bound.
            return get_property != null ? get_property.Func<long, int, float>(entityId, propertyId) : 0;
        }

        public static T GetSceneObjectData<T>(long entityId, string key) {
            ensure_manager();
            return get_func == null ? default(T) : get_func.Func<long, string, T>(entityId, key);
        }

        public static void TalkNpc(long npcId) {
            ensure_manager();
            // This wrapper and the other direct ones through MakeInteractiveDrop call their handle
            // with no null check.
            talk_npc.Action(npcId);
        }

        public static void Collect(long npcId) {
            ensure_manager();
            call_collect.Action(npcId);
        }

        public static void PathFinish(long npcId, int pathId) {
            ensure_manager();
            call_pathfinish.Action(npcId, pathId);
        }

        public static void PickDrop(long pickerId, long dropId) {
            ensure_manager();
            pick_drop.Action(pickerId, dropId);
        }

        public static void SurroundNpc(long npcId, int entityType) {
            ensure_manager();
            surround_npc.Action(npcId, entityType);
        }

        public static void SetFocus(long npcId, int entityType) {
            ensure_manager();
            set_focus.Action(npcId, entityType);
        }

        public static void EnterRegion(long region, string img) {
            ensure_manager();
            // A null image name is replaced by an empty string before the call, so Lua receives a
            // string rather than nil.
            if (img == null) img = string.Empty;
            enter_region.Action(region, img);
        }

        public static void ActivateStation(int stationId) {
            ensure_manager();
            activate_station.Action(stationId);
        }

        public static void Rebirth(long npcId) {
            ensure_manager();
            rebirth.Action(npcId);
        }

        public static void OpenDropBox(ai.entity.IModelEntity npc) {
            ensure_manager();
            open_drop_box.Action(npc.id);
        }

        public static void CallNpcFunc(ai.entity.IModelEntity npc, Action<bool> callback) {
            ensure_manager();
            // The C# callback is handed to Lua unchanged; when or whether it runs is up to the Lua
            // function.
            call_npc_func.Action(npc.id, callback);
        }

        public static void MakeInteractiveDrop(ai.entity.IModelEntity npc, int lootId) {
            ensure_manager();
            make_interactive_drop.Action(npc.id, lootId);
        }

        public static float GetThing(string source, int sourceId) {
            ensure_manager();
            // Returns 0 when getThing is unbound.
            return get_thing != null ? get_thing.Func<string, int, float>(source, sourceId) : 0;
        }

        public static void SetBatchProperties(long entityId, LuaTable datas) {
            ensure_manager();
            // Forwards the LuaTable unchanged; nothing happens when setBatchProperties is unbound.
            if (set_batch_property != null) set_batch_property.Action(entityId, datas);
        }

        public static void SaveRecord() {
            ensure_manager();
            // An unbound saveRecord makes this a no-op.
            if (save_record != null) save_record.Action();
        }

        public static void ChangeActionMode(long id, mono.data.ActionMode prev, mono.data.ActionMode mode) {
            ensure_manager();
            // Both modes are passed as their int values, previous mode first.
            if (change_action_mode != null) change_action_mode.Action(id, (int) prev, (int) mode);
        }

        public static bool PartOff(long id, string part) {
            ensure_manager();
            // Returns false when partOff is unbound, which is indistinguishable from a Lua false.
            if (part_off != null) {
                return part_off.Func<long, string, bool>(id, part);
            }
            return false;
        }

        public static void ActivateMission(int missionId) {
            ensure_manager();
            if (activate_mission != null) {
                activate_mission.Action(missionId);
            }
        }

        public static void RandomTeleport(long npcId, int moduleId) {
            ensure_manager();
            if (random_teleport != null) {
                random_teleport.Action(npcId, moduleId);
            }
        }

        public static bool CheckBetPick(long entityId, long dropId) {
            ensure_manager();
            // The short-circuit makes an unbound checkBetPick read as false instead of being
            // invoked.
            return check_bet_pick != null && check_bet_pick.Func<long, long, bool>(entityId, dropId);
        }

        public static bool CheckModule(int moduleId) {
            ensure_manager();
            // Same pattern as CheckBetPick: an unbound checkModule yields false.
            return check_module != null && check_module.Func<int, bool>(moduleId);
        }

        public static float GetPickRangeAdd(long entityId, int property, float range) {
            ensure_manager();
            // When unbound this returns 0, not the range that was passed in.
            return get_pick_range_add != null ? get_pick_range_add.Func<long, int, float, float>(entityId, property, range) : 0;
        }
    }
}
