/*
 * Sets an entity up as the locally controlled host player in one step. Start marks the context
 * complete, initialises scene IO for the entity, and adds a host data attachment and a physics
 * attachment only where none exists. It then switches operation to client authority, attaches a
 * server info receiver flagged as host plus a sender, and sets type, occlusion and name. Updates
 * always succeed.
 */
using game.ai.auxliliary;
using game.ai.client;
using game.ai.entity;
using game.mono.data;

using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;


namespace game.ai.machine.action.client {


    public class AIAct_ClientHost : CpxAction {
        protected override void OnStart(CpxInput input, CpxOutput output) {
            RpxZero ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE;
            IModelEntity en = input.GetEntity<IModelEntity>();
            SceneIO.Init(en);
            // The checks are against the interfaces, so an existing data or physics attachment of
            // any implementing type is kept.
            if(en.GetAttach<IAux_Data>() == null) {
                en.Attach<Aux_HostClient>(new Aux_HostClient());
            }
            if(en.GetAttach<IAuxPhysic>() == null) {
                en.Attach<Aux_Physic>(new Aux_Physic());
            }
            en.operation.mode = OperateAuthority.Client;
            en.Attach<Aux_ServerInfoReceiver>(new Aux_ServerInfoReceiver() { isHost = true });
            en.Attach<Aux_ServerInfoSender>(new Aux_ServerInfoSender());
            en.entityType = EntityType.Host;
            en.shaderCollection.main.occlusion = true;
            en.name = "HostPlayer";
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return BehaviorStatus.Success;
        }
    }
}
