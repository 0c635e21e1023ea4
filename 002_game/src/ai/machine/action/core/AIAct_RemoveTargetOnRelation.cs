/*
 * Watches the target in one slot and clears that slot if the model's relation to the target
 * changes. OnStart records the target and the relation at that moment. The Mode flags decide
 * whether check runs on every update, on stop, or both. The node always reports Running, so only
 * the tree can stop it.
 */
using game.ai.entity;
using game.mediator;
using game.mono.data;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.stateMachine.machine;
using pure.utils;
using pure.utils.mathTools;

namespace game.ai.machine.action.core
{
    public class AIAct_RemoveTargetOnRelation : CpxAction
    {
        /// <summary>
        /// Holds the target and relation captured at start. Clean drops only the target reference.
        /// </summary>
        private sealed class Context : RpxContext
        {
            public IModelEntity target;
            public Relation relation;
            protected override void Clean()
            {
                base.Clean();
                target = null;
            }
        }
        /// <summary>
        /// The values are bit flags. Mode 3 checks both on update and on exit, and mode 0 never
        /// checks.
        /// </summary>
        [System.Flags]
        public enum Mode
        {
            CheckAtUpdate=1,
            CheckAtExit = 2,
        }


        public TargetType type;
        public Mode mode;
        protected override void OnStart(CpxInput input,CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            var model = input.GetEntity<IModelEntity>();
            // With an empty slot, relation stays None and target stays null, so check does nothing
            // for this run.
            ctx.relation = Relation.None;
            ctx.target = model.targets.Get(type);
            if (ctx.target!=null)
            {
                ctx.relation= model.GetRelationTo(ctx.target);
            }
            ctx.status = CompStatus.RUNING;
        }
        /// <summary>
        /// The slot is cleared only when all of these hold: a target was captured, it is not Dead,
        /// the slot still holds that target's id, and the relation now differs from the captured
        /// one. For example, a target that was Enemy at start and is now a different relation gets
        /// its slot cleared. A dead target or one already replaced in the slot is left alone.
        /// </summary>
        private void check(Context ctx,IModelEntity model)
        {
            if (ctx.target == null) return;
            if (ctx.target.mode == ActionMode.Dead) return;
            //检查在槽位的信息是否真实 用于防止直接取替target.
            if (ctx.target.id != model.targets.GetSlot(type))return;
            if (model.GetRelationTo(ctx.target) == ctx.relation) return;
            model.targets.Set(type, (IModelEntity) null);
            // Clearing ctx.target makes later checks in the same run return at once.
            ctx.target = null;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input,CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            var model = input.GetEntity<IModelEntity>();
            if ((mode & Mode.CheckAtUpdate)!=0)
            {
                check(ctx,model);
            }
            return BehaviorStatus.Running;
        }

        protected override void OnStop(CpxInput input,CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            var model = input.GetEntity<IModelEntity>();
            if ((mode & Mode.CheckAtExit) != 0)
            {
                check(ctx, model);
            }
        }
    }
}
