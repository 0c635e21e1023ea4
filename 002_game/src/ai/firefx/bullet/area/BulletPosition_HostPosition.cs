/*
 * Puts a bullet's start, its destination, or both at a point fixed relative to the host. offset is
 * given in the host's own frame: it is rotated by the host's orientation and then added to the
 * host's position.
 */
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.physic;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.firefx.bullet.area
{
    /// <summary>
    /// 位置类型：基于释放者
    /// </summary>
    public sealed class BulletPosition_HostPosition : BulletAction
    {
        public BulletCalcMode calcMode;
        public Vector3 offset;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            var bullet = input.bullet;
            var host = input.host;
            // Because the offset is rotated before it is added, the point turns with the host.
            // calcMode then picks which ends of the bullet take it.
            var off = host.position + VectorMath.Rotate(offset, host.orientation);
            if ((BulletCalcMode.CalcStart & calcMode) != 0)
            {
                bullet.MoveTo(off);
            }

            if ((BulletCalcMode.CalcEnd & calcMode) != 0) bullet.destinty = off;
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
