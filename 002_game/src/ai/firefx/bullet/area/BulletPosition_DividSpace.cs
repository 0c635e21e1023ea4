/*
 * Splits the path from the bullet's position to its destination into cntSibling equal segments and
 * gives each sibling the segment at its index. calcMode decides whether the bullet moves to the
 * start of its segment, has its destination set to the segment's end, or both.
 */
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.physic;
using UnityEngine;

namespace game.ai.firefx.bullet.area
{
    /// <summary>
    /// 位置类型：区域内点
    /// </summary>
    public sealed class BulletPosition_DividSpace : BulletAction
    {
        public BulletCalcMode calcMode;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            var bullet = input.bullet;
            var myPos = bullet.position;
            var targetPos = bullet.destinty;
            var dir = targetPos - myPos;
            // Example: a 10-unit path with 5 siblings gives space 2. Index 3 then starts 6 units
            // along the path and ends 8 units along it.
            var space = dir.magnitude / bullet.cntSibling;
            dir = dir.normalized * space;
            var calc_start = (BulletCalcMode.CalcStart & calcMode) != 0;
            var calc_end = (BulletCalcMode.CalcEnd & calcMode) != 0;
            if (calc_start)
            {
                bullet.MoveTo(myPos + dir * bullet.index);
            }

            if (calc_end)
            {
                // The end is measured from myPos, which was captured before MoveTo, so it counts
                // from the path's origin and not from the moved start.
                bullet.destinty = myPos + dir * (bullet.index + 1);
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
