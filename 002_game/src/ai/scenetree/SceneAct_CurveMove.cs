/*
 * Moves the host along a curved path from its position to a target point over a set duration.
 * OnStart resolves the CurveData_Dll and the target, and may replace the end with a passable point
 * from the nav scene. For a dynamic nav scene it converts both ends into that scene's local space.
 * It then faces the host along the path and suspends its physics status. Each OnUpdate turns
 * elapsed time into a fraction for Context.Update, which places the host on the curve; past 1 it
 * snaps the host to the end and restores the saved physics status.
 */
using game.ai.entity;
using game.mono.data;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_CurveMove:SceneActBase
    {        
        public TargetObject target ;        
        public float duration;
        /// <summary>
        /// Instance id of the CurveData_Dll whose axisX, axisY and axisZ curves shape the path.
        /// </summary>
        public int curve;
        /// <summary>
        /// Min and max probe distance. One value per start is picked by lerping with the entity's
        /// nextRandom.
        /// </summary>
        public Vector2 range;
        public int count;
        public TweenWrapMode wrap;

        class Context : BTContext
        {
            internal Vector3 begin;
            internal Vector3 end;
            internal IModelEntity entity;
            internal double start;
            internal CurveData_Dll curve;
            /// <summary>
            /// Physics status saved at start and written back in clear, because the move runs with
            /// the status set to 0.
            /// </summary>
            internal PhysicStatus rvo;

            internal bool  Update(float perc)
            {
                if (perc > 1f)
                {
                    entity.MoveTo(end);
                    clear();
                    return true ;
                }

                var dist = end - begin;



                // x is a sideways offset between axisX min and max. z is progress scaled by the
                // full begin-to-end length: a 10-unit path with axisZ evaluating to 0.5 gives z =
                // 5. The point is then rotated to the path's heading and offset from begin.
                var camberPoint = new Vector3()
                {
                    x = Mathf.Lerp(curve.axisX.min, curve.axisX.max, curve.axisX.curve.Evaluate(perc)),
                    z = dist.magnitude * curve.axisZ.curve.Evaluate(perc),
                };
                camberPoint = camberPoint.Rotate(dist.CalcOrientation());
                camberPoint.x += begin.x;
                camberPoint.z += begin.z;
                // Height is lerped separately, so rise and fall follow axisY independently of the
                // horizontal shape.
                camberPoint.y = Mathf.Lerp(begin.y, end.y, curve.axisY.curve.Evaluate(perc));
                entity.MoveTo(camberPoint);



                return false ;
            }

            void clear()
            {
                if(entity!=null)                
                { 
                    entity.physicStatus = rvo;
                }
                entity = null;
            }

            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx= GetContext<Context >(input );

            ctx.curve = curve.InstanceIdToObject<CurveData_Dll>();
            if (!ctx.curve)
            {
                GlobalLogger.Error("no curve found at: "+curve);
                ctx.status= CompStatus.COMPLETE;
                return;
            }

            var target = new DestinyLocation(this.target, 0);
            if (!target.FindPosition(input, out var pos, out var targetA))
            {
                // Early exits complete without touching the entity, so clear has nothing to
                // restore.
                ctx.status= CompStatus.COMPLETE;
                return;
            }

            var entity = input.host ;
            var navScene = entity.navScene; 
            ctx.begin = entity.position;
            ctx.end = pos;

            if (navScene != null)
            {
                
                    // The direction from the target back toward the host is passed to
                    // TryScreenPassable with a random distance. When the call succeeds, its point
                    // becomes the end.
                    var d = (entity.position - pos).normalized;
                    var dist = Mathf.Lerp(range.x, range.y, entity.nextRandom);
                    Vector3 pass;
                    if (navScene.TryScreenPassable(pos, d, dist, out pass))
                    {
                        ctx.end = pass;
                    }
                    //移动物体
                    if (navScene.dynamic)
                    {
                        ctx.end = navScene.worldToLocal.MultiplyPoint(ctx.end);
                        ctx.begin = navScene.worldToLocal.MultiplyPoint(ctx.begin);
                    }

            }

            // Heading is computed in the same space as begin and end. For a dynamic nav scene it
            // goes through LocalToWorldOrient before being applied to the entity.
            var dir = (ctx.end - ctx.begin).ToVec2().normalized;
            var ori = VectorMath.CalcOrientV2(dir);
            if (navScene != null && navScene.dynamic)
            {
                ori = navScene.LocalToWorldOrient(ori);
            }
            entity.orientation = ori;

   

   

            ctx.entity = entity;          
            ctx.rvo = entity.physicStatus;
            // Physics status is zeroed for the whole move. Context.clear restores the saved value
            // when the move ends or the context is cleaned.
            entity.physicStatus = (PhysicStatus)0;
            ctx.start= input.now;
            ctx.status= CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                if(duration<0.001f)//除0保护
                {
                    duration = 0.001f;
                }
                // Elapsed seconds divided by duration: 0.6 s into a 1.2 s move gives perc 0.5.
                // Values above 1 end the move inside Context.Update.
                var perc = (float) (input.now - ctx.start) / duration;
                if (ctx.Update(perc))
                {
                    ctx.status = CompStatus.COMPLETE;
                }
            }
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }

    }
}
