/*
 * Exposes one SceneSpecialMode flag value for a control blocker.
 */
namespace game.mono.manager
{
    public interface IControlBlocker
    {
        /// <summary>
        /// 控制锁类型
        /// </summary>
        SceneSpecialMode sceneMode { get; }

    }
}
