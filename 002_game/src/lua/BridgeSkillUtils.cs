/*
 * Binds the skill, buff, combat and cooldown functions of the Lua skill_bridge module and offers
 * them to C# as static methods. ensure_lua runs once per inited cycle, storing the module table in
 * tb and each function via TryGet. on_lua_clean, attached to CompatibleTools.onLuaCleanUp, resets
 * inited so the next call binds them again. The skill lookup methods share one shape: Lua returns
 * an IAttackSource or nil, nil gives false with vo null, and otherwise the source is wrapped in a
 * new AttackVO whose error flag decides the result. The other wrappers pass their arguments
 * through, cast enums to int and return Lua's result.
 */
using System;
using game.ai.entity;
using game.ai.firefx.enums;
using game.ai.machine.vo;
using pure.lua;
using UnityEngine;
using XLua;
namespace game.lua {
    /// <summary>
    /// 技能使用逻辑移到lua
    /// </summary>
    public static class BridgeSkillUtils {
        /// <summary>
        /// Removing the handler before adding it means on_lua_clean is attached at most once.
        /// </summary>
        static BridgeSkillUtils() {
            entry.compatible.CompatibleTools.onLuaCleanUp -= on_lua_clean;
            entry.compatible.CompatibleTools.onLuaCleanUp += on_lua_clean;
        }

        /// <summary>
        /// Only the flag is reset; tb and the function fields keep their old handles until
        /// ensure_lua reassigns them.
        /// </summary>
        private static void on_lua_clean() {
            inited = false;
        }

        private static LuaFunction tryget_skill;
        private static LuaFunction fetch_continueskill;
        private static LuaFunction tryget_skill_by_io;
        private static LuaFunction get_or_create_temp_skill;
        private static LuaFunction create_next_skill;
        private static LuaFunction start_fire;
        private static LuaFunction get_anim_index;
        private static LuaFunction get_prev_fire_time;
        private static LuaFunction add_temp_buff;
        private static LuaFunction add_buff;
        private static LuaFunction remove_buff;
        private static LuaFunction fight;
        private static LuaFunction calc_anim_index;
        private static LuaFunction add_runtime_property;
        private static LuaFunction set_runtime_property;
        private static LuaFunction set_combo;
        private static LuaFunction call_buff;
        private static LuaFunction call_fightevent;
        private static LuaFunction call_building_buff;
        private static LuaFunction on_firedone;
        private static LuaFunction execute_buff;
        private static LuaFunction check_dodge;
        private static LuaFunction set_shield_on;

        private static LuaFunction clear_skill_cd;
        private static LuaFunction clear_skill_cd_on_slot;
        private static LuaFunction set_skill_extra_cd;

        /// <summary>
        /// Module table obtained from LuaManager, kept after the functions are read from it.
        /// </summary>
        private static LuaTable tb;
        private static bool inited;

        /// <summary>
        /// Binds each function with TryGet. The wrappers below call their fields directly, with no
        /// fallback result.
        /// </summary>
        private static void ensure_lua() {
            if (inited) return;
            inited = true;
            LuaManager.TryGet("skill_bridge", out tb);
            tb.TryGet("tryGetSkill", out tryget_skill);
            tb.TryGet("fetchContinueSkill", out fetch_continueskill);
            tb.TryGet("tryGetSkillByIO", out tryget_skill_by_io);
            tb.TryGet("getOrCreateTempSkill", out get_or_create_temp_skill);
            tb.TryGet("createNextSkill", out create_next_skill);
            tb.TryGet("startFire", out start_fire);
            tb.TryGet("onFireDone", out on_firedone);
            tb.TryGet("getAnimIndex", out get_anim_index);
            tb.TryGet("getPrevFireTime", out get_prev_fire_time);
            tb.TryGet("addTempBuff", out add_temp_buff);
            tb.TryGet("addBuff", out add_buff);
            tb.TryGet("executeBuff", out execute_buff);
            tb.TryGet("fight", out fight);
            tb.TryGet("calcAnimIndex", out calc_anim_index);
            tb.TryGet("addRuntimeProperty", out add_runtime_property);
            tb.TryGet("setRuntimeProperty", out set_runtime_property);
            tb.TryGet("setCombo", out set_combo);
            tb.TryGet("callBuff", out call_buff);
            tb.TryGet("callFightEvent", out call_fightevent);
            tb.TryGet("callBuildingBuff", out call_building_buff);
            tb.TryGet("checkDodge", out check_dodge);
            tb.TryGet("setShieldOn", out set_shield_on);
            tb.TryGet("clearSkillCd", out clear_skill_cd);
            tb.TryGet("clearSkillCdOnSlot", out clear_skill_cd_on_slot);
            tb.TryGet("setExtraSkillCD", out set_skill_extra_cd);
            tb.TryGet("removeBuff", out remove_buff);
        }

