/*
 * Turns the host to face a target before attacking. It uses the current target or, if there is
 * none, searches the host's sight area for the nearest matching entity. A found target other than
 * the host becomes the controller's preset target, and its position becomes the target position.
 * The node completes at once either way.
 */
using pure.behavior;
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.mono.range;
using pure.database.structure.tree;
using pure.utils.memory;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_CorrectOrient : FirefxAction
    {
        // ___ VARS __________________________________________________________________

        public Relation       relation;
        /// <summary>
        /// Bit mask tested against each candidate's NPC type in find. Candidates whose data is not
        /// an Aux_Npc skip this test.
        /// </summary>
        public NpcType        npcType;
        public SightData      sightData;

        // ___ METHODS _______________________________________________________________

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<DefaultContext>( input );

            var host = input.host;

            var target  = host.targets.Get( TargetType.Current );
            if( target == null )
            {
                target = find( input );
            }

            if( target != null && target != host )
            {
                var ctrl = input.ctrl;
                input.ctrl.presetTarget = target;
                ctrl.targetPos          = target.position;
                host.LookAt( target );
            }

            ctx.status                 = CompStatus.COMPLETE;
        }

        private IModelEntity find( FireFxInput input )
        {
            IModelEntity result = null;
            var          pos    = input.host.position;
            var          me     = input.host;
            // The pooled list is disposed when the using block ends, so only the chosen entity is
            // kept beyond it.
            using( var rvl = new RecycleListVO<IModelEntity>() )
            {
                var list = rvl.list;
                input.SearchTarget( pos ,  input.host.orientation , sightData , relation , false , list );
                if( list.Count == 0 ) return null;

                // The nearest candidate wins by squared distance, and ties keep the first found.
                // For example, candidates at 3 and 4 units give 9 and 16, so the one at 3 is
                // chosen.
                var d = float.PositiveInfinity;
                for( var i = 0 ; i < list.Count ; i++ )
                {
                    var item = list[i];

                    if( item == me ) continue;

                    var npc = item.data as Aux_Npc;

                    if( npc != null )
                    {
                        // A zero AND means none of the candidate's type bits are in npcType, so it
                        // is skipped.
                        if( ( npc.type & npcType ) == 0 ) continue;
                    }
                    
                    var cur = ( item.position - pos ).sqrMagnitude;
                    if( cur < d )
                    {
                        d      = cur;
                        result = item;
                    }
                }
            }

            return result;
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            return BehaviorStatus.Success;
        }
    }
}
