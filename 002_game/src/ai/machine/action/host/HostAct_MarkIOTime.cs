using game.ai.entity;
using pure.stateMachine.machine;
using pure.behavior;
using pure.stateMachine.interfaces;
using pure.database.structure.tree;


namespace game.ai.machine.action.host
{
    /// <summary>
    /// 标记最后IO操作时间
    /// </summary>
    public class HostAct_MarkIOTime : CpxAction
    {
        
        /// <summary>
        /// The time stamp is written only at start. The action then stays Running and does not update
        /// it again.
        /// </summary>
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.RUNING;
            IModelEntity model = input.GetEntity<IModelEntity>();
            model.operation.lastOptTime = model.time;
        }
        

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Running;
        }
    }
}
