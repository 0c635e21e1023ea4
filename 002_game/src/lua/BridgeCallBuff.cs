/*
 * Most public methods here let Lua scripts act on game entities: they look up an entity by id and,
 * if it exists, attach a buff or skill object built from the arguments, or set entity state
 * directly. Every lookup goes through id_to_entity, which logs a warning and returns null for an
 * unknown id, so those calls then do nothing. The reverse direction, C# calling into Lua, runs
 * through SetMode, SetSightMask and SetSlotLock. These fetch three functions from the Lua table
 * "buff_bridge" on first use and keep them in static fields. A Lua cleanup event clears the loaded
 * flag so the functions are fetched again on the next call.
 */
using game.ai.entity;
using game.mono.data;
using pure.lua;
using pure.utils.color;
using pure.utils.debug;
using pure.utils.animation;
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using game.ai.auxliliary;
using game.ai.machine.vo;
using game.ai.personality;
using game.manager;

namespace game.lua
{
    /// <summary>
    /// The xLua attribute marks this class for Lua access, so Lua can call these static methods by
    /// name.
    /// </summary>
    [LuaCallCSharp]
    [LuaNameSpace]
    public static class BridgeCallBuff
    {
        /// <summary>
        /// Cached Lua callbacks, filled only by ensure_manager and used by the blacklisted methods
        /// at the end of the class.
        /// </summary>
        private static LuaFunction set_buff_mode;
        private static LuaFunction set_sight_mask;
        private static LuaFunction set_slot_lock;

        /// <summary>
        /// Shared lookup for every bridge call; the X format logs the id in hexadecimal, so id 255
        /// prints as FF.
        /// </summary>
        private static game.ai.entity.IModelEntity id_to_entity(long entityId)
        {
            var model = EntityManager.Find<game.ai.entity.IModelEntity>(entityId);
            if (model == null)
            {
                GlobalLogger.Warn($"entity : {entityId:X} is not find");
                return null;
            }
            return model;
        }

        [LuaNameSpace]
        public static void ShowBuff(long entityId, long buffId, string prefab, string bone, double duetime)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;
            var attribute = new BuffRenderer(buffId, prefab, bone, duetime);
            entity.Attach(attribute);
        }

