using game.physic;
using UnityEngine;

namespace game.cam
{
    /// <summary>
    /// Central camera contract. The focus, follow, map and zoom members all act on the same camera
    /// state.
    /// </summary>
    public partial interface ICameraControl
    {
        /// <summary>
        /// 移动到目标点
        /// </summary>
        void MoveTo(IMovable tgt);

        /// <summary>
        /// 移动到坐标
        /// </summary>
        void MoveTo(Vector3 pos);
    }
}
