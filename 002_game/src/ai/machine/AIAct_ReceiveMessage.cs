/*
 * Plays a message-response sequence in three steps: an optional lead-in act tree for the Normal
 * phase, a decision from the configured think phase, and then the Accept or the Rejfect tree
 * depending on whether the think returned a task. A step whose tree is missing is skipped and
 * control passes straight on. When the last tree finishes, or when there was none to play, the
 * decided task is executed; if no task came back, the model is set to Idle.
 */
using System;
using game.ai.entity;
using game.ai.personality;
using game.ai.personality.task;
using game.ai.scenetree;
using pure.behavior;
using game.mono.data;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using UnityEngine;


namespace game.ai.machine
{
    namespace action
    {
        namespace npc
        {
            public class AIAct_ReceiveMessage : CpxAction
            {
                /// <summary>
                /// _phase tells movenext which tree just finished. After the lead-in (Prev) the
                /// decision is made; after the result tree (After) the node ends.
                /// </summary>
                private sealed class Context : RpxContext
                {
                    private SourceScene _prev;
                    private SourceScene _yes;
                    private SourceScene _no;

                    private SceneActRunner_Normal _runner;
                    private Phase _phase;
                    private NpcTask _nextTask;
                    private IModelEntity _model;
                    private AIAct_ReceiveMessage _cpx;

                
                    internal void Start(CpxInput input, AIAct_ReceiveMessage cpx)
                    {
                        _model = input.GetEntity<IModelEntity>();
                        _cpx = cpx;
                        status = CompStatus.RUNING;

                        var c = _model.actionCollection;
                        // These lookups may fail and leave the fields null; create_runner treats a
                        // null entry the same as one without a root.
                        c.TryGet(cpx.action, ActionPhase.Normal, out _prev);
                        c.TryGet(cpx.action, ActionPhase.Accept, out _yes);
                        c.TryGet(cpx.action, ActionPhase.Rejfect, out _no);

                        _phase = Phase.Prev;
                        // Without a lead-in tree the decision is made inside Start itself.
                        if (!create_runner(_prev))
                        {
                            think(input.now);
                        }
                    }

                    /// <summary>
                    /// Always disposes of the previous runner first, so at most one tree plays at a
                    /// time. Returns false when there is nothing to play.
                    /// </summary>
                    private bool create_runner(SourceActionCore act)
                    {
                        dispose_tree();

                        if (act == null || act.root == null) return false;

                        var scene = act.root;
                        if (scene == null) return false;
                        _runner = new SceneActRunner_Normal(scene);
                        _runner.SetEntity(_model);
                        _runner.Enter();
                        return true;
                    }
                    
                    internal void Tick(double now)
                    {
                        if (status != CompStatus.RUNING) return;
                        
                        // 先执行播放行为的阶段
                        if (_runner != null)
                        {
                            _runner.Tick(now);

                            // 行为播放完毕
                            if (_runner.Done)
                            {
                                movenext(now);
                            }
                        }
                    }

                    private void think(double now)
                    {
                        var think = _model.thinkCollection;
                        // The configured think phase is mandatory; a model without it throws.
                        if (!think.Contains(_cpx.think))
                        {
                            var msg = 
                                string.Format("{0} require think at phase [{1}]", _model.name, _cpx.think);
                            throw new Exception(msg);
                        }

                        _phase = Phase.After;
                        // A null task means the Rejfect tree plays, otherwise the Accept tree.
                        // Status stays RUNING only while such a tree is actually playing.
                        _nextTask = think.Think(_cpx.think, now);

                        if (_nextTask == null)
                        {
                            status = create_runner(_no) ? CompStatus.RUNING : CompStatus.COMPLETE;
                        }
                        else
                        {
                            status = create_runner(_yes) ? CompStatus.RUNING : CompStatus.COMPLETE;
                        }

                        run_task();
                    }

                    private void run_task()
                    {
                        // The task or Idle mode is applied once no result tree is playing: at
                        // once when none was played, or from movenext when the played one ends.
                        if (status == CompStatus.COMPLETE)
                        {
                            if (_nextTask != null)
                            {
                                _nextTask.Execute(_model);
                            }
                            else
                            {
                                _model.mode = ActionMode.Idle;
                            }
                        }
                    }

                    private void movenext(double now)
                    {
                        dispose_tree();

                        // 对当前行为进行决策并进行后继行为
                        if (_phase == Phase.Prev)
                        {
                            think(now);
                        }
                        else
                        {
                            // Reaching this branch means the result tree has finished, so the node
                            // completes and the decided task is applied.
                            status = CompStatus.COMPLETE;
                            run_task();
                        }
                    }

                    private void dispose_tree()
                    {
                        if (_runner != null)
                        {
                            _runner.Exit();
                            _runner = null;
                        }
                    }
                    
                    /// <summary>
                    /// Drops the tree references; _nextTask, _model and _cpx are overwritten by the
                    /// next Start.
                    /// </summary>
                    protected override void Clean()
                    {
                        dispose_tree();
                        _prev = null;
                        _yes = null;
                        _no = null;
                    }
                
                    private enum Phase
                    {
                        Prev,
                        After,
                    }
                }
                //
                // -----------------------------------------------------------------------
                //
                //                        Cpx 状态
                //
                // -----------------------------------------------------------------------

                public ThinkPhase think;
                /// <summary>
                /// action selects the three trees by phase, and think selects the phase that makes
                /// the decision.
                /// </summary>
                public ActionType action;

                protected override void OnStart(CpxInput input, CpxOutput output)
                {
                    GetContext<Context>(input).Start(input, this);
                }

                protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
                {
                    Context ctx = GetContext<Context>(input);
                    ctx.Tick(input.now);
                    return ctx.status.Get();
                }
            }
        }
    }
}
