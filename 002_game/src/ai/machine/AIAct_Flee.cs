/*
 * Runs an NPC's flee behaviour. On start it first asks the Flee think phase for a task; if one
 * comes back, it executes that task and completes. Otherwise it asks the NPC's escape group for a
 * position, using the NpcTask_Flee's awayfrom position and minDistance, and walks there with an
 * RVO goto runner, completing once the runner is done. With no group or no position found, the NPC
 * is switched to Back mode and the node completes.
 */
using System;
using game.ai.entity;
using game.ai.personality;
using game.ai.personality.task;
using game.ai.runner;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.behavior;
using game.mono.data;
using game.mono.mono;
using UnityEngine;


namespace game.ai.machine
{
    namespace action
    {
        namespace npc
        {
            public class AIAct_Flee : CpxAction
            {
                /// <summary>
                /// Holds only the goto runner; Clean exits it if the node is stopped mid-run.
                /// </summary>
                private sealed class Context : RpxContext
                {
                    internal GotoPositionRunner_RVO runner;
                
                    protected override void Clean()
                    {
                        if (runner != null)
                        {
                            runner.Exit();
                            runner = null;
                        }
                    }
                }
                //
                // -----------------------------------------------------------------------
                //
                //                        传参
                //
                // -----------------------------------------------------------------------
                
                public float minDistance;
                public float threshold;
                
                //
                // -----------------------------------------------------------------------
                //                     cpx
                // -----------------------------------------------------------------------
                //
                protected override void OnStart(CpxInput input, CpxOutput output)
                {
                    IModelEntity model = input.GetEntity<IModelEntity>();
                    Context ctx = GetContext<Context>(input);

                    Aux_Npc npc;
                    // Completes at once when the model has no Aux_Npc data, or when flee() has
                    // already handed control to a task from the think phase. Only after that is
                    // the NpcTask_Flee required.
                    if ((npc = model.data as Aux_Npc) == null || flee(model, input.now))
                    {
                        ctx.status = CompStatus.COMPLETE;
                        return;
                    }
                    var e = npc.nextTask as NpcTask_Flee;
                    if (e == null)
                    {
                        throw new Exception("flee task is lost");
                    }

                    var group = npc.escapeGroup;
                    // group must evaluate to true before it is asked for a position; a failed
                    // lookup falls back to Back mode.
                    if (group && group.TryGetEscapePosition(e.awayfrom.position, minDistance, out var position))
                    {
                        ctx.runner = GotoPositionRunner_RVO.Get();
                        ctx.runner.Set(model, position);
                        ctx.runner.Enter();
                        ctx.status = CompStatus.RUNING;
                    }
                    else
                    {
                        model.mode = ActionMode.Back;
                        ctx.status = CompStatus.COMPLETE;
                    }
                }

                /// <summary>
                /// Returns true only when the Flee think phase yields a task, which is executed on
                /// the model right away.
                /// </summary>
                private static bool flee(IModelEntity model, double now)
                {
                    var task = model.thinkCollection.Think(ThinkPhase.Flee, now);
                    if (task != null)
                    {
                        task.Execute(model);
                        return true;
                    }

                    return false;
                }

                /// <summary>
                /// A runner exists only when OnStart set RUNING, so this guard also keeps the
                /// runner access valid. When the runner is Done it is exited and cleared before
                /// completing, leaving nothing for Clean to exit.
                /// </summary>
                private static void tick(Context ctx, CpxInput input)
                {
                    if (ctx.status != CompStatus.RUNING)
                    {
                        return;
                    }
                    ctx.runner.Tick(input.now);
                    if (ctx.runner.Done)
                    {
                        ctx.runner.Exit();
                        ctx.runner = null;
                        ctx.status = CompStatus.COMPLETE;
                    }
                }
                protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
                {
                    Context ctx = GetContext<Context>(input);
                    tick(ctx, input);
                    return ctx.status.Get();
                }
            }
        }
    }
}
