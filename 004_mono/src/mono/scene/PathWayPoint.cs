using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 行走路径节点坐标
    /// </summary>
    public class PathWayPoint : game.mono.mono.PathWayPoint_Dll
    {
    }
}
