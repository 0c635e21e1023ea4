/*
 * Holds two bullet-placement actions. BulletPosition_Line lines bullets up between the destination
 * and the start, stepping back from the destination by index times a spacing from the line
 * emitter. That spacing is either the emitter's fixed space or the path length split over its
 * particle count. BulletPosition_ResetDestiny repoints a bullet at the controller's target
 * position, at the host's target, or at a point ahead along the bullet's rotation, and turns the
 * bullet toward it.
 */
using System;
using game.ai.entity;
using game.ai.firefx.bullet.emit;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.physic;
using UnityEngine;

namespace game.ai.firefx.bullet.area
{
    /// <summary>
    /// 位置类型：沿线
    /// </summary>
    public sealed class BulletPosition_Line : BulletAction
    {
        public BulletSpaceMode spaceMode;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            var bullet = input.bullet;
            var myPos = bullet.position;
            var targetPos = bullet.destinty;
            // The vector runs from the destination back toward the start, so index 0 sits on the
            // destination and higher indices step back toward where the bullet began.
            var direct = myPos - targetPos;
            var dist = direct.magnitude;
            // Only a BulletEmitter_Line supplies space and numParticle; any other emitter throws.
            if (!(input.emit is BulletEmitter_Line line))
            {
                throw new Exception($"{input.emit} is not a line emitter");
            }
            // In the non-Constant mode the path is split evenly: a 10-unit path with numParticle 5
            // gives a spacing of 2.
            var length = spaceMode == BulletSpaceMode.Constant ? line.space : dist / line.numParticle;
            // Scales the path vector to length times index. Example: dist 10, Constant space 1.5
            // and index 2 put the bullet 3 units back from the destination.
            direct *= length * bullet.index / dist;
            bullet.MoveTo(targetPos+direct);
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
    /// <summary>
    /// 位置类型：重设目的地
    /// </summary>
    public sealed class BulletPosition_ResetDestiny : BulletAction
    {
        public BulletDestinyResetMethod method;
        public float distance;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            // Status is set to complete before the switch, so an unknown method throws with the
            // context already marked complete.
            var context = GetContext<pure.behavior.DefaultContext>(input);
            context.status = pure.database.structure.tree.CompStatus.COMPLETE;
            
            var bullet = input.bullet;
            Vector3 pos;
            switch (method)
            {
                case BulletDestinyResetMethod.TargetPos:
                    pos = input.ctrl.targetPos;
                    break;
                case BulletDestinyResetMethod.Current:
                    pos = get_target(input.host);
                    break;
                case BulletDestinyResetMethod.BulletOrient:
                    // The bullet's rotation applied to forward gives a point one unit ahead of the
                    // bullet.
                    pos = bullet.rotate * Vector3.forward + bullet.position;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            var dir = pos - bullet.position;
            // UpdateRotate gets the vector from the bullet to the new point, before that point is
            // stored as the destination.
            UpdateRotate(dir, bullet);
            bullet.destinty = pos;
        }
        
        /// <summary>
        /// The Current target wins over HostFocus. If neither exists or the one found is inactive,
        /// the result is a point distance units ahead of the host along its orientation. A null
        /// host gives the world origin.
        /// </summary>
        private Vector3 get_target(ai.entity.IModelEntity me)
        {
            if(me == null) return Vector3.zero;
            var target = me.targets.Get(TargetType.Current) ??
                         me.targets.Get(TargetType.HostFocus);
            if (target != null && target.active) return target.position;
            var off = pure.utils.mathTools.VectorMath.Rotate(Vector3.forward, me.orientation) * this.distance;
            return off + me.position;
        }

        protected override pure.behavior.BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            return pure.behavior.BehaviorStatus.Success;
        }
    }
}
