/*
 * Sets the entity up as the host player in one step at start. It initialises scene IO, adds the
 * core data and physics attachments, and sets the host entity type, occlusion on the main shader
 * and the fixed name. It then empties the attack queue. An attachment is added only when none of
 * its interface is present, so entering the action again keeps the existing ones.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.physic;
using pure.stateMachine.machine;
using pure.stateMachine.interfaces;
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;


namespace game.ai.machine.action.host
{
    public class HostAct_InitHost : CpxAction
    {
        

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            SceneIO.Init(model);
            
            // 核心数据
            if (model.GetAttach<IAux_Data>() == null)
            {
                var data = new Aux_Host();
                model.Attach(data);
            }
            // 物理
            if (model.GetAttach<IAuxPhysic>() == null)
            {
                var phy = new Aux_Physic();
                model.Attach(phy);
            }
            model.entityType = EntityType.Host;
            model.shaderCollection.main.occlusion = true;
            model.name = "HostPlayer";
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE;
            // Clearing comes last, so it drops any attack queued before this initialisation.
            model.attackCollection.Clear();
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
