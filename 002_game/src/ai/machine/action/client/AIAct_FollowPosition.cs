/*
 * Sets up an entity whose state is driven from server data. On start it completes at once,
 * attaches a server info receiver and a server data attachment, and assigns the configured entity
 * type. Updates always succeed.
 */
using game.ai.auxliliary;
using game.ai.client;
using game.ai.entity;
using game.mono.data;

using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.client {
    public class AIAct_FollowPosition : CpxAction {
        /// <summary>
        /// The entity type written onto the entity when the action starts.
        /// </summary>
        public EntityType type;
        protected override void OnStart(CpxInput input, CpxOutput output) {
            RpxZero ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE;
            ctx.status = CompStatus.COMPLETE;
            IModelEntity en = input.GetEntity<IModelEntity>();
            en.Attach<Aux_ServerInfoReceiver>(new Aux_ServerInfoReceiver());
            en.Attach<Aux_ServerData>(new Aux_ServerData());
            en.entityType = type;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return BehaviorStatus.Success;
        }
    }
}