        [LuaNameSpace]
        public static void HideBuff(long entityId, long buffId)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;
            // Removal goes through BuffCollection rather than through the entity's attach list
            // directly.
            BuffCollection.Remove(entity, buffId);
        }

        [LuaNameSpace]
        public static void ExpendBuff(long entityId, long buffId, double due)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;
            // Walks every attachment and skips any that are not IAuxBuff, because the as cast
            // yields null for them. Every match is extended, so several attachments sharing one
            // buff id all get the extra time.
            for (var i = 0; i < entity.countAttaches; i++)
            {
                var attach = entity.GetAttachAt(i) as IAuxBuff;
                if (attach != null && attach.buffId == buffId)
                {
                    attach.ExpendTime(due);
                }
            }
        }

        [LuaNameSpace]
        public static void AddBuffControl(long entityId, long buffId, double due, int code)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            // The int from Lua is cast straight to the enum with no range check, so any number
            // passes through, including values with no named member.
            var mode = (BuffControlMode)code;
            var buff = new AuxBuff_Control(buffId, due, mode);
            entity.Attach(buff);
        }

        [LuaNameSpace]
        public static void AddBlockBuffControl(long entityId, long buffId, double due, int code)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            var mode = (BuffControlMode)code;
            var buff = new AuxBuff_BlockControl(buffId, due, mode);
            entity.Attach(buff);
        }

        [LuaNameSpace]
        public static void AddSightMask(long entityId, long buffId, double due, Vector2 range)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;
            var buff = new AuxBuff_SightMask(buffId, range, due);
            entity.Attach(buff);
        }
        [LuaNameSpace]
        public static void BreakOnHit(long entityId, long buffId, double due)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;
            var buff = new AuxBuff_BreakOnHit(buffId, due);
            entity.Attach(buff);
        }
        [LuaNameSpace]
        public static void SetAnimator(long entityId, long buffId, int name, int type, float value, double due)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;
            var buff = new AuxBuff_SetAnimator(buffId, name, type, value, due);
            entity.Attach(buff);
        }
        /// <summary>
        /// Lets Lua turn a parameter name into the int hash that SetAnimator takes as its name
        /// argument.
        /// </summary>
        [LuaNameSpace]
        public static int GetAnimatorHash(string name)
        {
            return pure.utils.animation.AnimatorType.GetHash(name);
        }

        [LuaNameSpace]
        public static void SetColor(long entityId, long buffId, int value, double due)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            // Lua passes colours packed into a single int, which ColorUtils unpacks into a Unity
            // Color.
            var color = ColorUtils.IntToColor(value);
            var buff = new AuxBuff_Color(buffId, due, color);
            entity.Attach(buff);
        }

        [LuaNameSpace]
        public static void SetForceColor(long entityId, long buffId, int value, double due)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            var color = ColorUtils.IntToColor(value);
            var buff = new AuxBuff_ForceColor(buffId, due, color);
            entity.Attach(buff);
        }

        [LuaNameSpace]
        public static void SetRelation(long entityId, long buffId, int value, double due)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            // Same unchecked int-to-enum cast as in AddBuffControl, here for the relation value.
            var relate = (Relation)value;
            var buff = new AuxBuff_Relation(buffId, due, relate);
            entity.Attach(buff);
        }

        [LuaNameSpace]
        public static void SetProperties(long entityId, long buffId, double due, LuaTable data)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            // The Lua table is handed to the buff as is; what keys it reads is decided inside
            // AuxBuff_Properites.
            var buff = new AuxBuff_Properites(buffId, data, due);
            entity.Attach(buff);
        }

        [LuaNameSpace]
        public static void SetThink(long entityId, long buffId, double due, int phase, string assets)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            var buff = new AuxBuff_ThinkTree(buffId, due, (ThinkPhase)phase, assets);
            entity.Attach(buff);
        }

        [LuaNameSpace]
        public static void AddSpeedBuff(long entityId, long buffId, float ceoff, double duetime)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            entity.Attach(new AuxBuff_Speed(buffId, duetime, ceoff));
        }
        [LuaNameSpace]
        public static void AddWindzone(long entityId, long buffId, double due, Vector2 dir, float force)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            entity.Attach(new AuxBuff_Windzone(buffId, due, dir, force));
        }

        [LuaNameSpace]
        public static void AddSceneFx(long entityId, long buffId, double due, Vector2 dir, string prefab)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            entity.Attach(new AuxBuff_SceneFx(buffId, due, dir, prefab));
        }

        /// <summary>
        /// Unlike the other buffs, this takes no buff id and attaches nothing. It overwrites a
        /// single field, so a second call replaces the first duration instead of stacking with it.
        /// </summary>
        [LuaNameSpace]
        public static void SkipHit(long entityId, double duetime)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            entity.buffCollection.skipHitDuetime = duetime;
        }

        /// <summary>
        /// Both ids must resolve. If the owner is missing, the entity's mode and targets stay
        /// unchanged.
        /// </summary>
        [LuaNameSpace]
        public static void EnterExecute(long entityId, long owner)
        {
            var entity = id_to_entity(entityId);
            if (entity == null) return;

            var destiny = id_to_entity(owner);
            if (destiny == null) return;

            // The mode switch and the Executor target are set together, so the entity gets the
            // executing owner as its target along with the new mode.
            entity.mode = ActionMode.Execute;
            entity.targets.Set(TargetType.Executor, destiny);
        }
        [LuaNameSpace]
        public static void PlaySkill(long sideA, long sideB, IAttackSource source)
        {
            var model = id_to_entity(sideA);
            // The enemy is looked up only when sideB differs from sideA and is not -1; otherwise
            // the skill runs with no enemy. This lookup runs before the null check on model, so a
            // bad sideB is still logged even when sideA is missing.
            var enemy = sideA != sideB && sideB != -1 ? id_to_entity(sideB) : null;
            if (model == null) return;

            // AttackVO validates the source itself. If it sets error, nothing is attached.
            var vo = new AttackVO(source, true);
            if (vo.error) return;

            // PlaySkill attaches the skill at once, while PushSkill below only queues the attack
            // on the entity's attack collection.
            var skill = new Aux_Skill(vo, enemy);
            model.Attach(skill);
        }

        [LuaNameSpace]
        public static void PushSkill(long sideA, long sideB, IAttackSource source)
        {
            var model = id_to_entity(sideA);
            var enemy = sideA != sideB && sideB != -1 ? id_to_entity(sideB) : null;
            if (model == null) return;
            var vo = new AttackVO(source, true);
            if (vo.error) return;

            // Forces a fixed-position attack. With an enemy, target and position come from the
            // enemy at call time, so later movement by the enemy does not change where the attack
            // lands. Without one, the position stays as AttackVO built it.
            vo.type = FireLocation.AssignPosition;
            if (enemy != null)
            {
                vo.target = enemy;
                vo.position = enemy.position;
            }

            model.attackCollection.Add(vo);
        }
        [LuaNameSpace]
        public static void AddShield(long sideA, long buffId, double due, LuaTable setting)
        {
            var model = id_to_entity(sideA);
            if (model == null) return;

            // The setting table goes to the shield unread here, as with AddGoldBell below.
            model.Attach(new AuxBuff_Shield(buffId, due, setting));
        }

        [LuaNameSpace]
        public static void AddGoldBell(long sideA, long buffId, double due, LuaTable setting)
        {
            var model = id_to_entity(sideA);
            if (model == null) return;

            model.Attach(new AuxBuff_GoldBell(buffId, due, setting));
        }

        [LuaNameSpace]
        public static void AddAntiHit(long sideA, long buffId, double due, float anitHit)
        {
            var model = id_to_entity(sideA);
            if (model == null) return;

            model.Attach(new AuxBuff_AnitHit(buffId, due, anitHit));
        }

        /// <summary>
        /// Removing the handler before adding it keeps on_lua_clean in the event's list at most
        /// once.
        /// </summary>
        static BridgeCallBuff()
        {
            entry.compatible.CompatibleTools.onLuaCleanUp -= on_lua_clean;
            entry.compatible.CompatibleTools.onLuaCleanUp += on_lua_clean;
        }
        /// <summary>
        /// True once the three Lua functions have been fetched; on_lua_clean resets it when the Lua
        /// side is cleaned up.
        /// </summary>
        static bool lua_inited;
        private static void on_lua_clean()
        {
            lua_inited = false;
        }

        private static void ensure_manager()
        {
            // Repeat calls return here, so the table lookup runs once per Lua lifetime.
            if (lua_inited) return;
            lua_inited = true;

            LuaTable manager;
            // A missing buff_bridge table is treated as fatal and raises an exception naming the
            // script.
            if (!LuaManager.TryGet("buff_bridge", out manager))
            {
                throw new Exception(string.Format("[{0}.lua] lost", "buff_bridge"));
            }
            manager.TryGet("setBuffMode", out set_buff_mode);
            manager.TryGet("setSightMask", out set_sight_mask);
            manager.TryGet("setSlotLock", out set_slot_lock);
        }

        /// <summary>
        /// BlackList keeps these methods out of the Lua binding; they exist for C# callers that
        /// push state into Lua.
        /// </summary>
        [BlackList]
        public static void SetMode(long entity, BuffControlMode mode)
        {
            ensure_manager();
            // The enum is sent as its int value, so Lua receives a plain number.
            set_buff_mode.Action(entity, (int)mode);
        }

        [BlackList]
        public static void SetSightMask(long entity, bool sightMask)
        {
            ensure_manager();
            set_sight_mask.Action(entity, sightMask);
        }

        [BlackList]
        public static void SetSlotLock(long entity, int slots)
        {
            ensure_manager();
            // The slots value is passed to Lua unchanged.
            set_slot_lock.Action(entity, slots);
        }
    }
}
