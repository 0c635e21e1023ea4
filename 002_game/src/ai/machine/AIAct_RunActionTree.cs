/*
 * Plays the model's act tree for a given ActionType and reports RUNING until the tree is done. A
 * tree that was paused and cached when the node last stopped is resumed instead of restarted. When
 * the tree is missing, IgnoreMode chooses between throwing and reporting failure, success or an
 * endless running state. On stop, a tree whose source has the Cache back mode is paused and cached
 * with the model's position; any other tree is exited.
 */
using System;
using game.ai.entity;
using game.ai.scenetree;
using game.mono.data;
using pure.behavior;
using pure.stateMachine.interfaces;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using UnityEngine;
using game.physic;

namespace game.ai.machine
{
    namespace action
    {
        namespace npc
        {
            public class AIAct_RunActionTree : CpxAction
            {
                /// <summary>
                /// Sets how a missing tree is reported: NotIgnore throws, and the other values map
                /// to FAILURE, COMPLETE and RUNING.
                /// </summary>
                public enum IgnoreMode
                {
                    NotIgnore = 0,
                    FailureAsNone = 1,
                    SuccessAsNone = 2,
                    RunningAsNone = 3,
                }

                private sealed class Context : RpxContext
                {
                    internal SceneActRunner_Normal runner;
                    internal SourceScene source;

                    protected override void Clean()
                    {
                        source = null;
                        runner = null;
                        base.Clean();
                    }
                }
                //
                // -----------------------------------------------------------------------
                //
                //                        Cpx 状态
                //
                // -----------------------------------------------------------------------

                public ActionType mode;
                public IgnoreMode ignore;
                
                protected override void OnStart(CpxInput input, CpxOutput output)
                {
                    Context ctx = GetContext<Context>(input);

                    IModelEntity model = input.GetEntity<IModelEntity>();
                    var acts = model.actionCollection;
                    if (!acts.TryGet(mode, ActionPhase.Normal, out ctx.source))
                    {
                        switch (ignore)
                        {
                            case IgnoreMode.NotIgnore:
                                throw new Exception(string.Format("{0} Act Tree {1} lost",
                                    model.name, mode));
                            case IgnoreMode.FailureAsNone:
                                ctx.status = CompStatus.FAILURE;
                                break;
                            case IgnoreMode.SuccessAsNone:
                                ctx.status = CompStatus.COMPLETE;
                                break;
                            // RUNING with no runner never ends on its own, because move_next
                            // returns early on a null runner; only stopping the node leaves this
                            // state.
                            case IgnoreMode.RunningAsNone:
                                ctx.status = CompStatus.RUNING;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        ctx.status = CompStatus.RUNING;
                        // A cached runner for this source takes precedence over building a new one
                        // from source.root.
                        var record = acts.GetCachedRunner(ctx.source);
                        if (record != null)
                        {
                            resume_tree(ctx, record);
                        }
                        else
                        {
                            start_tree(ctx, model);    
                        }
                        
                    }
                    
                }

                private static void start_tree(Context ctx, IEntity model)
                {
                    
                    var source = ctx.source;

                    // An entry found without a root throws, unlike a missing entry, which
                    // IgnoreMode handles.
                    if (source.root == null)
                    {
                        throw new Exception(string.Format("{0} AI:Run Scene Comp {1} lost",
                            model.name, ctx.source));
                    }

                    ctx.runner = new SceneActRunner_Normal(source.root);
                    ctx.runner.SetEntity(model);
                    ctx.runner.Enter();
                }
                
                /// <summary>
                /// Continues the cached runner from where it was paused; this method does not read
                /// the cached position.
                /// </summary>
                private static void resume_tree(Context ctx, TreeActCache record)
                {
                    ctx.runner = record.runner;
                    ctx.runner.Resume();
                }

                private static void move_next(Context ctx, double now)
                {
                    if (ctx.status != CompStatus.RUNING)
                    {
                        return;
                    }

                    if (ctx.runner == null) return;
                    ctx.runner.Tick(now);

                    // Checked again because ctx.runner can be cleared while Tick runs.
                    if (ctx.runner == null)
                    {
                        return;
                    }

                    // A Done runner is exited and released here, so OnStop never caches a finished
                    // tree.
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
                    move_next(ctx, input.now);
                    return ctx.status.Get();
                }

                private static void remove_runner(Context ctx, IModelEntity model)
                {
                    // 当前挂起行为树
                    if (ctx.runner == null) return;

                    // Without the Cache bit the tree is exited for good. With it, the runner is
                    // paused and stored under its source together with the model's current
                    // position, ready for the next OnStart to resume.
                    bool b = (ctx.source.backMode & BackMode.Cache) == 0;
                    if (b)
                    {
                        ctx.runner.Exit();
                    }
                    else
                    {
                        ctx.runner.Pause();
                        var record = new TreeActCache
                        {
                            position = model.position,
                            runner = ctx.runner
                        };
                        model.actionCollection.CacheRunner(ctx.source, record);
                    }

                    ctx.runner = null;
                }
                
                /// <summary>
                /// Stopping is the point where a tree that is still running is either cached in
                /// suspension or exited.
                /// </summary>
                protected override void OnStop(CpxInput input, CpxOutput output)
                {
                    Context ctx = GetContext<Context>(input);
                    remove_runner(ctx, input.GetEntity<IModelEntity>());
                }
            }
        }
    }
}