        /// <summary>
        /// A false result can come with a non-null vo: when the new AttackVO reports error, it is
        /// still handed back through vo.
        /// </summary>
        public static bool TryGetSkill(SkillRetrieverInfo info, out AttackVO vo) {
            ensure_lua();
            vo = null;
            var rst = tryget_skill.Func<SkillRetrieverInfo, ai.machine.vo.IAttackSource>(info);
            if (rst == null) return false;
            vo = new AttackVO(rst, true);
            return !vo.error;
        }

        public static bool FetchContinueSkill(SkillRetrieverInfo info, out AttackVO vo) {
            ensure_lua();
            vo = null;
            var rst = fetch_continueskill.Func<SkillRetrieverInfo, ai.machine.vo.IAttackSource>(info);
            if (rst == null) return false;
            vo = new AttackVO(rst, true);
            return !vo.error;
        }

        /// <summary>
        /// cd is forwarded to setExtraSkillCD as is.
        /// </summary>
        public static void SetExtraSkillCD(ai.machine.vo.IAttackSource src, float cd) {
            ensure_lua();
            set_skill_extra_cd.Action(src, cd);
        }

        public static bool TryGetSkillByIO(OperationVO info, out AttackVO vo) {
            ensure_lua();
            vo = null;
            var rst = tryget_skill_by_io.Func<OperationVO, ai.machine.vo.IAttackSource>(info);
            if (rst == null) return false;
            // Unlike the other lookups, this passes false as the second AttackVO argument.
            vo = new AttackVO(rst, false);
            return !vo.error;
        }

        public static bool GetOrCreateTempSkill(int skillId, out AttackVO vo) {
            ensure_lua();
            vo = null;
            var rst = get_or_create_temp_skill.Func<int, ai.machine.vo.IAttackSource>(skillId);
            if (rst == null) return false;
            vo = new AttackVO(rst, true);
            return !vo.error;
        }

        /// <summary>
        /// Same result handling as TryGetSkill, with entityId and skillId sent to createNextSkill.
        /// </summary>
        public static bool CreateNextVO(long entityId, int skillId, out AttackVO vo) {
            ensure_lua();
            ensure_lua();
            vo = null;
            var rst = create_next_skill.Func<long, int, ai.machine.vo.IAttackSource>(entityId, skillId);
            if (rst == null) return false;
            vo = new AttackVO(rst, true);
            return !vo.error;
        }

        public static void StartFire(long entityId, ai.machine.vo.IAttackSource sk, double fireTime) {
            ensure_lua();
            start_fire.Action(entityId, sk, fireTime);
        }
        
        public static void OnFireDone(long host, ai.machine.vo.IAttackSource src) {
            ensure_lua();
            on_firedone.Action(host, src);
        }

        /// <summary>
        /// The returned index comes straight from Lua; nothing here checks it against max.
        /// </summary>
        public static int CalcAnimIndex(long entityId, ai.machine.vo.IAttackSource sk, float interval, int max) {
            ensure_lua();
            return calc_anim_index.Func<long, ai.machine.vo.IAttackSource, float, int, int>(entityId, sk, interval, max);
        }

        public static int GetAnimIndex(long entityId, ai.machine.vo.IAttackSource sk) {
            ensure_lua();
            return get_anim_index.Func<long, ai.machine.vo.IAttackSource, int>(entityId, sk);
        }

