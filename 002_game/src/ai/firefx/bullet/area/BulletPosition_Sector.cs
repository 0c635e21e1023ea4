/*
 * Turns a bullet's path inside a fan centred on startAngle and spanning angle degrees, keeping the
 * path's start and length. OneByOne spreads the cntSibling siblings evenly, each at the middle of
 * its own slice. Random picks any angle within the fan. Only the destination changes.
 */
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.physic;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.firefx.bullet.area
{
    /// <summary>
    /// 位置类型：扇形
    /// </summary>
    public sealed class BulletPosition_Sector : BulletAction
    {
        public float startAngle;
        public float angle;
        public BulletAngleMode angleMode;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            // Any other angleMode leaves ang at 0, so the path is not turned.
            float ang = 0;
            var bullet = input.bullet;
            var host = input.host;
            switch (angleMode)
            {
                case BulletAngleMode.OneByOne:
                {
                    var num = bullet.cntSibling;
                    var space = angle / num;
                    // Example: angle 60, startAngle 0 and 3 siblings give space 20, so indices 0,
                    // 1 and 2 get -20, 0 and 20.
                    ang = space * bullet.index + startAngle - angle * 0.5f + space * 0.5f;
                    break;
                }
                case BulletAngleMode.Random:
                {
                    var min = startAngle - angle * 0.5f;
                    var max = startAngle + angle * 0.5f;
                    ang = Mathf.Lerp(min, max, host.nextRandom);
                    break;
                }
            }

            var dir = bullet.destinty - bullet.position;
            Rotate(ref dir, ang);
            bullet.destinty = bullet.position + dir;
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
