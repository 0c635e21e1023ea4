/*
 * Moves an entity along waypoints by setting its position directly. Each Calc turns elapsed time
 * into a distance, spends that distance along successive segments, then faces and places the
 * entity at the resulting point. Instances come from RunnerPool and go back to it on Exit.
 */
using game.ai.entity;
using pure.ticker;
using UnityEngine;
using pure.utils.mathTools;
namespace game.ai.runner
{
    public class MoveRunner_Path3D : MoveRunner_Path
    {
        public static MoveRunner_Path3D Get()
        {
            return RunnerPool<MoveRunner_Path3D>.Get();
        }

        protected override void Calc(double timepass)
        {
            // The speed source, when set, takes the place of the entity's own speed.
            var speed = speedSource != null ? speedSource.Calculate() : entity.speed;
            var dis = (float)timepass * speed;
            var pos = entity.localPosition;
            var t = pos;
            while (dis > 0)
            {
                Vector3 diff = destiny - t;
                var s = diff.magnitude;
                // A partial step is taken only when the remaining gap has more than 0.01 of
                // horizontal extent; a nearly vertical gap falls through and the point counts as
                // reached. Example: dis 1 with destiny 0.4 away snaps t to destiny and carries 0.6
                // into the next segment.
                if (dis < s)
                {
                    if (VectorMath.ToVec2(diff).magnitude > 0.01f)
                    {
                        diff = diff.normalized * dis;
                        t += diff;
                        break;
                    }
                }

                if (reachEnd)
                {
                    Arrive();
                    return;
                }
                t = destiny;
                TurnPoint();
                dis -= s;
            }
            look_at(t);
            entity.MoveTo(t);
        }

        private void look_at(Vector3 p)
        {
            var ro = entity as IRotatable;
            if (ro != null)
            {
                Vector2 dir = VectorMath.ToVec2(p - entity.localPosition);
                // A zero horizontal direction has no heading, so the orientation is left as it is;
                // with a nav scene the heading is converted from scene-local to world orientation.
                if (dir == Vector2.zero) return;
                var orient = VectorMath.CalcOrientV2(dir);
                if (entity.navScene != null)
                {
                    var convert = entity.navScene.LocalToWorldOrient(orient);
                    orient = convert;
                }
                ro.orientation = orient;
            }
        }

        public override void Exit()
        {
            base.Exit();
            RunnerPool<MoveRunner_Path3D>.Release(this);
        }
    }
}
