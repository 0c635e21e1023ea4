/*
 * Turns the host toward a point chosen by mode: the controller's target position, the current
 * target, or the scene's follow target. When the chosen entity is null, the controller's target
 * position is used instead. The node completes at once.
 */
using System;
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.entity;
using game.manager;
using game.physic;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_LookAt : FirefxAction
    {
        // ___ VARS __________________________________________________________________

        public FxLookMode mode;

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );

            IMovable target;
            switch( mode )
            {
                case FxLookMode.TargetPos: target = null; break;
                case FxLookMode.Current:
                    var item = input.host.targets.Get( TargetType.Current );
                    target = item != null ? item : null;
                    break;
                case FxLookMode.Host:
                    var host = SceneCenter.followTarget;
                    target = host != null ? host : null;
                    break;
                // Any other mode throws out of OnStart, so a new FxLookMode value needs a case
                // here.
                default: throw new ArgumentOutOfRangeException();
            }

            var lookAt = target != null ? target.position : input.ctrl.targetPos;
            input.host.LookAt( lookAt );

            ctx.status          = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
