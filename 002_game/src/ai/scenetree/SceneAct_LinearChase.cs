/*
 * Moves a runner object, a model entity or a GameObject, in a straight line toward a destination
 * object plus an offset, at a fixed or self-derived speed. OnStart resolves the runner, optionally
 * snaps it to a source point, then resolves the destination and stores its position at start.
 * OnUpdate steps the runner each tick in update_ctx, or jumps it to the end in quick_ctx. With
 * keepFollow the destination is re-read every tick so a moving target is chased; otherwise the
 * start-time position is used. The timing state in Context is reset on pause and resume, so the
 * paused gap never becomes one long step.
 */
using System;
using game.ai.entity;
using game.manager;
using game.mono.mono;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.mathTools;
using UnityEngine;
using Object = UnityEngine.Object;


namespace game.ai.scenetree
{
    public sealed class SceneAct_LinearChase:SceneActBase
    {
        public  TargetObject runner;
        public  TargetObject src;
        /// <summary>
        /// Rotated by the source object's orientation or transform rotation before being added to
        /// its position.
        /// </summary>
        public Vector3 srcOffset;
        public TargetObject dst;
        public Vector3 dstOffset;
        public float speed;
        public bool useSelfSpeed;
        /// <summary>
        /// Stop distance; coming within it after a step completes the move.
        /// </summary>
        public float threshold;
        public OrientMode orient;
        /// <summary>
        /// When true the destination is re-evaluated every tick from the destination object; when
        /// false the position taken at start is kept.
        /// </summary>
        public bool keepFollow;
        
        private class Context:BTContext
        {
            internal object runner;
            internal object destiny;
            internal float speed;
            internal float thresholdSqr;
            internal Vector3 offset;
            /// <summary>
            /// Time of the last step; -1 marks that no step has been timed yet, so the next update
            /// moves zero distance and only sets the clock.
            /// </summary>
            internal double updateTime;

            internal Vector3 endPosition;
            
            internal void Clear(){
                runner = null;
                destiny = null;
            }
            
            protected override void Clean(){
                base.Clean();
                Clear();
            }
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // A missing runner cancels the node; FAILURE is then reported as Success by OnUpdate.
            if (!this.runner.TryGet(input.host, out ctx.runner)) {
                GlobalLogger.Error("no host found");
                ctx.status = CompStatus.FAILURE;
                return;
            }
            // The source is optional: if it resolves, the runner is placed there before the chase
            // begins; otherwise it starts from where it stands.
            if (try_get(src,input.host,srcOffset,out var _,out var source)) {
                move_to(ctx.runner,source);
            }

             if (!try_get(dst,input.host,dstOffset,out ctx.destiny,out var end)) {
                GlobalLogger.Error("no destiny found");
                ctx.status = CompStatus.FAILURE;
                return;
            }

             // Captured once here, so without keepFollow any later movement of the destination
             // object is ignored.
             ctx.endPosition = end;

             ctx.updateTime = -1;
            ctx.offset = dstOffset;
            ctx.thresholdSqr = threshold.Sqr();

            // Self speed is read once at start; later changes to the entity's speed do not affect
            // this run.
            if ( useSelfSpeed && ctx.runner is IModelEntity speedSource) {
                ctx.speed = speedSource.speed;
            }
            else ctx.speed = speed;
            
            ctx.status = CompStatus.RUNING;
        }

        private static void Quick(Context ctx)
        {
            ctx.Clear();
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
             var ctx = GetContext<Context>(input);
             
             if (ctx.status == CompStatus.RUNING) {
                 if (input.mode == ProcessMode.Quick) {
                     quick_ctx(ctx);
                 }
                 else update_ctx(ctx,input);
             }

             if (ctx.status == CompStatus.RUNING && input.mode == ProcessMode.Quick) {
                 Quick(ctx);
             }
             
             return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running: BehaviorStatus.Success;
             
        }

        private void quick_ctx(Context ctx)
        {
            Vector3 destiny;
            if (!keepFollow) {
                destiny = ctx.endPosition;
            }
            else if (!tryget_position(ctx.destiny,ctx.offset,out destiny)) {
                ctx.status = CompStatus.FAILURE;
                return;
            }       
            
            move_to(ctx.runner,destiny);
            ctx.status = CompStatus.COMPLETE;
        }
        
