/*
 * Walks an NPC through an investigation made of _task.count legs. The first leg goes to the task's
 * location, and each later leg goes to a random point from the Investigate range around the NPC's
 * current position. While running, each update also checks whether the task's wanted entity can be
 * seen. If it can, the node replaces the next task with an attack on that entity and completes.
 * State lives in the Context, which OnStart starts and OnUpdate ticks.
 */
using System;
using game.ai.entity;
using game.ai.personality.task;
using game.ai.runner;
using game.manager;
using game.mono.range;
using game.physic;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.behavior;
using UnityEngine;


namespace game.ai.machine
{
    namespace action
    {
        namespace npc
        {
            public class AIAct_Investage : CpxAction
            {
                class Context : RpxContext
                {
                    private Aux_Npc _npc;
                    private GotoPositionRunner_RVO _runner;
                    private NpcTask_Investigate _task;
                    private int _count;
                    private Range_Npc _range;
                    private IModelEntity _model;
                    
                    /// <summary>
                    /// Requires Aux_Npc data and an Investigate range and throws without either;
                    /// the first leg starts immediately.
                    /// </summary>
                    internal void Start(IModelEntity model)
                    {
                        _model = model;
                        _npc = model.data as Aux_Npc;

                        if (_npc == null)
                        {
                            throw new Exception(string.Format("{0} Aux_Npc Lost", model.name));
                        }
                        
                        _task = _npc.nextTask as NpcTask_Investigate;
                        _count = 0;

                        if (!_npc.TryGetRange(NpcRangeUsage.Investigate, out _range))
                        {
                            throw new Exception(string.Format("{0} No investigate range setting found", model.name));
                        }

                        status = CompStatus.RUNING;
                        move_next();
                    }

                    internal void Tick(double now)
                    {
                        if (status == CompStatus.RUNING)
                        {   
                            //行进
                            if (_runner != null)
                            {
                                _runner.Tick(now);
                                if (_runner.Done)
                                {
                                    // A finished leg increments _count before move_next picks the
                                    // next target or completes. For example, with a count of 3 the
                                    // NPC visits the location, then two random points, then stops.
                                    _count++;
                                    move_next();
                                }
                            }
                            
                            // The sight check runs after the movement step in the same update,
                            // even if move_next has just completed the node, so a sighting at the
                            // end of the last leg still produces the attack task.
                            if (_npc.sight.InSight(_model, _task.wanted, SightWork.CanSee))
                            {
                                var attack = new NpcTask_Attack { target = _task.wanted };
                                _npc.nextTask = attack;
                                // nextTask now holds the attack task, and the mode is set from the
                                // investigate task's own type.
                                _model.mode = _task.type;
                                status = CompStatus.COMPLETE;
                            }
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
                    
                    private void move_next()
                    {
                        remove_runner();

                        // With a _task.count of zero the node completes without moving at all.
                        if (_count >= _task.count)
                        {
                            status = CompStatus.COMPLETE;
                            return;
                        }
                        
                        var target = _count == 0
                            ? _task.location
                            : _range.GetRandomPosition(_model.position);
                        
                        _runner = GotoPositionRunner_RVO.Get();
                        _runner.Set(_model, target);
                        _runner.Enter();
                        
                    }

                    /// <summary>
                    /// Only the runner is released; the other fields are overwritten by the next
                    /// Start.
                    /// </summary>
                    protected override void Clean()
                    {
                        remove_runner();
                    }
                }
                //
                // -----------------------------------------------------------------------
                //
                //                        Cpx 状态
                //
                // -----------------------------------------------------------------------

                protected override void OnStart(CpxInput input, CpxOutput output)
                {
                    GetContext<Context>(input).Start(input.GetEntity<IModelEntity>());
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
