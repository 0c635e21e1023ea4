/*
 * Lua-callable description of a skill's targeting indicator: owner id, skill id, slot, indicator
 * prefab hash and range. Equality compares all five fields. Converting to bool tells whether the
 * value holds a usable skill. Execute hands the value, with a Lua callback, to the followed
 * entity's attack collection.
 */
using System;
using game.ai.entity;
using game.manager;
using pure.lua;
using pure.utils.mathTools;
using UnityEngine;
using XLua;

namespace game.ai.client {
    [LuaCallCSharp]
    [GCOptimize]
    [LuaNameSpace]
    public struct Action_SkillLocate {
        public long id;

        public long skillId;

        public int slot;

        public HashCode prefab;

        public Vector2 range;

        /// <summary>
        /// Field-by-field comparison used by the object overload and by hashing consumers.
        /// </summary>
        [BlackList]
        public bool Equals(Action_SkillLocate other) {
            return id == other.id && skillId == other.skillId && slot == other.slot && prefab.Equals(other.prefab) && range.Equals(other.range);
        }

        [BlackList]
        public override bool Equals(object obj) {
            return obj is Action_SkillLocate other && Equals(other);
        }

        /// <summary>
        /// Mixes every compared field with the multiply-by-397 and XOR pattern, starting from
        /// skillId. The unchecked block lets overflow wrap instead of throwing, and values that
        /// compare equal get equal hashes.
        /// </summary>
        [BlackList]
        public override int GetHashCode() {
            unchecked {
                int hashCode = skillId.GetHashCode();
                hashCode = (hashCode * 397) ^ id.GetHashCode();
                hashCode = (hashCode * 397) ^ slot;
                hashCode = (hashCode * 397) ^ prefab.GetHashCode();
                hashCode = (hashCode * 397) ^ range.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// True only when skillId is non-zero and the prefab is not empty, so a default or cleared
        /// value converts to false.
        /// </summary>
        [BlackList]
        public static implicit operator bool(Action_SkillLocate info) {
            return info.skillId != 0 && !info.prefab.Empty();
        }

        [BlackList]
        public static bool operator ==(Action_SkillLocate a, Action_SkillLocate b) {
            return a.id == b.id && a.skillId == b.skillId && a.slot == b.slot && a.prefab == b.prefab &&
                   a.range == b.range;
        }

        [BlackList]
        public static bool operator !=(Action_SkillLocate a, Action_SkillLocate b) {
            return !(a == b);
        }

        /// <summary>
        /// Resets every field except id, so the value converts to false afterwards while still
        /// naming its entity.
        /// </summary>
        [BlackList]
        public void Clear() {
            prefab = default;
            skillId = 0;
            slot = 0;
            range = Vector2.zero;
        }

        /// <summary>
        /// Runs only for the followed entity and only when there is an indicator prefab. The struct
        /// is passed by value, so the collection gets a copy.
        /// </summary>
        public void Execute(LuaFunction cb) {
            if (!EntityManager.TryFind(id, out IModelEntity en))
                return;
            if (en != SceneCenter.followTarget)
                return;
            if (prefab.Empty())
                return;
            en.attackCollection.SetLocateAction(this, cb);
        }
    }
}
