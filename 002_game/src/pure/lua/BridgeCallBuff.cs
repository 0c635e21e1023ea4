/*
 * Bridges buff effects between Lua scripts and game entities in both directions. The Lua-callable
 * methods resolve a numeric entity id through one shared lookup that warns and yields null for
 * unknown ids, then either attach a timed auxiliary object keyed by buff id to the entity or
 * change the entity's state directly. The black-listed methods go the other way: C# callers
 * forward entity ids and values into functions of the "buff_bridge" Lua table. Those functions are
 * fetched on first use and kept in static fields, so callers need no set-up call beforehand.
 */
using System;
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.machine.vo;
using game.ai.personality;
using game.manager;
using game.mono.data;
using game.physic;
using pure.utils;
using pure.utils.animation;
using pure.utils.color;
using pure.utils.debug;
using UnityEngine;
using XLua;

namespace pure.lua
{
    [LuaCallCSharp, LuaNameSpace]
    public static class BridgeCallBuff
    {
        /// <summary>
        /// Cached Lua functions from the buff_bridge table, filled by ensure_manager and shared by
        /// SetMode, SetSightMask and SetSlotLock.
        /// </summary>
        private static LuaFunction set_buff_mode;
        private static LuaFunction set_sight_mask;
        private static LuaFunction set_slot_lock;
        /// <summary>
        /// Flips to true when the Lua lookup is first attempted, so the table is searched at most
        /// once while this static state lives.
        /// </summary>
        private static bool lua_inited = false;

        /// <summary>
        /// Resolves an id to a model entity or returns null after logging it in hex, e.g. id 255
        /// logs "entity : FF is not find" and -1 logs sixteen F digits; every caller below returns
        /// early on null.
        /// </summary>
        static IModelEntity id_to_entity(long entityId) {
            IModelEntity entity = EntityManager.Find<IModelEntity>(entityId);
            if (entity == null) {
                GlobalLogger.Warn($"entity : {entityId:X} is not find");
                return null;
            }

            return entity;
        }

        #region local function
        /// <summary>
        /// Visual side of a buff: the renderer built from prefab, bone and due time is attached to
        /// the entity rather than stored here.
        /// </summary>
        [LuaNameSpace]
        public static void ShowBuff(long entityId, long buffId, string prefab, string bone, double duetime) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            BuffRenderer renderer = new BuffRenderer(buffId, prefab, bone, duetime);
            entity.Attach(renderer);
        }

