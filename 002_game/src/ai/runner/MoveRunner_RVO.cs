/*
 * Moves an entity along waypoints through RVO avoidance instead of placing it directly. Enter
 * turns on the entity's RVO flag. Each Calc only chooses the current waypoint and writes a
 * preferred velocity and a speed cap; it never sets the position itself. The position from the
 * previous call is kept so the distance actually travelled can be compared with the segment
 * length. Exit restores the physics status captured at Enter, zeroes the velocities and returns
 * the instance to RunnerPool.
 */
using game.ai.entity;
using game.physic;

using pure.utils.mathTools;


using UnityEngine;

namespace game.ai.runner
{
    public class MoveRunner_RVO : MoveRunner_Path
    {
        public static MoveRunner_RVO Get()
        {
            return RunnerPool<MoveRunner_RVO>.Get();
        }

        /// <summary>
        /// _prev is the position seen at the last Calc; its distance to the current position is
        /// added to totalPass each call.
        /// </summary>
        private Vector3 _prev;
        private pure.physic.PhysicStatus _rvocache;

        public override void Enter()
        {
            base.Enter();
            // The original status is kept so clear_rvo can restore it; UseRvo is OR-ed into the
            // existing flags.
            _rvocache = entity.physicStatus;
            entity.physicStatus = (pure.physic.PhysicStatus)((pure.physic.PhysicMode)_rvocache | pure.physic.PhysicMode.UseRvo);
            _prev = entity.localPosition;
            entity.preferVelocity = Vector3.zero;
            entity.velocity = Vector3.zero;
        }

        bool is_bypassable(int index)
        {
            // False only when blockAtEnd is set and destiny is the final waypoint. TurnPoint has
            // already advanced currIndex, so currIndex - 1 is destiny's index. Example: with 3
            // points and currIndex 3, 3 - 1 is 2, the last index.
            return !blockAtEnd || index - 1 != path.Length - 1;
        }

        protected override void Calc(double timepass)
        {
            var speed = speedSource != null ? speedSource.Calculate() : entity.speed;
            var dis = (float)timepass * speed;

            var pos = entity.localPosition;
            totalPass += (pos - _prev).magnitude;
            var t = pos;

            // dir is the horizontal heading of the segment as it stood at the start of this call.
            Vector2 dir = VectorMath.ToVec2(destiny - start).normalized;

            while (dis > 0)
            {
                Vector3 diff = destiny - t;
                var s = diff.magnitude;

                bool bypass = dis >= s;

                if (!bypass)
                {
                    // The walked-distance rule passes a waypoint once the travelled distance
                    // exceeds the segment length plus the entity's radius, for cases where
                    // avoidance keeps the entity off the exact point.
                    if (is_bypassable(currIndex) && totalPass >= segmentLength + entity.radius)
                    {
                        bypass = true;
                    }
                }

                if (!bypass)
                {
                    {
                        Vector2 diff_norm = VectorMath.ToVec2(destiny - t).normalized;
                        // A negative dot product means the destination now lies behind the
                        // segment's heading, so the entity went past it. A horizontal gap under
                        // 0.1 counts as reached.
                        if (VectorMath.Dot(dir, diff_norm) < 0 || VectorMath.ToVec2(destiny - t).magnitude < 0.1f)
                        {
                            bypass = true;
                        }
                    }
                }

                if (!bypass)
                    break;

                if (reachEnd)
                {
                    Arrive();
                    return;
                }
                t = destiny;
                TurnPoint();
                dis -= s;
            }

            var distance = VectorMath.DistanceToSegment(pos, start, destiny);
            
            // Within 3 units of the segment, the entity heads straight for the destination;
            // further away, it heads for the nearest point on the segment, which pulls it back
            // onto the line first.
            var prefer = distance < 3 ? destiny : VectorMath.NearestToSegment(pos, start, destiny);
            var diff_pos = prefer - pos;
            // The offset is multiplied by 1000, making the preferred velocity far larger than
            // speed; the wanted speed is carried by maxSpeed instead.
            entity.preferVelocity = diff_pos * 1000;
            entity.maxSpeed = speed;
            update_orient(VectorMath.ToVec2(diff_pos).normalized, (float)timepass);
            _prev = pos;
        }

        void update_orient(Vector2 prefer,float delta)
        {
            var ro = entity as IRotatable;
            if (ro == null) return;
            var sc = entity.navScene;
            var border = entity.velocity;
            // Orientation follows the actual velocity only when that velocity is within about 45
            // degrees of the preferred direction (cosine 0.7) and moves more than 0.01 in this
            // step. This keeps sideways pushes and jitter from turning the entity.
            if (VectorMath.Dot(prefer, VectorMath.ToVec2(border).normalized) < 0.7f)
                return;
            if (border.magnitude * delta < 0.01)
                return;
            if (sc != null && sc.dynamic)
            {
                border = sc.localToWorld.MultiplyVector(border);
            }

            var v2= VectorMath.ToVec2(border);
           var orient = VectorMath.CalcOrientV2(v2.normalized);

            // Turns 20% of the remaining angle per call instead of snapping to the new heading.
            ro.orientation =Mathf.LerpAngle(ro.orientation, orient,0.2f);
        }

        public override void Pause()
        {
            base.Pause();
            var status = entity.physicStatus;
            // Pausing clears only the RVO flag; Resume sets it again.
            status.useRvo = false;
            entity.physicStatus = status;
        }

        public override void Resume()
        {
            base.Resume();
            var status = entity.physicStatus;
            status.useRvo = true;
            entity.physicStatus = status;
        }

        /// <summary>
        /// Arrive must not snap the entity onto the last point, since this runner never sets the
        /// position itself.
        /// </summary>
        protected override bool moveToDestinty => false;

        void clear_rvo()
        {
            if (entity != null)
            {
                entity.physicStatus = _rvocache;
                entity.preferVelocity = Vector3.zero;
                entity.velocity = Vector3.zero;
                entity.maxSpeed = 0;
            }
        }

        public override void Exit()
        {
            clear_rvo();
            // clear_rvo runs before base.Exit because base.Exit nulls entity; blockAtEnd is
            // cleared so the pooled instance does not keep it.
            blockAtEnd = false;
            base.Exit();
            RunnerPool<MoveRunner_RVO>.Release(this);
        }
    }
}
