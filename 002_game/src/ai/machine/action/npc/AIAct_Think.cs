/*
 * Runs the host's think collection for one ThinkPhase and executes the NpcTask it returns, if any.
 * The method field selects the behaviour. Once thinks a single time in OnStart and completes.
 * StopIfNoTree completes immediately when the phase is absent and otherwise thinks on every
 * update. RunningIfNotTree always keeps thinking.
 */
using System;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using game.ai.entity;
using game.ai.personality;
using game.ai.personality.task;
using Context = pure.stateMachine.machine.RpxZero;

namespace game.ai.machine.action.npc
{
    public class AIAct_Think : CpxAction
    {
        public ThinkPhase  phase;
        public ThinkMethod method;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var              model = input.GetEntity<IModelEntity>();
            Context          context = GetContext<Context>(input);
            ThinkCollection  group   = model.thinkCollection;
            // The collection is reset on every start, before any Think call.
            group.Reset();
            context.status = CompStatus.RUNING;
            switch (method) {
                case ThinkMethod.StopIfNoTree:    if (!group.Contains(phase)) context.status                                                 = CompStatus.COMPLETE; break;
                case ThinkMethod.RunningIfNotTree: break;
                // Once never reaches OnUpdate's think call because the status is already COMPLETE.
                case ThinkMethod.Once:          think(model, input.now); context.status                                                     = CompStatus.COMPLETE; break;
                // Any other ThinkMethod value throws.
                default:                        throw new ArgumentOutOfRangeException();
            }
        }

        private void think(IModelEntity model, double now)
        {
            NpcTask task = model.thinkCollection.Think(phase, now);
            task?.Execute(model);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            Context context = GetContext<Context>(input);
            // Nothing here moves a running think out of RUNING, so those modes keep thinking until
            // the node is stopped from outside.
            if (context.status == CompStatus.RUNING) {
                var model = input.GetEntity<IModelEntity>();
                think(model, input.now);
            }

            return context.status.Get();
        }
    }
}