        private void update_ctx(Context ctx,SceneInput input)
        {
            Vector3 destiny;
            if (!keepFollow) {
                destiny = ctx.endPosition;
            }
            else if (!tryget_position(ctx.destiny,ctx.offset,out destiny)) {
                ctx.status = CompStatus.FAILURE;
                return;
            }

            Vector3 position;
            
            if(!tryget_position(ctx.runner,out position)) {
                ctx.status = CompStatus.FAILURE;
                return;
            }
            
            var  pre = ctx.updateTime;
            var  now = input.now;

            if (pre < 0) {
                pre = now;
            }

            // On the first update after start, pre equals now and the interval is 0; an update
            // 0.05 s after the last one gives 0.05.
            var  interval = (float)(now - pre);
           
            ctx.updateTime = now;

            var diff = destiny - position;
            
            // The step is capped at the remaining distance so the runner lands on the destination
            // instead of overshooting: speed 4 and interval 0.05 give 0.2, but with 0.1 left it
            // moves only 0.1.
            var  dis = Mathf.Min(ctx.speed*interval,diff.magnitude);
            diff = diff.normalized *dis;
            
            position += diff;
            
            // Fails when the runner is neither an IModelEntity nor a GameObject.
            if (!move_to(ctx.runner,position)) {
                ctx.status = CompStatus.FAILURE;
                return;
            }
            
            diff = destiny-position;
            var sqrDis = diff.sqrMagnitude;

            // Facing is only updated while more than 0.5 units remain (squared 0.25), so the last
            // stretch keeps the facing it already has.
            if(sqrDis >0.25) set_orient(ctx.runner,diff.normalized);
            
               
            // Distance is measured after the step, so the node completes in the same tick that
            // brings the runner within threshold.
            if (sqrDis <= ctx.thresholdSqr) {
                ctx.status = CompStatus.COMPLETE;
            }
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // Resetting the clock makes the first update after a pause move nothing, instead of
            // covering the whole paused time in one step.
            ctx.updateTime = -1;
        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.updateTime = -1;
        }

        private static bool move_to(object obj, Vector3 to)
        {
            if (obj is IModelEntity model) {
                model.MoveTo(to);
                return true;
            }

            if (obj is GameObject go) {
                go.transform.position = to;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Entities get an orientation value in both 2D and 3D modes; GameObjects turn about the Y
        /// axis in 2D mode or look along dir in 3D mode.
        /// </summary>
        private void set_orient(object obj,Vector3 dir)
        {
            if (obj is IModelEntity entity) {
                switch (orient) {
                    case OrientMode.None:
                        break;
                    case OrientMode.Orient2D:
                    case OrientMode.Orient3D:
                        entity.orientation = dir.CalcOrientation();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }    

            if (obj is GameObject go) {
                switch (orient) {
                    case OrientMode.None:
                        break;
                    case OrientMode.Orient2D:
                        go.transform.rotation = Quaternion.Euler(0,dir.CalcOrientation(),0);
                        break;
                    case OrientMode.Orient3D:
                        go.transform.LookAt(go.transform.position+dir.normalized);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }                
        }

        private static bool tryget_position(object obj, out Vector3 pos)
        {
            if (obj is IMovable move) {
                pos = move.position;
                return true;
            }

            if (obj is GameObject go) {
                pos = go.transform.position;
                return true;
            }

            pos = Vector3.zero;
            return false;            
        }



        /// <summary>
        /// Entities rotate the offset by their orientation and GameObjects by their transform
        /// rotation, so the offset stays relative to the object's facing.
        /// </summary>
        private static bool tryget_position(object obj,Vector3 offset,out Vector3 pos)
        {
            if (obj is IModelEntity entity) {
                pos = offset.Rotate(entity.orientation)+entity.position;
                return true;
            }

            if (obj is GameObject go) {
                pos = go.transform.rotation*offset;
                pos = pos+go.transform.position;
                return true;
            }
            
            pos = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Succeeds only when the target resolves to an IModelEntity or GameObject; otherwise pos
        /// is zero and false is returned.
        /// </summary>
        private static bool try_get(TargetObject target,IModelEntity en ,
        Vector3 offset ,out object runner, out Vector3 pos)
        {
            if (target.TryGet(en, out runner) && tryget_position(runner, offset, out pos)) {
                return true;
            }

            pos = Vector3.zero;
            return false;
        }
    }
}
