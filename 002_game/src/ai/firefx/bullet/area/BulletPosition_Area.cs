/*
 * Places a bullet at a random point in a box that is turned to follow the bullet's path from its
 * position to its destination. Each axis is drawn on its own between minArea and maxArea. The
 * point is then shifted by offset and rotated by the path's orientation. calcMode decides whether
 * that vector moves the start, shifts the destination, or both. The action finishes inside
 * OnStart.
 */
using System;
using game.ai.entity;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.physic;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.firefx.bullet.area
{
    /// <summary>
    /// 位置类型：区域
    /// </summary>
    public sealed class BulletPosition_Area : BulletAction
    {
        public BulletCalcMode calcMode;
        public Vector3 minArea;
        public Vector3 maxArea;
        public Vector3 offset;
        public bool bindScreen;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            var bullet = input.bullet;
            var myPos = bullet.position;
            var targetPos = bullet.destinty;
            var dir = targetPos - myPos;
            var orient = VectorMath.CalcOrientation(dir);
            var host = input.host;
            // A NaN orientation falls back to 0, which leaves the box unrotated.
            if (Single.IsNaN(orient)) orient = 0;
            var end = Vector3.zero;
            // Each axis takes its own draw. Example: minArea (-1,0,-1), maxArea (1,0,1) and draws
            // 0.5, any value, 0.25 give (0,0,-0.5).
            for (var i = 0; i < 3; i++)
            {
                end[i] = Mathf.Lerp(minArea[i], maxArea[i], host.nextRandom);
            }

            end += offset;
            Rotate(ref end, orient);
            if ((BulletCalcMode.CalcStart & calcMode) != 0)
            {
                // The start lands at the offset from the bullet's current position. The
                // destination instead has the same vector added to it.
                bullet.MoveTo(end + myPos);
            }

            if ((BulletCalcMode.CalcEnd & calcMode) != 0)
            {
                bullet.destinty += end;
            }

            var context = GetContext<pure.behavior.DefaultContext>(input);
            context.status = pure.database.structure.tree.CompStatus.COMPLETE;
        }

        protected override pure.behavior.BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            var context = GetContext<pure.behavior.DefaultContext>(input);
            // OnStart always sets COMPLETE, so this returns Success.
            return context.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? pure.behavior.BehaviorStatus.Success
                : pure.behavior.BehaviorStatus.Failure;
        }
    }
}
