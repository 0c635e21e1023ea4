/*
 * Makes an NPC raise an alarm by going to other NPCs one at a time. On start it gathers every
 * other idle entity that can think at ReceiveAlarm and orders them with s_compare from the NPC's
 * position. For each candidate it chases the candidate if it is beyond threshold, plays the
 * CallPolice act tree on arrival when one exists, and sends a Message_Alarm with the task's
 * location. A phase field (Goto, Play, Wait) drives Tick. A Deny, a lost receiver or a failed
 * Notify moves _agentIndex on to the next candidate, while an Accept or running out of candidates
 * completes the node.
 */
using System;
using System.Collections.Generic;
using game.ai.entity;
using game.ai.personality;
using game.ai.personality.message;
using game.ai.personality.task;
using game.ai.runner;
using game.ai.scenetree;
using game.manager;
using pure.behavior;
using game.mono.data;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using game.physic;
using UnityEngine;


namespace game.ai.machine
{
    namespace action
    {
        namespace npc
        {
            public class AIAct_CallPolice : CpxAction
            {
                /// <summary>
                /// Holds all run state and also serves as the ChaseRunner's arrival test and
                /// destination calculator, so the chase always heads for the current candidate's
                /// live position.
                /// </summary>
                class Context : RpxContext, IArriveDeterminat, IDestinyCaculator
                {
                    // -----------------------------------------------------------------------
                    //                     输入数据
                    // -----------------------------------------------------------------------
                    
                    private ChaseRunner _runner;

                    
                    /// <summary>
                    /// Candidates in order of approach. _agentIndex points at the one being handled
                    /// and only ever moves forward.
                    /// </summary>
                    private List<IModelEntity> _agents = new List<IModelEntity>();

                    
                    private NpcTask_CallPolice _task;
                    private Phase _phase;
                    private Aux_Npc _npc;

                    
                    private int _agentIndex;
                    private Message_Alarm _message;
                    private IModelEntity _current;
                    private SceneActRunner_Normal _act;
                    private IModelEntity _model;
                    private AIAct_CallPolice _cpx;

                    /// <summary>
                    /// Called from OnStart. The model must carry Aux_Npc data and hold a
                    /// NpcTask_CallPolice as nextTask, or this throws. With no candidates the node
                    /// completes at once and sends nothing.
                    /// </summary>
                    internal void Start(IModelEntity model, AIAct_CallPolice c)
                    {
                        _model = model;
                        _cpx = c;

                        _npc = model.data as Aux_Npc;
                        if (_npc == null) throw new Exception(string.Format("{0} Aux_Npc Lost", model.name));
                        
                        _task = _npc.nextTask as NpcTask_CallPolice;
                        if (_task == null) throw new Exception("call police task losted");

                        find_agent();

                        if (_agents.Count > 0)
                        {
                            _agentIndex = 0;
                            status = CompStatus.RUNING;
                            move_to_next();
                        }
                        else
                        {
                            status = CompStatus.COMPLETE;
                        }
                    }

                    private void find_agent()
                    {
                        _agents.Clear();
                        // A candidate is any other entity that passes is_invalid's rule (active,
                        // and in Idle or IdleSelected mode) and has a ReceiveAlarm think phase.
                        EntityManager.Foreach<IModelEntity>(a =>
                        {
                            if (a == _model) return;
                            if (is_invalid(a)) return;
                            if (!a.thinkCollection.Contains(ThinkPhase.ReceiveAlarm)) return;

                            _agents.Add(a);
                        });

                        if (_agents.Count > 1)
                        {
                            // s_compare is one static comparer shared by all contexts, so its pos
                            // must be set right before each sort.
                            s_compare.pos = _model.position;
                            _agents.Sort(s_compare);
                        }
                    }

                    private void move_to_next()
                    {
                        remove_runner();

                        while (true)
                        {
                            // The loop stops at whichever limit comes first. For example, with 5
                            // candidates and _task.count of 2, only indices 0 and 1 are tried.
                            // Skipped invalid candidates still use up an index, so the count
                            // limits attempts rather than successful alarms.
                            if (_agentIndex >= _agents.Count 
                                || _agentIndex >= _task.count)
                            {
                                status = CompStatus.COMPLETE;
                                return;
                            }

                            _current = _agents[_agentIndex];
                            if (is_invalid(_current))
                            {
                                ++_agentIndex;
                                continue;
                            }

                            // A candidate already within threshold (inclusive) is alerted on the
                            // spot, with no chase and no act tree. Otherwise a chase runner starts
                            // and Tick takes over in the Goto phase.
                            if (_current.DistanceTo(_model) <= _cpx.threshold)
                            {
                                send_message();
                            }
                            else
                            {
                                _runner = ChaseRunner
                                    .Get()
                                    .Set(_model, _current)
                                    .SetDestinyCalculator(this)
                                    .SetReachCheck(this)
                                    .Set(_cpx.interval, _cpx.threshold, true);
                                    
                                _runner.Enter();
                                _phase = Phase.Goto;
                            }

                            break;
                        }
                    }

