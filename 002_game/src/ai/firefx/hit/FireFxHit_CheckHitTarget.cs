/*
 * A condition action that classifies input.currentTarget by entity-type and NPC-type flags. It
 * completes when the match result equals check and fails otherwise. OnUpdate maps the stored
 * status to Success or Failure, so check = false inverts the test into "target is not of these
 * kinds".
 */
namespace game.ai.firefx.hit
{
    using game.ai.entity;
    using game.ai.firefx.core;
    using game.ai.firefx.input;
    using pure.behavior;
    using pure.database.structure.tree;

    /// <summary>检测可打击目标</summary>
    public sealed class FireFxHit_CheckHitTarget : FirefxAction
    {
        public EntityType entityType;
        public NpcType npcType;
        public bool check;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            DefaultContext _Context = GetContext<DefaultContext>(input);

            IModelEntity target = input.currentTarget;
            if (target == null)
            {
                // Fails whatever check is set to, so an inverted check still needs a target.
                _Context.status = CompStatus.FAILURE;
                return;
            }

            bool checkMatch = check_target(target);
            _Context.status = (checkMatch == check) ? CompStatus.COMPLETE : CompStatus.FAILURE;
        }

        private bool check_target(IModelEntity en)
        {
            // The target must overlap entityType. An NPC must also carry Aux_Npc data whose type
            // overlaps npcType, and any other matching entity passes. For example, a target
            // flagged Npc whose data is not Aux_Npc returns false.
            if ((en.entityType & entityType) == 0) return false;
            if ((en.entityType & EntityType.Npc) != 0)
            {
                Aux_Npc aux_Npc = en.data as Aux_Npc;
                if (aux_Npc == null) return false;
                return (aux_Npc.type & npcType) != 0;
            }

            return true;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return GetContext<DefaultContext>(input).status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
