using game.ai.entity;
using UnityEngine;
using XLua;

namespace game.lua
{
    /// <summary>
    /// Implemented by a Lua table through xLua; property reads call into Lua.
    /// </summary>
    [CSharpCallLua]
    public interface IEpisode
    {
        /// <summary>
        /// 预制体模型名
        /// </summary>
        string prefab { get; }

        /// <summary>
        /// 时机达成，平滑过渡
        /// </summary>
        void onQuickComplete();

        /// <summary>
        /// 播放时长
        /// </summary>
        float duration { get; }

        /// <summary>
        /// 是否需要预先创建
        /// </summary>
        bool precast { get; }

    }
}
