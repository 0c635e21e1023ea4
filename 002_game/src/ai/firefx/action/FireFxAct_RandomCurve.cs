/*
 * Moves the host along a random path that OnStart builds once. Starting at the host's position, it
 * adds random waypoints within radius until their combined length reaches duration × speed; the
 * physics scene's ray block can cut each leg short. OnUpdate maps the elapsed time over duration
 * onto a PathInterpolator through those waypoints and moves the host to the interpolated point. It
 * completes once progress passes 1.
 */
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.mathTools;
using pure.utils.tween;
using pure.utils.tween.calc;
using System.Collections.Generic;
using UnityEngine;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 进行一段随机曲线运动（受目标约束）
    /// </summary>
    public sealed class FireFxAct_RandomCurve: FirefxAction
    {
        private class Context : BTContext
        {
            internal double startTime;
            /// <summary>
            /// The waypoint list is reused across starts and cleared in OnStart, and the
            /// interpolator is pointed at that same list.
            /// </summary>
            internal PathInterpolator interpolate = new PathInterpolator();
            internal readonly List<Vector3> paths = new List<Vector3>();
        }
        

        public float duration;
        public float speed;
        public float radius;
        public EasePathType pathType = EasePathType.LINE;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.status = CompStatus.RUNING;
            ctx.startTime = input.now;
            var host = input.host;
            var scene = host.navScene;
            var paths = ctx.paths;

            ctx.paths.Clear();
            // Total path length is duration × speed. Random legs are added and the last one is
            // clamped so the sum equals it exactly; a zero-length leg (the ray is blocked at the
            // host) ends the path early. A zero length still adds one zero-length leg and stops.
            var d = duration * speed;
            var sd = 0F;
            var cur = host.position;
            paths.Add(cur);
            while (true)
            {
                var next = random_vector(scene, host, radius);
                var diff = next - cur;
                diff = Vector3.ClampMagnitude(diff, d - sd);
                sd += diff.magnitude;
                cur = cur + diff;

                paths.Add(cur);
                if (sd >= d || diff.sqrMagnitude <= 0F)
                    break;
            }
            ctx.interpolate.waypoints = paths;
        }

        private static Vector3 random_vector(IPhysicScene sc, IModelEntity en, float radius)
        {
            // The reach is radius × random + 1, so it is at least 1 even with radius 0; radius 4
            // and a random of 0.5 give 3.
            var rand = Mathf.Lerp(0, radius, en.nextRandom) + 1;
            // The random heading is in degrees, from 0 to 360, rotated from Vector3.forward.
            var angle = Mathf.Lerp(0, 360, en.nextRandom);
            var vect = en.position + VectorMath.Rotate(Vector3.forward, angle) * rand;
            if (sc != null)
            {
                // With a physics scene, the candidate point is replaced by res, the result of a
                // ray with the host's radius cast from the host. Without a scene the raw point is
                // used.
                sc.Rayblock(en.position, vect, en.radius, out var res, out _);
                vect = res;
            }
            return vect;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                // Progress uses unscaled input.now; with duration 2 and 1 s elapsed it is 0.5.
                var progress = (input.now - ctx.startTime) / duration;
                if (progress > 1)
                {
                    // Clamped on the final update, which also marks completion, so the host is
                    // placed on the last waypoint.
                    progress = 1;
                    ctx.status = CompStatus.COMPLETE;
                }
                var dest = ctx.interpolate.Interpolate((float)progress);
                input.host.MoveTo(dest);
            }
            
            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}
