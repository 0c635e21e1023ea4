using UnityEngine;

namespace game.cam
{
    /// <summary>
    /// Shared contract for the isometric camera and the first/third-person camera; both register
    /// themselves as SceneCenter.camCtrl.
    /// </summary>
    public partial interface ICameraControl
    {
        /// <summary>
        /// 当前摄像机位置
        /// </summary>
        Vector3 position { get; }

        /// <summary>
        /// Follow smoothing factor; the isometric camera lerps by elaticity * 0.01 each update, so
        /// 1 moves 1% of the gap per call.
        /// </summary>
        float elaticity { get; set; }

        float rawOrthsize { get; set; }

        /// <summary>
        /// 当前视角模式
        /// </summary>
        CameraViewMode viewMode { get; set; }

        /// <summary>
        /// 当前跟随对象
        /// </summary>
        game.physic.IMovable currentTarget { get; }

        /// <summary>
        /// Followers form a stack: the most recently assigned one is followed, and removing it
        /// falls back to the previous one.
        /// </summary>
        void RemoveFollower(game.physic.IMovable locker);
        void AssignFollower(game.physic.IMovable locker);

        /// <summary>
        /// True while at least one follower is assigned; otherwise the camera follows
        /// SceneCenter.followTarget.
        /// </summary>
        bool isLocked { get; }

        /// <summary>
        /// 摄像机聚焦的点
        /// </summary>
        Vector3 focusPosition { get; }

        /// <summary>
        /// 摄像机射线碰撞面
        /// </summary>
        Vector3 surface { get; }



        /// <summary>
        /// Called once per update to move the camera toward the current target.
        /// </summary>
        void UpdateFollow();

        void Rotate(CameraOrbit rot);
        void ResetRotate();

        /// <summary>
        /// 屏幕坐标转换为地图坐标
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        Vector2 World2Map(Vector3 p);

        /// <summary>
        /// 地图坐标转换为屏幕坐标
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        Vector3 Map2World(Vector2 p);

        /// <summary>
        /// Minimap sprite; may be null, in which case coordinate scale falls back to 1.
        /// </summary>
        Sprite GetMap();
        float GetImageScale(ui.MapSize type);
        float GetCoordiatorScale(ui.MapSize type);


        /// <summary>
        /// 震动系统
        /// </summary>
        CameraShaker shaker { get; }


        Transform transform { get; }
    }
}
