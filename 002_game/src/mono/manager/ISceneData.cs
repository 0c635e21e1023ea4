using XLua;

namespace game.mono.manager
{
    /// <summary>
    /// Scene record implemented in Lua. id is the only member that can be set.
    /// </summary>
    [CSharpCallLua]
    public interface ISceneData
    {
        /// <summary>
        /// 区域编号
        /// </summary>
        long id
        {
            // id is a long, so Lua sees it as a 64-bit integer.
            get; set;
        }

        /// <summary>
        ///     所在的地图ID
        /// </summary>
        int placeId { get; }

        /// <summary>
        ///     场景类型
        /// </summary>
        int sceneType { get; }

        /// <summary>
        ///     地图文件
        /// </summary>
        string file { get; }

        /// <summary>
        /// 额外的地图文件
        /// </summary>
        string extraFile { get; }

        /// <summary>
        ///     场景的机器源
        /// </summary>
        string machine { get; }
    }
}
