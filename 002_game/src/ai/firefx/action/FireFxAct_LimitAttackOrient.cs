/*
 * Limits the direction from the host to the controller's target position to the allowed angles
 * given by supportAngle and angleOffset, then rewrites targetPos along that limited direction.
 * With supportAngle 0 nothing changes.
 */
using pure.behavior;
using game.ai.firefx.core;
using UnityEngine;
using game.ai.firefx.input;
using game.physic;
using pure.database.structure.tree;
using pure.utils.mathTools;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_LimitAttackOrient : FirefxAction
    {
        public int                    supportAngle;
        public float                  angleOffset;

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );
            ctx.status = CompStatus.COMPLETE;

            if( supportAngle != 0 )
            {
                var dir = ( input.ctrl.targetPos - input.host.position );
                var dirV2= dir.ToVec2();
                var angle = VectorMath.CalcOrientV2( dirV2 );

                var newAngle = VectorMath.LimitAngle( angle , supportAngle , angleOffset );
                var newDirV2 = VectorMath.Rotate( Vector2.up , newAngle );
                // targetPos becomes the host position plus the rotated Vector2.up, so only the
                // limited direction is kept, not the original distance.
                input.ctrl.targetPos = newDirV2.ToVec3() + input.host.position;
            }
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
