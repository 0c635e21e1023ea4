/*
 * Chooses an attack skill for the host against the entity in the configured target slot. OnStart
 * resets the RandomMode animator value, clears the attack collection, and fails if the slot is
 * empty. It then asks BridgeSkillUtils for a skill; a hit queues an AttackVO aimed at the target
 * and completes. On a miss, the host's AttackIdle scene tree plays while each update retries the
 * skill lookup, and the tree is restarted whenever it finishes.
 */
using UnityEngine;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;
using game.ai.entity;
using game.ai.machine.vo;
using game.ai.scenetree;
using game.lua;
using game.manager;
using game.mono.data;
using game.mono.range;
using game.physic;
using pure.utils.animation;

namespace game.ai.machine.action.npc
{
    public class AIAct_SelectSkill : CpxAction
    {
        public              TargetType target;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            Context           context = GetContext<Context>(input);
            IModelEntity      host    = input.GetEntity<IModelEntity>();
            AnimatorSetJob    job     = default;
            job.SetInt(host, AnimatorType.RandomMode, 0);
            // Clearing first means the collection holds at most the skill chosen by this run.
            host.attackCollection.Clear();
            IModelEntity target      = host.targets.Get(this.target);
            if (target == null) {
                context.status = CompStatus.FAILURE;
                return;
            }

            context.target = target;
            if (tryget_skill(context, host)) {
                context.status = CompStatus.COMPLETE;
            } else {
                // The tree is optional; if the host has none, runner stays null and move_next only
                // retries the skill lookup.
                tryget_tree(host, out context.runner);
                context.status = CompStatus.RUNING;
            }
        }

        private static bool tryget_skill(Context ctx, IModelEntity model)
        {
            Aux_Npc          host = model.data as Aux_Npc;
            // Hosts whose data is not Aux_Npc send -1 as the attack-enter time.
            double enterAttackTime = host?.attackEnterTime ?? -1;
            IModelEntity    target = ctx.target;
            var      info = new SkillRetrieverInfo {
                entityId        = model.id, targetId = target.id, enterAttackTime = enterAttackTime,
                distance        = model.DistanceTo(target),
            };
            // On success the attack is aimed at the target's current position, captured at the
            // moment of selection.
            if (!BridgeSkillUtils.TryGetSkill(info, out AttackVO vo)) return false;
            vo.target   = target;
            vo.position = target.position;
            vo.type     = FireLocation.Target;
            model.attackCollection.Add(vo);
            return true;
        }

        private static void tryget_tree(IModelEntity model, out SceneActRunner_Normal runner)
        {
            runner = null;
            // The lookup requires an AttackIdle action at the Normal phase with a non-null root;
            // otherwise no runner is created.
            if (!model.actionCollection.TryGet(ActionType.AttackIdle, ActionPhase.Normal, out SourceScene source)) return;
            SceneActRoot root = source.root;
            if (root == null) return;
            runner = new SceneActRunner_Normal(root);
            runner.SetEntity(model);
            runner.Enter();
        }

        private static void move_next(Context ctx, CpxInput input)
        {
            IModelEntity model = input.GetEntity<IModelEntity>();
            // Once a skill has been found or the target was missing, updates do nothing further.
            if (ctx.status != CompStatus.RUNING) return;
            if (tryget_skill(ctx, model)) {
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            if (ctx.runner != null) {
                ctx.runner.Tick(input.now);
                // A finished tree is exited and rebuilt from the host's current actions, so the
                // idle behaviour loops while waiting for a skill.
                if (!ctx.runner.Done) return;
                ctx.clear_tree();
                tryget_tree(model, out ctx.runner);
            } else if (model.data is Aux_Npc) {
                model.LookAt(ctx.target);
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            Context ctx = GetContext<Context>(input);
            move_next(ctx, input);
            return ctx.status.Get();
        }

        private sealed class Context : RpxContext
        {
            internal SceneActRunner_Normal runner;
            internal IModelEntity           target;

            internal void clear_tree()
            {
                if (runner == null) return;
                runner.Exit();
                runner = null;
            }

            /// <summary>
            /// Exits any running tree so a recycled context never keeps a live runner.
            /// </summary>
            protected override void Clean()
            {
                clear_tree();
                target = null;
            }
        }
    }
}
