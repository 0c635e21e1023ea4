/*
 * Stores an NPC's personality as serializable Unity data and lets other code read a trait by name.
 * NpcPropertyUnit pairs an integer field id with a float value. Personality keeps an array of such
 * units alongside named integer traits, a call-for-help radius and an investigate range, all
 * editable in the inspector.
 */
using System;
using UnityEngine;
using XLua;
using pure.utils.debug;
using UnityEngine.Serialization;

namespace game.ai.personality
{
#pragma warning disable 1591
    [Serializable]
    [LuaCallCSharp]
    [GCOptimize]
    public struct NpcPropertyUnit
    {
        public int field;
        [FormerlySerializedAs("value")] public float value;

        /// <summary>
        /// The optional parameters give -1 and 500 only when this constructor is actually called; a
        /// bare new NpcPropertyUnit() or a default array element is zero-filled instead.
        /// </summary>
        public NpcPropertyUnit(int f = -1, float v = 500)
        {
            field = f;
            value = v;
        }
    }

    [Serializable]
    public class Personality
    {
        [SerializeField]
        protected NpcPropertyUnit[] _units = new NpcPropertyUnit[0];
        
        public int firm = 500;
        public int voluntary = 500;
        public int justice = 500;
        public int guard = 500;
        public int alarm = 500;
        public int duty = 500; //职责
        public int seekHelp = 500;
        public int help = 500;
        public int survival = 500; //生存欲
        public int honor = 0;

        [Range(0.1f, 50)] public float callHelpRange = 2;

        public Vector2 investigateRange = new Vector2(2, 5);
        

        /// <summary>
        /// Maps a key to its trait through an exact, case-sensitive string switch. An unknown key
        /// or null falls through to 0, which cannot be told apart from a trait that is really set
        /// to 0.
        /// </summary>
        public float GetValue(string key)
        {
            switch (key)
            {
                case "firm":
                    return firm;
                case "voluntary":
                    return voluntary;
                case "justice":
                    return justice;
                case "guard":
                    return guard;
                case "alarm":
                    return alarm;
                case "duty":
                    return duty;
                case "seekHelp":
                    return seekHelp;
                case "help":
                    return help;
                case "survivial":
                    return this.survival;
                case "honor":
                    return this.honor;
                default:
                    return 0;
            }
        }
    }
}
