/*
 * Moves the host toward its current target with a steering model. OnStart fills a per-run Context
 * with the host position, a randomized starting velocity and the target. Each OnUpdate advances a
 * simulated position by the elapsed time and moves the host there. The run completes when that
 * position comes within arriveThreshhold of the target or when maxDuration has passed, and Success
 * is reported from then on.
 */
using pure.behavior;
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.physic;
using pure.database.structure.tree;
using pure.utils.mathTools;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_ChaseMove : FirefxAction
    {
        /// <summary>
        /// Per-run state. Clean resets the motion values and the target but not targetPosition,
        /// which OnStart overwrites anyway.
        /// </summary>
        private class Context : BTContext
        {
            internal Vector3 velocity;
            internal Vector3 steeringForce;
            internal Vector3 position;
            internal double  prevTime;
            internal double  dueTime;
            internal IModelEntity target;
            internal Vector3 targetPosition;

            protected override void Clean()
            {
                base.Clean();
                velocity      = Vector3.zero;
                steeringForce = Vector3.zero;
                position      = Vector3.zero;
                prevTime      = 0;
                dueTime       = 0;
                target        = null;
            }

            /// <summary>
            /// Follows the live target while it is active and otherwise uses the position recorded
            /// at start, so the chase keeps a destination if the target goes inactive.
            /// </summary>
            internal Vector3 GetPosition()
            {
                if( target != null && target.active )
                {
                    return target.position;
                }

                return targetPosition;
            }
        }

        public Vector3                velocityOffset;
        public Vector3                velocityMax;
        public Vector3                velocityMin;
        public float                  speed;
        public float                  maxSpeed;
        public float                  maxForce;
        public float                  arriveThreshhold;
        public float                  mass;
        public float                  maxDuration;
        public OrientMode             orientMode;
        public TimeScaleType          speedScaleType;

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<Context>( input );

            var host= input.host;

            ctx.position = host.position;

            // Blends velocityMin toward velocityMax by the host's random value. For example, min
            // (0,0,0), max (0,0,4) and random 0.5 give (0,0,2) before velocityOffset is added.
            var v     = Vector3.Lerp( velocityMin , velocityMax , input.host.nextRandom );
            v += velocityOffset;
            ctx.velocity = v;

            ctx.target  = host.targets.Get( TargetType.Current );
            ctx.targetPosition = ctx.target != null ? ctx.target.position : input.ctrl.targetPos;
            
            ctx.dueTime = input.now + maxDuration;
            ctx.prevTime = input.now;
            
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<Context>( input );

            if( ctx.status == CompStatus.RUNING )
            {
                calc( input.now - ctx.prevTime , input , ctx );
                ctx.prevTime = input.now;

                // The duration check runs after calc, so the step that passes dueTime still moves
                // the host once.
                if( input.now > ctx.dueTime ) ctx.status = CompStatus.COMPLETE;
            }

            return ( ctx.status == CompStatus.RUNING ) ? BehaviorStatus.Running : BehaviorStatus.Success;
        }

        private void calc( double delta , FireFxInput input , Context ctx )
        {
            seek( delta , input , ctx );
            input.host.MoveTo( ctx.position );

            if( ( ctx.position - ctx.GetPosition() ).magnitude < arriveThreshhold )
            {
                ctx.status = CompStatus.COMPLETE;
            }
        }

        private void seek( double delta , FireFxInput input , Context ctx )
        {
            var speedScale = input.GetTimeScale().GetScale( speedScaleType );
            var s = (float)delta * speedScale;
            // The desired change is full speed toward the target minus the current velocity. It
            // accumulates in steeringForce across frames, which is then capped to maxForce and
            // divided by mass.
            var desiredVelocity = ( ctx.GetPosition() - ctx.position ).normalized * maxSpeed - ctx.velocity;
            ctx.steeringForce           += desiredVelocity;
            ctx.steeringForce           = VectorMath.Truncate( ctx.steeringForce , maxForce );
            ctx.steeringForce           /= mass;
            // Velocity and position are both integrated with the delta scaled by speedScaleType,
            // so a scale of 0 freezes movement for that frame.
            var distPos = ctx.steeringForce * s;
            ctx.velocity                += distPos;
            ctx.velocity                = VectorMath.Truncate( ctx.velocity , maxSpeed );
            var dist = ctx.velocity * s;
            ctx.position += dist;
        }
    }
}
