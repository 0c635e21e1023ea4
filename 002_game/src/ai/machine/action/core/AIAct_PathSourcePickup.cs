/*
 * Builds a PathSourceData record from the model's current position and the blackboard's BB_DESTINY
 * entry. It stores the record under BB_PATH_SOURCE_DATA, the same key AIAct_PathFinder looks up.
 * All work happens in OnStart, and OnUpdate always returns Success.
 */
using game.ai.entity;
using game.ai.machine.vo;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.ai.machine.action.core
{
    /// <summary>
    /// 获取路径的寻径资料
    /// </summary>
    public class AIAct_PathSourcePickup : CpxAction
    {
        protected override void OnStart(CpxInput input,CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE; //立即执行，不播放动画
            Vector3 destiny;
            // The TryGet result is not checked. Destiny is whatever TryGet assigns to its out
            // parameter when the key is absent.
            input.blackboard.TryGet<Vector3>(AIMachineParameter.BB_DESTINY, out destiny);
            var vo = new PathSourceData()
            {
                start = input.GetEntity<IModelEntity>().position,
                destiny = destiny,
            };
            // Set replaces any record from an earlier run, so the start point is always the
            // model's position at this start.
            input.blackboard.Set(AIMachineParameter.BB_PATH_SOURCE_DATA, vo);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input ,CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
