/*
 * Turns the bullet into a swept hit test. Each update checks the segment from the last checked
 * point to the bullet's current position, with the configured radius, and adds valid hits to the
 * targets. This repeats until the running hit total reaches maxCount or the bullet stops. fetch
 * gathers candidates from SightData and from potentialTargets, then drops those that fail the
 * relation check. It applies hit-proof and dodge checks over an area that matches the sweep.
 * hit_test then moves the stored point forward so that sweeps chain without gaps.
 */
using System.Collections.Generic;
using game.mono.range;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;
 

namespace game.ai.firefx.bullet
{
    /// <summary>
    /// 让子弹发生碰撞
    /// </summary>
    public sealed class BulletAct_Collide : BulletAction
    {
        private class Context : BTContext
        {
            internal Vector3 position;
            internal int     total;
        }

        public float                      radius;
        public entity.Relation            mode;
        public int                        maxCount;
        /// <summary>
        /// Sets the bullet's radius to match the sweep radius and starts the sweep from the current
        /// position with no hits counted.
        /// </summary>
        protected override void OnStart(input.BulletInput input, input.BulletOutput output) {
            var ctx = GetContext<Context>(input);
            ctx.status = CompStatus.RUNING;
            var bullet = input.bullet;
            bullet.radius = radius;
            ctx.position  = bullet.position;
            ctx.total     = 0;
        }

        protected override BehaviorStatus OnUpdate(input.BulletInput input, input.BulletOutput output) {
            var ctx = GetContext<Context>(input);
            var bullet = input.bullet;
            // A stopped bullet completes before any sweep runs on that update.
            if (bullet.stopped) {
                ctx.status = CompStatus.COMPLETE;
            }

            if (ctx.status == CompStatus.RUNING) {
                var pted = bullet.position;
                var c    = hit_test(input, ref ctx.position, pted);
                ctx.total += c;
                // Hits are added in whole batches, so the total can overshoot. Example: maxCount
                // 3, then 2 and 2 hits give 4 and the node completes. A maxCount of 0 or less
                // completes after the first sweep.
                if (ctx.total >= maxCount) {
                    ctx.status = CompStatus.COMPLETE;
                }
            }

            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running :
                       BehaviorStatus.Success;
        }

        private void fetch(input.FireFxInput input, Vector3 src, Vector3 to, List<entity.IModelEntity> list) {
            // Candidates come from SightData's segment query and from any potential targets that
            // also lie on the segment.
            SightData.GetEnityOnSegment(src, to, radius, list, SightWork.Hit);
            if (input.potentialTargets != null) {
                foreach (var i in input.potentialTargets) {
                    if (SightData.OnSegment(src, to, radius, i, SightWork.Hit)) {
                        list.Add(i);
                    }
                }
            }

            var view   = input.host;
            var count  = list.Count;
            // The loop walks backward so that RemoveAt does not skip the element after each
            // removal.
            while ((--count)>=0) {
                var it = list[count];
                if (!global::game.ai.firefx.input.FireFxInput.IsValid(it, view, mode, false)) {
                    list.RemoveAt(count);
                }
            }

            var area = new entity.HitSearchArea()
                       {
                           position = src,
                       };
            // When the bullet has not moved, the area is a circle of the sweep radius around the
            // point.
            if (to == src) {
                area.sight = new SightData(SightShape.Round, radius, 60, 1, default(Vector3));
            }
            else {
                // The line area follows the movement. Example: from (0,0,0) to (0,0,5) with radius
                // 0.5 gives yaw 0, length 5 and thickness 1.
                var rot    = Quaternion.LookRotation(to - src, Vector3.up);
                var orient = rot.eulerAngles.y;
                area.sight = new SightData()
                             {
                                 type      = SightShape.Line,
                                 thickness = radius * 2,
                                 radius    = (to - src).magnitude,
                             };
                area.orient = orient;
            }
            input.CheckHitProof(list, mode, area);
            input.CheckDodge(list, mode);
        }

        private int hit_test(input.FireFxInput input, ref Vector3 src, Vector3 to) {
            using (var listBuf = new RecycleListVO<entity.IModelEntity>())
            {
                var list = listBuf.list;
                fetch(input, src, to, list);
                // The value returned by AddToTargets is what this sweep adds to the running total.
                var c = input.AddToTargets(list);
                global::game.ai.firefx.input.FireFxInput.DestroyBullet(input.host, to, 0, new SightData(SightShape.Round, radius, 60, 1, default(Vector3)));
                // Advances the caller's stored start point; the next sweep begins where this one
                // ended.
                src = to;
                return c;
            }
        }


    }
}
