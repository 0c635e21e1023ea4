/*
 * Dashes the host along a straight line over time by driving a RushRunner kept in the per-run
 * Context. OnStart picks a random distance and angle from the configured ranges, optionally scales
 * the distance by a buff property, and enters the runner. OnUpdate ticks it with the current time
 * scale until it reports done, then exits it and succeeds.
 */
using pure.behavior;
using UnityEngine;
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.runner;
using game.physic;
using pure.database.structure.tree;
using pure.ticker;
using pure.utils.mathTools;
using pure.utils.tween;
using pure.utils.timeScale;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 直线位移
    /// </summary>
    public sealed partial class FireFxAct_Move : FirefxAction
    {
        // ___ VARS __________________________________________________________________

        // 时间
        public float        duration;
        public TimeScaleType durationScaleType;

        // 类型，包括：线性匀速、快入（逐渐变慢）、慢入刹车（由慢到快再变慢）
        public EaseType     ease;

        // 距离
        public Vector2      range;

        public Vector2      angles;

        public int          collideBuffId;
        public RushRunner.Mode    mode;
        public BuffPropertySource      source;

        // ___ METHODS _______________________________________________________________

        private class Context : BTContext
        {
            /// <summary>
            /// One runner per context, reused across runs. Clean calls Exit so the runner is exited
            /// even when a run is cleaned up before it finishes.
            /// </summary>
            internal readonly RushRunner runner
                = new RushRunner( );
            protected override void Clean()
            {
                base.Clean();
                this.runner.Exit();
            }
        }

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<Context>( input );

            var host= input.host;
            var start = host.position;

            // 计算距离
            var distance = Mathf.Lerp( range.x , range.y , host.nextRandom );

            // 战斗属性
            if( ( source & BuffPropertySource.Buff ) != 0 )
            {
                // 注意，这里是线性叠加，即：1 + X + Y = 1 + (X + Y)
                var buffDist = input.fxSource.getBuffProperty( 8 );
                // For example, range (2,4) with random 0.5 gives 3, and a buff value of 0.2 makes
                // it 3 * 1.2 = 3.6.
                distance *= 1f + buffDist;
            }

            // 计算角度
            var angle = Mathf.Lerp( angles.x , angles.y , host.nextRandom ) + host.orientation;
            // The angle is an offset from the host's facing, so angles (0,0) dash straight ahead
            // by the chosen distance.
            var end = start + VectorMath.Rotate( Vector3.forward , angle ) * distance;

            // 开始计算
            ctx.runner
                .SetEntity( host )
                .SetBuff( collideBuffId )
                .SetPosition( start , end )
                .SetPotentialTargets( input.potentialTargets )
                .SetCollide( mode )
                .SetTime( duration , durationScaleType )
                .Enter( input.now );

            // The runner can already be done after Enter. In that case it is exited and the node
            // completes here without waiting for an update.
            if( ctx.runner.isDone )
            {
                ctx.runner.Exit();
                ctx.status = CompStatus.COMPLETE;
            }
            else
            {
                ctx.status = CompStatus.RUNING;
            }
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<Context>( input );

            if( ctx.status == CompStatus.RUNING )
            {
                ctx.runner.Tick( input.now , input.GetTimeScale() );
                if( ctx.runner.isDone )
                {
                    ctx.runner.Exit();
                    ctx.status = CompStatus.COMPLETE;
                }
            }
            return ( ctx.status == CompStatus.RUNING ) ? BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}
