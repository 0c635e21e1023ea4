/*
 * Condition leaf that picks the host, the current target or the preset main target and compares
 * its NPC monster type with a configured one. OnStart resolves the entity, writes FAILURE first
 * and raises it to COMPLETE only when every check passes; OnUpdate replays the stored status.
 */
using System;
using pure.behavior;
using game.ai.firefx.input;
using core = game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.entity;
using pure.utils.enumeration;
using pure.utils.mathTools;

namespace game.ai.firefx.condition
{
    public sealed class FireFxCon_CheckMonsterType : core.FirefxAction
    {
        public SkillTarget target;
        public MonsterType monterType;
        public ValueCompareType compare;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext(input);
            IModelEntity entity;
            switch (target)
            {
                case SkillTarget.Self: entity = input.host; break;
                case SkillTarget.CurrentTarget: entity = input.currentTarget; break;
                case SkillTarget.MainTarget: entity = input.presetTarget; break;
                // A target value outside the three handled cases throws rather than failing
                // quietly.
                default: throw new ArgumentOutOfRangeException();
            }
            
            // FAILURE is set before the early returns, so a null entity, an entity without the Npc
            // bit, or data that is not Aux_Npc all leave the node failed.
            ctx.status = pure.database.structure.tree.CompStatus.FAILURE;
            if (entity == null) return;
            if ((entity.entityType & EntityType.Npc) == 0) return;
            Aux_Npc npcInfo = entity.data as Aux_Npc;
            if (npcInfo == null) return;
            var actual = (int)npcInfo.monsterType;
            var expected = (int)monterType;
            ctx.status = actual.Compare(expected, compare) ? pure.database.structure.tree.CompStatus.COMPLETE : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return GetContext(input).status == pure.database.structure.tree.CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
