/*
 * Serializable render-angle settings: supported angle and offset, mirroring with its sector, and
 * camera facing with a Y offset.
 */
using System;

namespace game.mono.data
{
    [Serializable]
    public struct RenderAngleLimite
    {
        /*约定支持的角度*/
        public int supportAngle;

        /*角度的偏移量*/
        public int angleOffset;

        /*当角度为非约定支持的，是否是镜像翻转*/
        public bool mirror;

        /*镜像时的角度偏差*/
        public float mirrorSector;

        /*是否始终朝向相机*/
        public bool faceCamera;

        public float faceCameraOffsetY;
    }
}