        public static double GetPrevFireTime(long entityId, ai.machine.vo.IAttackSource sk) {
            ensure_lua();
            return get_prev_fire_time.Func<long, ai.machine.vo.IAttackSource, double>(entityId, sk);
        }

        public static void AddTempBuff(long entityId, int buffId) {
            ensure_lua();
            add_temp_buff.Action(entityId, buffId);
        }

        public static long AddBuff(FxBuffVO vo) {
            ensure_lua();
            return add_buff.Func<FxBuffVO, long>(vo);
        }

        public static void RemoveBuff(long entityId, long buffInstanceId) {
            ensure_lua();
            remove_buff.Action(entityId, buffInstanceId);
        }

        public static void SetShieldOn(long entityId, bool val) {
            ensure_lua();
            set_shield_on.Action(entityId, val);
        }

        /// <summary>
        /// reason is sent as its int value, and the FightResult from executeBuff is returned
        /// unchanged.
        /// </summary>
        public static FightResult ExcuteBuff(long sideA, long sideB, int buffId, BuffExecuteReason reason) {
            ensure_lua();
            return execute_buff.Func<long, long, int, int, FightResult>(sideA, sideB, buffId, (int) reason);
        }

        public static void ClearSkillCd(long entityId, ai.machine.vo.IAttackSource sk) {
            ensure_lua();
            clear_skill_cd.Action(entityId, sk);
        }

        public static void ClearSkillCdOnSlot(long entityId, int slot, int mode) {
            ensure_lua();
            clear_skill_cd_on_slot.Action(entityId, slot, mode);
        }

        /// <summary>
        /// Both Fight overloads call the same Lua fight function. This one passes host, target,
        /// source and damage calculator, while the other passes a single prepared LuaTable, so the
        /// Lua side receives two different argument shapes.
        /// </summary>
        public static void Fight(long hostId, long targetId, ai.machine.vo.IAttackSource src, DamageCalc calc, out FightResult result) {
            ensure_lua();
            result = fight.Func<long, long, ai.machine.vo.IAttackSource, DamageCalc, FightResult>(hostId, targetId, src, calc);
        }

        public static void Fight(LuaTable hitInput, out FightResult result) {
            ensure_lua();
            result = fight.Func<LuaTable, FightResult>(hitInput);
        }

        /// <summary>
        /// phase is cast to int here, while CallFightEvent already takes an int phase.
        /// </summary>
        public static void CallBuff(long self, long other, BuffPhase phase, ai.machine.vo.IAttackSource sk) {
            ensure_lua();
            call_buff.Action(self, other, (int) phase, sk);
        }

        public static void CallFightEvent(long self, long other, int phase, ai.machine.vo.IAttackSource sk) {
            ensure_lua();
            call_fightevent.Action(self, other, phase, sk);
        }

        public static void CallBuildBuff(long npcId, BuffPhase phase) {
            ensure_lua();
            // The building buff phase is also sent as its int value.
            call_building_buff.Action(npcId, (int) phase);
        }

        public static void AddRuntimeProperty(long entityId, int property, float val, bool percent) {
            ensure_lua();
            // percent is passed through for Lua to decide how val is applied; SetRuntimeProprty
            // below has the same argument shape.
            add_runtime_property.Action(entityId, property, val, percent);
        }

        public static void SetRuntimeProprty(long entityId, int property, float val, bool percent) {
            ensure_lua();
            set_runtime_property.Action(entityId, property, val, percent);
        }

        /// <summary>
        /// Lua answers with an int, and only 1 counts as success; 0, 2 or -1 all give false.
        /// </summary>
        public static bool SetCombo(long entityId, int slot, ComboVO[] skills) {
            ensure_lua();
            var rst = set_combo.Func<long, int, ComboVO[], int>(entityId, slot, skills);
            return rst == 1;
        }

        public static bool CheckDodge(long attackId, long targetId) {
            ensure_lua();
            return check_dodge.Func<long, long, bool>(attackId, targetId);
        }
    }
}
