using System;

namespace game.mono.data
{
    /// <summary>
    ///     跟随参数定义
    /// </summary>
    [Serializable]
    public struct FollowDistance
    {
        /*距离*/
        public float distance;

        /*停留时间*/
        public float standTime;
    }
}
