/*
 * Makes one entity look at another, each picked by a SkillTarget value: the host, the input's
 * current target or its preset main target. If either resolves to null nothing turns, and the node
 * still completes with Success.
 */
using System;
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.entity;
using game.physic;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_LookAtTarget : FirefxAction
    {
        // ___ VARS __________________________________________________________________

        public SkillTarget me;
        public SkillTarget target;
        
        // ___ METHODS _______________________________________________________________

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );
            
            var meEntity = get_entity( me , input );
            var targetEntity = get_entity( target, input );
            if( meEntity != null && targetEntity != null )
            {
                meEntity.LookAt( targetEntity );
            }

            ctx.status = CompStatus.COMPLETE;
        }

        /// <summary>
        /// Maps a SkillTarget to an entity from the input. Any other value throws
        /// ArgumentOutOfRangeException, which escapes OnStart.
        /// </summary>
        private static IModelEntity get_entity( SkillTarget t , FireFxInput i )
        {
            switch( t )
            {
                case SkillTarget.Self:
                    return i.host;
                case SkillTarget.CurrentTarget:
                    return i.currentTarget;
                case SkillTarget.MainTarget:
                    return i.presetTarget;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
