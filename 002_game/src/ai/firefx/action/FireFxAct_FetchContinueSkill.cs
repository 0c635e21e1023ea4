/*
 * Asks the skill bridge for a follow-up skill for the host, given its current target and attack
 * entry time. If one is returned, the node aims it and adds it to the host's attack collection. It
 * completes with Success whether or not a skill was fetched.
 */
using pure.behavior;
using UnityEngine;
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.lua;
using game.physic;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using pure.utils.mathTools;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_FetchContinueSkill : FirefxAction
    {
        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );

            var host = input.host;
            var target = host.targets.Get( TargetType.Current );
            var npc  = host.data as Aux_Npc;
            // Hosts whose data is not an Aux_Npc pass -1 as the attack entry time.
            var enterAttackTime = npc != null ? npc.attackEnterTime : -1d;

            var info = new game.ai.machine.vo.SkillRetrieverInfo
            {
                entityId     = host.id ,
                enterAttackTime = enterAttackTime
            };
            if( target != null )
            {
                info.targetId = target.id;
                info.distance = host.DistanceTo( target );
            }
            else
            {
                // With no target, targetId is -1 and distance is left unset.
                info.targetId = -1;
            }

            if( BridgeSkillUtils.FetchContinueSkill( info , out var vo ) )
            {
                if( target != null )
                {
                    vo.position = target.position;
                    vo.target   = target;
                    vo.type     = game.ai.machine.vo.FireLocation.Target;
                }
                else
                {
                    vo.type = game.ai.machine.vo.FireLocation.AssignPosition;
                    // Without a target, the skill fires at the host position plus Vector3.forward
                    // rotated by the host's orientation, a point in front of the host.
                    var dir= VectorMath.Rotate( Vector3.forward , host.orientation );
                    vo.position = host.position + dir;
                }
                host.attackCollection.Add( vo );
            }
            
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