                    internal void Tick(double now)
                    {
                        // Once status has left RUNING, every further tick is ignored.
                        if (status != CompStatus.RUNING) return;
                        switch (_phase)
                        {
                            
                            case Phase.Goto:
                                // If the chased candidate becomes inactive or leaves its idle
                                // modes mid-chase, the chase is dropped and the next candidate is
                                // tried.
                                if (is_invalid(_current))
                                {
                                    ++_agentIndex;
                                    move_to_next();
                                    return;
                                }

                                _runner.Tick(now);
                            
                                // Arrival means the runner reports Done or the strict distance
                                // check passes. In either case the act tree is tried first, and
                                // the message goes out directly when there is no tree.
                                if (_runner.Done || _model.DistanceTo(_current) < _cpx.threshold)
                                {
                                    if (!play())
                                    {
                                        send_message();
                                    }
                                }

                                break;
                            
                            case Phase.Play:
                                // This phase only ticks the tree; its completion listener,
                                // on_tree_done, sends the message.
                                if (_act != null) _act.Tick(now);
                                break;
                            
                            case Phase.Wait:

                                // While waiting only activity is checked, so a receiver that
                                // changes mode but stays active is still waited on.
                                if (!_current.active)
                                {
                                    // 如果 NPC 挂了
                                    ++_agentIndex;
                                    move_to_next();
                                    return;
                                }
                                // Accept ends the whole node, Deny moves on to the next candidate,
                                // and Idle keeps waiting; any other status throws.
                                switch (_message.status)
                                {
                                    case MessageEvent.Status.Accept:
                                        status = CompStatus.COMPLETE;
                                        break;
                                    
                                    case MessageEvent.Status.Deny:
                                        ++_agentIndex;
                                        move_to_next();
                                        break;
                                    
                                    case MessageEvent.Status.Idle:
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }

                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        
                    }

                    /// <summary>
                    /// Returns false when no CallPolice tree with a root exists for the Normal
                    /// phase, which lets the caller send the message at once. Otherwise it switches
                    /// to Play and leaves the message to on_tree_done.
                    /// </summary>
                    private bool play()
                    {
                        SourceScene scene;
                        if (!_model.actionCollection.TryGet(ActionType.CallPolice,
                                ActionPhase.Normal,
                                out scene) || scene.root == null)
                        {
                            return false;
                        }

                        _phase = Phase.Play;
                        _act = new SceneActRunner_Normal(scene.root);
                        _act.SetEntity(_model);
                        _act.completeEvent.AddListener(on_tree_done);
                        _act.Enter();
                        return true;
                    }

                    private void on_tree_done(SceneActRunnerBase r)
                    {
                        remove_tree();
                        send_message();
                    }

                    private void remove_tree()
                    {
                        if (_act != null)
                        {
                            _act.Exit();
                            _act = null;
                        }
                    }

                    private void remove_runner()
                    {
                        if (_runner != null)
                        {
                            _runner.Exit();
                            _runner = null;
                        }
                    }

                    /// <summary>
                    /// Exits any chase runner first, because this method is also reached from
                    /// move_to_next's close-range branch and after the act tree, not only from the
                    /// Goto phase.
                    /// </summary>
                    private void send_message()
                    {
                        remove_runner();

                        _message = new Message_Alarm
                        {
                            caller = _model, 
                            location = _task.location,
                            receiver = _current
                        };

                        // A true Notify moves to Wait, where Tick polls _message.status on each
                        // update.
                        if (_message.Notify())
                        {
                            _phase = Phase.Wait;
                        }
                        else
                        {
                            // 消息没有确认的情况下，接着走下一个人
                            ++_agentIndex;
                            move_to_next();
                        }
                    }

                    /// <summary>
                    /// Releases both runners and resets the run state, including the phase back to
                    /// Goto; Clean calls this after the base cleanup.
                    /// </summary>
                    private void clear()
                    {
                        remove_runner();
                        remove_tree();
                        
                        _message = null;
                        _agents.Clear();
                        _agentIndex = 0;
                        _task = null;
                        _npc = null;
                        _phase = Phase.Goto;
                        _model = null;
                        _cpx = null;
                    }
                    protected override void Clean()
                    {
                        base.Clean();
                        clear();
                    }

                    /// <summary>
                    /// A candidate is usable only while it is active and in Idle or IdleSelected
                    /// mode. The same rule filters candidates in find_agent and skips them in
                    /// move_to_next and in the Goto phase.
                    /// </summary>
                    private static bool is_invalid(IModelEntity agent)
                    {
                        if (agent == null || !agent.active) return true;
                        var x = agent.mode;
                        return x != ActionMode.Idle && x != ActionMode.IdleSelected;
                    }

                    /// <summary>
                    /// Arrival test for the ChaseRunner. It uses strict &lt;, while move_to_next's
                    /// close-range check uses &lt;=, so a candidate exactly at threshold is alerted
                    /// without a chase.
                    /// </summary>
                    public bool IsArrive()
                    {
                        return _model.DistanceTo(_current) < _cpx.threshold;
                    }

                    /// <summary>
                    /// The destination is read from the current candidate on every call, so the
                    /// chase follows a moving receiver; the retry argument is not consulted.
                    /// </summary>
                    public Vector3 Caculate(ChaseRetry retry)
                    {
                        return _current.position;
                    }
                }

                private enum Phase
                {
                    Goto,
                    Play,
                    Wait,
                }

                /// <summary>
                /// Shared by every context; find_agent sets its pos before each sort.
                /// </summary>
                private static readonly DistanceComprare s_compare = new DistanceComprare();

                // -----------------------------------------------------------------------
                //
                //                        传参
                //
                // -----------------------------------------------------------------------
                
                public float interval;
                /// <summary>
                /// Used both for the close-range shortcut and as the arrival distance; interval is
                /// passed to the ChaseRunner as it is.
                /// </summary>
                public float threshold;
                
                //
                // -----------------------------------------------------------------------
                //                     cpx
                // -----------------------------------------------------------------------
                //
                protected override void OnStart(CpxInput input, CpxOutput output)
                {
                    Context ctx = GetContext<Context>(input);
                    IModelEntity model = input.GetEntity<IModelEntity>();
                    ctx.Start(model, this);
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