        [LuaNameSpace]
        public static void HideBuff(long entityId, long buffId) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // Removal goes through BuffCollection by buff id, not through a walk over the entity's
            // attaches as in ExpendBuff.
            BuffCollection.Remove(entity, buffId);
        }

        [LuaNameSpace]
        public static void ExpendBuff(long entityId, long buffId, double due) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // Walks every attach, so when several IAuxBuff entries share the buff id, each one has
            // its time extended by the same amount; other attach types are skipped.
            for (int i = 0; i < entity.countAttaches; i++) {
                var aux = entity.GetAttachAt(i) as IAuxBuff;
                if (aux != null && aux.buffId == buffId) {
                    aux.ExpendTime(due);
                }
            }
        }

        [LuaNameSpace]
        public static void AddBuffControl(long entityId, long buffId, double due, int code) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // The int from Lua is cast without a range check; C# lets any int become an enum
            // value, even one with no named member.
            BuffControlMode mode = (BuffControlMode)code;
            AuxBuff_Control auxBuff = new AuxBuff_Control(buffId, due, mode);
            entity.Attach(auxBuff);
        }

        [LuaNameSpace]
        public static void AddBlockBuffControl(long entityId, long buffId, double due, int code) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            BuffControlMode mode = (BuffControlMode)code;
            // Same inputs as AddBuffControl, but builds the blocking variant of the control buff.
            AuxBuff_BlockControl auxBuff = new AuxBuff_BlockControl(buffId, due, mode);
            entity.Attach(auxBuff);
        }

        [LuaNameSpace]
        public static void AddSightMask(long entityId, long buffId, double due, Vector2 range) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            AuxBuff_SightMask auxBuff = new AuxBuff_SightMask(buffId, range, due);
            entity.Attach(auxBuff);
        }

        [LuaNameSpace]
        public static void BreakOnHit(long entityId, long buffId, double due) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            AuxBuff_BreakOnHit auxBuff = new AuxBuff_BreakOnHit(buffId, due);
            entity.Attach(auxBuff);
        }

        [LuaNameSpace]
        public static void SetAnimator(long entityId, long buffId, int name, int type, float value, double due) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            AuxBuff_SetAnimator auxBuff = new AuxBuff_SetAnimator(buffId, name, type, value, due);
            entity.Attach(auxBuff);
        }
        
        [LuaNameSpace]
        public static int GetAnimatorHash(string name) {
            return AnimatorType.GetHash(name);
        }

        [LuaNameSpace]
        public static void SetColor(long entityId, long buffId, int value, double due) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // The packed int from Lua becomes a Color through ColorUtils before the buff is built.
            var color = ColorUtils.IntToColor(value);
            AuxBuff_Color auxBuff = new AuxBuff_Color(buffId, due, color);
            entity.Attach(auxBuff);
        }

        [LuaNameSpace]
        public static void SetForceColor(long entityId, long buffId, int value, double due) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            var color = ColorUtils.IntToColor(value);
            AuxBuff_ForceColor auxBuff = new AuxBuff_ForceColor(buffId, due, color);
            entity.Attach(auxBuff);
        }

        [LuaNameSpace]
        public static void SetRelation(long entityId, long buffId, int value, double due) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            var auxBuff = new AuxBuff_Relation(buffId, due, (Relation)value);
            entity.Attach(auxBuff);
        }

        [LuaNameSpace]
        public static void SetProperties(long entityId, long buffId, double due, LuaTable data) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // The Lua table is handed to the buff object as it is; this method reads none of its
            // fields.
            var auxBuff = new AuxBuff_Properites(buffId, data, due);
            entity.Attach(auxBuff);
        }

        [LuaNameSpace]
        public static void SetThink(long entityId, long buffId, double due, int phase, string assets) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // The phase int is cast to ThinkPhase unchecked, and the asset string is passed on for
            // the buff to use.
            var auxBuff = new AuxBuff_ThinkTree(buffId, due, (ThinkPhase)phase, assets);
            entity.Attach(auxBuff);
        }

        [LuaNameSpace]
        public static void AddSpeedBuff(long entityId, long buffId, float ceoff, double duetime) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            entity.Attach(new AuxBuff_Speed(buffId, duetime, ceoff));
        }

        [LuaNameSpace]
        public static void AddWindzone(long entityId, long buffId, double due, Vector2 dir, float force) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            entity.Attach(new AuxBuff_Windzone(buffId, due, dir, force));
        }

        [LuaNameSpace]
        public static void AddSceneFx(long entityId, long buffId, double due, Vector2 dir, string prefab) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            entity.Attach(new AuxBuff_SceneFx(buffId, due, dir, prefab));
        }

        [LuaNameSpace]
        public static void SkipHit(long entityId, double duetime) {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // Not an attached buff: the due time is written straight into the entity's buff
            // collection, so a later call replaces the earlier value.
            entity.buffCollection.skipHitDuetime = duetime;
        }

        [LuaNameSpace]
        public static void EnterExecute(long entityId, long owner) {
            // Both ids must resolve; if either is unknown, the entity keeps its current mode and
            // targets.
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            IModelEntity ownerEntity = id_to_entity(owner);
            if (ownerEntity == null) return;
            entity.mode = ActionMode.Execute;
            // Registers the owner as the Executor target alongside the switch to Execute mode.
            entity.targets.Set(TargetType.Executor, ownerEntity);
        }

        [LuaNameSpace]
        public static void PlaySkill(long sideA, long sideB, IAttackSource source) {
            IModelEntity entityA = id_to_entity(sideA);
            // Self-targeting (sideA equal to sideB) or -1 means no target entity is looked up; an
            // unknown sideB logs a warning but still lets the skill run with a null target.
            IModelEntity entityB = sideA == sideB || sideB == -1 ? null : id_to_entity(sideB);
            if (entityA == null) return;
            AttackVO vo = new AttackVO(source, true);
            // An AttackVO flagged as error is dropped before anything is attached.
            if (vo.error) return;
            entityA.Attach(new Aux_Skill(vo, entityB));
        }

        [LuaNameSpace]
        public static void PushSkill(long sideA, long sideB, IAttackSource source) {
            IModelEntity entityA = id_to_entity(sideA);
            IModelEntity entityB = sideA == sideB || sideB == -1 ? null : id_to_entity(sideB);
            if (entityA == null) return;
            AttackVO vo = new AttackVO(source, true);
            if (vo.error) return;
            // Queued rather than attached: the attack fires at an assigned position instead of
            // starting as a skill aux.
            vo.type = FireLocation.AssignPosition;
            if (entityB != null) {
                vo.target = entityB;
                // The target's position is copied at queue time; with no target, the position
                // stays whatever the AttackVO constructor set.
                vo.position = entityB.position;
            }
            // Goes into the entity's attack collection, unlike PlaySkill, which attaches an
            // Aux_Skill.
            entityA.attackCollection.Add(vo);
        }

        [LuaNameSpace]
        public static void AddShield(long sideA, long buffId, double due, LuaTable setting) {
            IModelEntity entityA = id_to_entity(sideA);
            if (entityA == null) return;
            // The Lua setting table is passed on unread, as in AddGoldBell.
            entityA.Attach(new AuxBuff_Shield(buffId, due, setting));
        }

        [LuaNameSpace]
        public static void AddGoldBell(long sideA, long buffId, double due, LuaTable setting) {
            IModelEntity entityA = id_to_entity(sideA);
            if (entityA == null) return;
            entityA.Attach(new AuxBuff_GoldBell(buffId, due, setting));
        }

        [LuaNameSpace]
        public static void AddAntiHit(long sideA, long buffId, double due, float anitHit) {
            IModelEntity entityA = id_to_entity(sideA);
            if (entityA == null) return;
            entityA.Attach(new AuxBuff_AnitHit(buffId, due, anitHit));
        }
        #endregion

        #region lua function
        static void ensure_manager() {
            if (lua_inited) return;
            // The flag is set before the table lookup, so even a lookup that throws is not
            // repeated on later calls.
            lua_inited = true;
            const string NAME = "buff_bridge";
            LuaTable buff;
            // A missing buff_bridge table throws, naming the expected Lua file in the message.
            if(!LuaManager.TryGet(NAME, out buff)) {
                throw new Exception($"[{NAME}.lua] lost");
            }
            // TryGet results are not checked here; each cached field holds whatever the lookup
            // produced.
            buff.TryGet("setBuffMode", out set_buff_mode);
            buff.TryGet("setSightMask", out set_sight_mask);
            buff.TryGet("setSlotLock", out set_slot_lock);
        }

        [BlackList]
        public static void SetMode(long entity, BuffControlMode mode) {
            ensure_manager();
            set_buff_mode.Action(entity, (int)mode);
        }

        [BlackList]
        public static void SetSightMask(long entity, bool sightMask) {
            ensure_manager();
            // Forwards the bool unchanged to the Lua setSightMask function after the lazy load.
            set_sight_mask.Action(entity, sightMask);
        }

        [BlackList]
        public static void SetSlotLock(long entity, int slots) {
            ensure_manager();
            // The slots int goes to Lua as it is; this method does not interpret its value.
            set_slot_lock.Action(entity, slots);
        }
        #endregion
    }
}
