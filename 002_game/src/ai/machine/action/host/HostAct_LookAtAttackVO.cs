/*
 * Turns the host toward the position of the next queued attack and completes at once. A zero
 * position is treated as unset and leaves the facing unchanged, as does an empty queue.
 */
using game.ai.entity;
using pure.stateMachine.machine;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.mathTools;
using UnityEngine;


namespace game.ai.machine.action.host
{
    /// <summary>
    /// 朝向待释放技能的位置
    /// </summary>
    public class HostAct_LookAtAttackVO : CpxAction
    {
        

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            // Status is set before the early return, so the action completes whether or not the
            // host turns.
            ctx.status = CompStatus.COMPLETE;
            IModelEntity model = input.GetEntity<IModelEntity>();
            var vo = model.attackCollection.next;
            if (vo == null || vo.position == Vector3.zero) return;
            model.LookAt(vo.position);
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
