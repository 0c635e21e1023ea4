/*
 * Precomputed animator parameter hashes shared as static fields, plus a check for parameters that
 * must always be pushed. Each name is hashed once through NavDll.AnimHash when the class is first
 * used, so callers pass ints instead of strings.
 */
using pure.physic;
using pure.utils.mathTools;
using UnityEngine;

namespace pure.utils.animation
{
    public static class AnimatorType
    {
        public static readonly int IsRunning = GetHash("isRunning");
        public static readonly int IsVertigo = GetHash("isVertigo");
        public static readonly int IsDead = GetHash("isDead");
        public static readonly int HasHorse = GetHash("hasHorse");
        public static readonly int Block = GetHash("block");
        public static readonly int SpeedMode = GetHash("speedMode");
        public static readonly int RandomMode = GetHash("randomMode");
        public static readonly int SetMode = GetHash("setMode");
        public static readonly int AwayMode = GetHash("awayMode");
        public static readonly int PhaseMode = GetHash("phaseMode");
        public static readonly int DirMode = GetHash("dirMode");
        public static readonly int AttackMode = GetHash("attackMode");

        public static readonly int TriggerHit = GetHash("Hit");
        public static readonly int TriggerJump = GetHash("Jump");
        public static readonly int TriggerPunch = GetHash("Punch");
        public static readonly int TriggerBackfree = GetHash("Backfree");
        public static readonly int ShieldBroken = GetHash("ShieldBroken");
        public static readonly int HitBack = GetHash("Hitback");
        public static readonly int WeaponMode = GetHash("weaponMode");

        /// <summary>
        /// Hashed with GUID.GetHashCode rather than GetHash.
        /// </summary>
        public static readonly int HIT_GROUD_EVENT = GUID.GetHashCode("hit_ground_event");

        public static int GetHash(string key) => NavDll.AnimHash(key);

        public static string GetName(int code)
        {
            return "<runtime_unknown>";
        }

        /// <summary>
        /// Calling this runs the static initializers, so the hashes are computed up front. The sum
        /// itself may wrap, since C# integer arithmetic is unchecked by default.
        /// </summary>
        public static int init()
        {
            return
                IsRunning +
                IsDead +
                IsVertigo +
                HasHorse +
                Block + SpeedMode + RandomMode + SetMode + AwayMode + PhaseMode + DirMode + AttackMode +
                TriggerHit + TriggerJump + ShieldBroken + HitBack +
                WeaponMode;
        }

        /// <summary>
        /// Static fields initialize in textual order, so Block and IsDead already hold their hashes
        /// when this array is built.
        /// </summary>
        private static readonly int[] force_update_types = {Block, IsDead};

        public static bool IsMandatory(int hash)
        {
            for (var i = 0; i < force_update_types.Length; i++)
            {
                if (hash == force_update_types[i]) return true;
            }

            return false;
        }
    }
}
