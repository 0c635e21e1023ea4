/*
 * Navigation scene contract. It covers path finding, raycasts, surface and passability queries,
 * terrain masks on triangles, jump paths, agent simulation and camera placement. The worldToLocal
 * and localToWorld matrices, with the orient conversions, map between world space and navigation
 * space. Some queries mix the two spaces; for example, TryPush takes a local position but a world
 * direction.
 */
using game.ai.firefx.interfaces;
using game.mono.mono;
using pure.physic;
using pure.refactor.serialize;
using System;
using System.Collections.Generic;
using UnityEngine;
using game.ai.entity;
using game.ai.firefx;

namespace game.physic
{

    public interface IPhysicScene : IDisposable
    {

        /// <summary>
        /// 场景的导航层级
        /// </summary>
        short layer { get; }

        bool dynamic { get; }
        bool disposed { get; }
        Transform transform { get; }
        Matrix4x4 worldToLocal { get; }
        Matrix4x4 localToWorld { get; }

        /// <summary>
        /// This two-argument FindPath is a default interface method. It forwards to the
        /// three-argument overload with a default UnsafeByteWriter as excludes, so implementers
        /// only need to supply that overload.
        /// </summary>
        PathFoundResult FindPath(PathFindContext ctx, out NavCppPath[] path) => FindPath(ctx, default(UnsafeByteWriter), out path);
        PathFoundResult FindPath(PathFindContext ctx, UnsafeByteWriter excludes, out NavCppPath[] path);

        /// <summary>
        /// Update takes no arguments, unlike UpdateAgents, which needs the current time and the
        /// entity, bullet and wall lists.
        /// </summary>
        void Update();

        /// <summary>
        /// The hit point and its triangle come back through out parameters alongside the bool
        /// result.
        /// </summary>
        bool Raycast(Ray ray, out Vector3 hit, out int triangle);

        /// <summary> 返回指定位置的信息 </summary>
        bool GetLocationInfo(ref NavLocationInfo info);

        /// <summary> 返回贴面之后的坐标 </summary>
        Vector3 GetSurface(Vector3 position);

        /// <summary> 是否为可通行区域 </summary>
        bool GetPassable(Vector3 pos);

        /// <summary> 射线检测，是否可以有效遮挡 </summary>
        bool Rayblock(Vector3 src, Vector3 dst, float radius, out Vector3 pos, out int lyoff);

        /// <summary> 射线检测，尝试移动到目标点 </summary>
        bool TryPush(Vector3 local_pos, Vector3 world_dir, float radius, float length, out Vector3 dst);

        /// <summary> 射线检测，指定方向和长度尝试移动 </summary>
        bool TryScreenPassable(Vector3 src, Vector3 dir, float length, out Vector3 dst);

        /// <summary> 获取指定位置的三角形序号 </summary>
        bool GetTriangle(Vector3 pos, out int triangle);

        /// <summary> 设置指定三角形的地形掩码 </summary>
        bool SetTerrainMode(int triangle, TerrainMode mode);

        /// <summary> 设置指定三角形列表的地形掩码 </summary>
        bool SetTerrainMode(int[] triangles, int size, TerrainMode mode);

        /// <summary> 从指定位置开始搜索离他最近的可以跳的点 </summary>
        bool TryFindJumpPath(Vector3 pos, ref NavCppJumPath path);

        /// <summary> 根据ID获取JumpPath </summary>
        bool GetJumpPathById(int pathId, NavJumpDir dir, out NavCppJumPath path);

        /// <summary> 设置跳跃路径的方向是双向，正向，还是反向 </summary>
        bool SetJumpPathPolicy(int path, NavDirection dir);

        /// <summary> 从指定位置开始搜索离他最近的可通行点 </summary>
        bool TryGetNearestPassablePosition(ref Vector3 pos, ref int tri);

        /// <summary>
        /// An overload of the nearest-passable search that also takes a radius. pos and tri are
        /// passed by ref, so the position and triangle that are found are written back into the
        /// caller's variables.
        /// </summary>
        bool TryGetNearestPassablePosition(ref Vector3 pos, ref int tri, float radius);

        /// <summary> 更新导航系统的粒子模拟系统 </summary>
        void UpdateAgents(double now, IList<IModelEntity> entities, IList<IBullet> bullets, IList<CollideWall> walls);

        /// <summary> 世界空间转换到导航空间 </summary>
        float WorldToLocalOrient(float val);

        /// <summary> 导航空间 转换到世界空间 </summary>
        float LocalToWorldOrient(float val);

        /// <summary>
        /// 使用当前位置寻找摄像机的位置
        /// </summary>
        bool FindCameraPosition(ref Vector3 pos, Vector3 lookat);
    }

    /// <summary>
    /// Static = 0 and Dynamic = 1 in declaration order.
    /// </summary>
    public enum NavType { Static, Dynamic }
}
