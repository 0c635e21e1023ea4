/*
 * Places bullets on concentric rings around the bullet's current position and/or its destination.
 * The radius is either a random draw between minRadius and maxRadius or a random point inside the
 * ring band chosen by the bullet's index, counted inside-out or outside-in. The angle is either
 * random or steps by 360/numBulletPerRing with the index, in one direction or the other. A forward
 * vector of that radius is rotated by the angle and applied according to calcMode.
 */
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.physic;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.firefx.bullet.area
{
    /// <summary>
    /// 位置类型：环
    /// </summary>
    public sealed class BulletPosition_Ring : BulletAction
    {
        public BulletCalcMode calcMode;
        public BulletRingRadiusMode radiusMode;
        public BulletRingAngleMode angleMode;
        public float maxRadius;
        public float minRadius;
        public int numRings;
        public int numBulletPerRing;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            float radius;
            // Each ring is a band of width space. Example: radii 2 to 6 with 4 rings give bands 1
            // unit wide.
            var space = (maxRadius - minRadius) / numRings;
            var host = input.host;
            var bullet = input.bullet;
            switch (radiusMode)
            {
                case BulletRingRadiusMode.Random:
                {
                    radius = Mathf.Lerp(minRadius, maxRadius, host.nextRandom);
                    break;
                }
                case BulletRingRadiusMode.InOut:
                {
                    // InOut floors the ring number and counts from the inner ring: with 4 per ring,
                    // indices 0 to 3 all land in ring 0.
                    var nth = Mathf.Floor((float) bullet.index / numBulletPerRing);
                    var fromRadius = minRadius + nth * space;
                    var toRadius =  fromRadius + space;
                    radius = Mathf.Lerp(fromRadius, toRadius, host.nextRandom);
                    break;
                }
                case BulletRingRadiusMode.OutIn:
                {
                    // OutIn counts from the outer band. With radii 2 to 6, 4 rings and 4 per ring,
                    // indices 0 to 3 get nth 4 and the band 5 to 6. Indices beyond numRings times
                    // numBulletPerRing fall below minRadius here, and beyond maxRadius in InOut.
                    var nth = numRings - Mathf.Floor((float) bullet.index / numBulletPerRing);
                    var fromRadius = minRadius + (nth - 1) * space;
                    var toRadius = fromRadius + space;
                    radius = Mathf.Lerp(fromRadius, toRadius, host.nextRandom);
                    break;
                }
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            float angle;
            // Example: 4 per ring gives 90-degree steps. Index 6 gives 6 % 4 = 2, which is 180 in
            // ClockWise and -180 in CountClockWise.
            var spaceAngle = 360f / numBulletPerRing;
            switch (angleMode)
            {
                case BulletRingAngleMode.Random:
                {
                    // Random angles ignore the index, so bullets on the same ring can overlap.
                    angle = host.nextRandom * 360;
                    break;
                }
                case BulletRingAngleMode.ClockWise:
                {
                    angle = (bullet.index % numBulletPerRing) * spaceAngle;
                    break;
                }
                case BulletRingAngleMode.CountClockWise:
                {
                    angle = (bullet.index % numBulletPerRing) * -spaceAngle;
                    break;
                }
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            // The offset starts along Vector3.forward, so angle 0 leaves it pointing that way.
            var end = Vector3.forward * radius;
            Rotate(ref end, angle);
            if ((BulletCalcMode.CalcStart & calcMode) != 0)
            {
                // The start moves relative to the bullet's current position, and the destination
                // is shifted by the same vector.
                bullet.MoveTo(bullet.position + end);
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
            return context.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? pure.behavior.BehaviorStatus.Success
                : pure.behavior.BehaviorStatus.Failure;
        }
    }
}
