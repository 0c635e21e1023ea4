/*
 * Marks the host's dead action complete as soon as it starts, clears the entity's attack
 * collection and removes its buffs, then reports Success on every update, so the action finishes
 * right after starting.
 */
using System.Collections.Generic;
using game.ai.entity;
using pure.stateMachine.machine;

namespace game.ai.machine.action.host
{
    public class HostAct_Dead : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;

            var entity = input.GetEntity<IModelEntity>();
            entity.attackCollection.Clear();
            // 去除 debuff
            BuffCollection.Remove(entity);
        }

        protected override pure.behavior.BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return pure.behavior.BehaviorStatus.Success;
        }
    }
}
