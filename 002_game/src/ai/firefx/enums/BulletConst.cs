/*
 * Defines enums that configure bullet emission: angle correction order, which emitter ends are
 * calculated (a flags pair), chain layout, destination reset, travel direction, look-at host,
 * spawn position, ring angle and radius ordering, and spacing.
 */
using System;
namespace game.ai.firefx.enums
{
    /// <summary>
    /// 方向校正
    /// </summary>
    public enum BulletAngleMode
    {
        OneByOne = 0,
        Random = 1
    }

    /// <summary>
    /// 计算来自：BulletEmitNode 计算方式
    /// </summary>
    [Flags]
    public enum BulletCalcMode
    {
        ///计算BulletEmitNode的Start
        CalcStart = 1,
        ///计算BulletEmitNode的End
        CalcEnd = 2
    }

    public enum BulletChainMode
    {
        Tile = 0,
        Scale = 1
    }

    /// <summary>
    /// TargetPos is 0 and is therefore the default reset method.
    /// </summary>
    public enum BulletDestinyResetMethod
    {
        ///目标的位置
        TargetPos = 0,
        ///实始位置
        Current = 1,
        ///按特效的方向的向前
        BulletOrient = 2
    }


    /// <summary>
    /// 子弹行进方向
    /// </summary>
    public enum BulletDirMode
    {
        /// <summary>
        /// LauncherDir is 0, so an unset BulletDirMode defaults to it.
        /// </summary>
        LauncherDir = 0,
        ///自身朝向目标
        HostToTarget = 1,
        ///目标朝向自身
        TargetToHost = 2
    }

    public enum BulletFlyDirection
    {
        Forward = 0,
        Backward = 1
    }

    public enum BulletLookAtHost
    {
        Host=0,
        Bullet=1
    }

    public enum BulletPositionMode
    {
        ///从身上发射
        Host = 0,
        ///向目标方向发射
        Target = 1,
        ///从碰撞点发射
        HitTarget = 2,
        ///从当前目标发射
        CurrentTarget = 3
    }

    /// <summary>
    /// Ring angle and ring radius modes both use 0 for Random, so default-initialised values are
    /// Random.
    /// </summary>
    public enum BulletRingAngleMode
    {
        ///随机
        Random=0,
        ///顺时针
        ClockWise=1,
        ///逆时针
        CountClockWise=2

    }

    public enum BulletRingRadiusMode
    {
        ///随机
        Random=0,
        ///由里到外
        InOut=1,
        ///由外到里
        OutIn=2
    }

    public enum BulletSpaceMode
    {

        ///均匀
        Constant = 0,
        ///固定
        Divide = 1
    }
}
