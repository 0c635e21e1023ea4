using game.physic;
using game.ui;
using UnityEngine;

namespace game.cam
{
    /// <summary>
    /// Central camera contract. The focus, follow, map and zoom members all act on the same camera
    /// state.
    /// </summary>
    public interface ICameraControl
    {
        /// <summary>
        /// 相机震动
        /// </summary>
        CameraShaker shaker { get; }
        /// <summary>
        /// 当前目标
        /// </summary>
        IMovable currentTarget { get; }

        /// <summary>
        /// 当前的位置
        /// </summary>
        Vector3 position { get; }

        /// <summary>
        /// 当前视点
        /// </summary>
        Transform transform { get; }

        /// <summary>
        /// 焦点
        /// </summary>
        Vector3 focusPosition { get; }

        /// <summary>
        /// 视角模式
        /// </summary>
        CameraViewMode viewMode { get; set; }
   
        /// <summary>
        /// 增加锁定
        /// </summary>
        void AssignFollower(IMovable locker);

        /// <summary>
        /// 移除锁定
        /// </summary>
        void RemoveFollower(IMovable locker);

        /// <summary>
        /// 是否锁定状态
        /// </summary>
        bool isLocked { get; }

        /// <summary>
        /// 视轴线击中到地面的点 
        /// </summary>
        Vector3 surface { get; }

        /// <summary>
        /// 移动到目标点
        /// </summary>
        void MoveTo(IMovable tgt);

        /// <summary>
        /// 移动到坐标
        /// </summary>
        void MoveTo(Vector3 pos);

        /// <summary>
        /// Separate from MoveTo, so following can be refreshed without choosing a new target.
        /// </summary>
        void UpdateFollow();

        /// <summary>
        /// 世界坐标转小地图的UI坐标
        /// </summary>
        Vector2 World2Map(Vector3 position);

        /// <summary>
        /// The inverse of World2Map. A Vector2 gives no height, so the world y comes from the
        /// implementation.
        /// </summary>
        Vector3 Map2World(Vector2 position);

        /// <summary>
        /// Sprite of the map that World2Map coordinates refer to.
        /// </summary>
        Sprite GetMap();

        /// <summary>
        /// Scale factor chosen per MapSize.
        /// </summary>
        float GetCoordiatorScale(MapSize type);

        /// <summary>
        /// Image scale, kept apart from the coordinate scale so the two can differ for the same
        /// MapSize.
        /// </summary>
        float GetImageScale(MapSize type);

        /// <summary>
        /// 镜头伸缩
        /// </summary>
        float elaticity { get; set; }

        /// <summary>
        /// 原始大小
        /// </summary>
        float rawOrthsize { get; set; }

        /// <summary>
        /// 视轴旋转
        /// </summary>
        void Rotate(CameraOrbit rot);

        /// <summary>
        /// 重置旋转位置
        /// </summary>
        void ResetRotate();
    }
}
