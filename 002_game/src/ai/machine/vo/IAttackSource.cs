using XLua;

namespace game.ai.machine.vo
{
    /// <summary>
    /// Implemented by a Lua table through an xLua-generated bridge. Any change to a signature here
    /// needs the bridge code generated again.
    /// </summary>
    [CSharpCallLua]
    public interface IAttackSource
    {
        /// <summary>
        /// Typed as object so the Lua side can return any table or list shape.
        /// </summary>
        object fxlist { get; }
        /// <summary>
        /// Lower bound of the range pair. Nothing here enforces minRange &lt;= maxRange.
        /// </summary>
        float minRange { get; }
        float maxRange { get; }
        float animSpeed { get; }
        /// <summary>
        /// 计算范围修正值
        /// </summary>
        float fireRangeMul { get; }
        /// <summary>
        /// 攻击性缓冲
        /// </summary>
        int canBreak(IAttackSource other);
        /// <summary>
        /// 定位模式
        /// </summary>
        int locateMode { get; }
        /// <summary>
        /// 创建定位语柄
        /// </summary>
        string locatePrefab { get; }

        long skillId { get; }
        int typeSkillId { get; }
        /// <summary>
        /// 攻击模式，0=Normal,1=combo
        /// </summary>
        int fireMode { get; }

        float getBuffProperty(int type);

        /// <summary>
        /// 设置样式 
        /// </summary>
        void setStyle(int type, string style);
    }
}
