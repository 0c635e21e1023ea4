using XLua;

namespace game.ai.machine.vo
{
    /// <summary>
    /// Per-move damage settings read from Lua. The int "mode" fields are plain numbers with no enum
    /// tying them down, so their values are fixed by whatever scripts and data produce them.
    /// </summary>
    [LuaCallCSharp]
    [GCOptimize]
    public struct DamageCalc
    {
        /// <summary>
        /// 技能的出招Index
        /// </summary>
        public int moveIndex;
        /// <summary>
        /// 技能的作用域
        /// </summary>
        public int scope;
        /// <summary>
        /// 技能的属性模式
        /// </summary>
        public int elementMode;
        /// <summary>
        /// 技能量程模式
        /// </summary>
        public int rangeMode;
        /// <summary>
        /// 技能系数模式
        /// </summary>
        public int ceoffMode;
        /// <summary>
        /// 技能的武器伤害模式
        /// </summary>
        public int weaponMode;
        /// <summary>
        /// 技能的攻击角度
        /// </summary>
        public float attackAngle;
        /// <summary>
        /// 出招中受击数
        /// </summary>
        public int hitQty;
        /// <summary>
        /// 总受击数
        /// </summary>
        public int totalHitQty;
        /// <summary>
        /// 特效编号
        /// </summary>
        public int fxIndex;
        /// <summary>
        /// 抵消连次数
        /// </summary>
        public int shield;

        /// <summary>
        /// Plain float with no bound set here. Whether 0 or a negative value is allowed is left to
        /// the code that applies the push.
        /// </summary>
        public float pushDistance;

        /// <summary>
        /// Flag carried with the damage data for each move.
        /// </summary>
        public bool targetOnAir;
    }
}
