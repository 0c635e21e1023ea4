/*
 * Runs an NPC's call for help as a behaviour node. On start it may first play the model's CallHelp
 * act tree. It then asks the AOI for idle NPCs in the call-help range and sends each one a
 * Message_Help that carries the task's wanted target. OnUpdate ticks the tree and then polls the
 * sent messages. Once no message is still Idle, or when nobody was found at all, goto_investigate
 * hands the NPC back to the task's source. All per-run state sits in the Context, whose Clean
 * exits any act runner that is still playing.
 */
using game.ai.entity;
using game.ai.personality.message;
using game.ai.personality.task;
using game.ai.scenetree;
using game.manager;
using game.mono.range;
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using game.physic;
using pure.utils.memory;
using System;
using UnityEngine;


namespace game.ai.machine
{
    namespace action
    {
        namespace npc
        {
            public sealed class AIAct_CallHelp : CpxAction
            {
                // -----------------------------------------------------------------------
                //
                //                        Context
                //
                // -----------------------------------------------------------------------

                struct aoi_filter : IAOIPredicator<IModelEntity>
                {
                    private IModelEntity _me;
                    private Range_Npc _range;

                    internal aoi_filter(IModelEntity me, Range_Npc range)
                    {
                        _me = me;
                        _range = range;
                    }
                    
                    /// <summary>
                    /// AOI predicate used by call_help. It keeps an entity only if it is active, is
                    /// not the caller, has the Npc bit in entityType, is in Idle or IdleSelected
                    /// mode, and lies within the range measured from the caller's position, so busy
                    /// NPCs never receive a call.
                    /// </summary>
                    public bool Check(IModelEntity en)
                    {
                        if (!en.active || en == _me) return false;
                        if ((en.entityType & EntityType.Npc) == 0) return false;
                       
                        var m = en.mode;
                        if (m != ActionMode.Idle && m != ActionMode.IdleSelected)
                        {
                            return false;
                        }

                        return _range.InRange(en.position, _me.position);
                    }
                }

                /// <summary>
                /// messages stays null while the act tree plays and whenever call_help finds
                /// nobody, and movenext reads null as "nothing to poll yet".
                /// </summary>
                private sealed class Context : RpxContext
                {
                    internal Aux_Npc npc;
                    internal NpcTask_CallHelp task;
                    internal Message_Help[] messages;
                    internal SourceScene action;
                    internal SceneActRunner_Normal runner;
                

                    protected override void Clean()
                    {
                        if (runner != null)
                        {
                            runner.Exit();
                            runner = null;
                        }

                        messages = null;
                        task = null;
                        action = null;
                    }
                }
                //
                // -----------------------------------------------------------------------
                //                     cpx
                // -----------------------------------------------------------------------
                //
                protected override void OnStart(CpxInput input, CpxOutput output)
                {
                    Context ctx = GetContext<Context>(input);
                    IModelEntity model = input.GetEntity<IModelEntity>();

                    ctx.npc = model.data as Aux_Npc;

                    // The model must carry Aux_Npc data and hold a NpcTask_CallHelp as nextTask;
                    // if either is missing the node throws instead of completing.
                    if (ctx.npc == null) throw new Exception(string.Format("{0} Aux_Npc Lost", model.name));

                    ctx.task = ctx.npc.nextTask as NpcTask_CallHelp;
                    if (ctx.task == null) throw new Exception("call help task lost");

                    // 查找关联行为树
                    if (model.actionCollection.TryGet(ActionType.CallHelp,
                            ActionPhase.Normal, out ctx.action) && ctx.action.root != null)
                    {
                        // The tree is used only when a CallHelp entry for the Normal phase exists
                        // and has a root; otherwise control falls through to an immediate
                        // call_help.
                        var scene = ctx.action.root;
                        if (scene == null) throw new Exception("scene act tree lost");

                        ctx.runner = new SceneActRunner_Normal(scene);
                        ctx.runner.SetEntity(model);
                        // The act tree plays before any message is sent. When it completes, the
                        // help call goes out; if nobody was found, the NPC switches to investigate.
                        ctx.runner.completeEvent.AddListener(r =>
                        {
                            remove_tree(ctx);
                            if (call_help(ctx, model))
                                ctx.status = CompStatus.RUNING;
                            else
                                goto_investigate(ctx, model);
                        });

                        ctx.runner.Enter();
                        // While the tree plays, status is RUNING and ctx.messages is still null,
                        // so movenext only ticks the runner.
                        ctx.status = CompStatus.RUNING;
                        return;
                    }

                    // 如果没有查找到树，直接进行求救请求
                    if (call_help(ctx, model))
                        ctx.status = CompStatus.RUNING;
                    else
                        goto_investigate(ctx, model);
                }

                /// <summary>
                /// Exits and drops the act runner. It is called from the tree's own completion
                /// listener, and because movenext ticks only a non-null runner, the finished tree
                /// is not ticked again.
                /// </summary>
                private static void remove_tree(Context ctx)
                {
                    if (ctx.runner != null)
                    {
                        ctx.runner.Exit();
                        ctx.runner = null;
                    }
                }
                
                protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
                {
                    Context ctx = GetContext<Context>(input);
                    IModelEntity model = input.GetEntity<IModelEntity>();
                    
                    movenext(ctx, model, input.now);
                    return ctx.status.Get();
                }

                private static void movenext(
                    Context ctx, IModelEntity model, double now)
                {
                    // Once goto_investigate has set COMPLETE, further updates do nothing.
                    if (ctx.status != CompStatus.RUNING) return;

                    // 步进行为树
                    if (ctx.runner != null)
                    {
                        ctx.runner.Tick(now);
                    }
        
                    // 如果行为树已经结束，检测求救的消息
                    if (ctx.messages == null) return;
                    // The NPC keeps waiting while any receiver's message is still Idle. For
                    // example, statuses Accept, Idle, Deny keep it waiting, and only after all
                    // three leave Idle does it move on; Accept and Deny are treated alike here.
                    var receive_help = true;
                    foreach (var msg in ctx.messages)
                    {
                        if (msg.status == MessageEvent.Status.Idle)
                        {
                            receive_help = false;
                            break;
                        }
                    }
        
                    if (receive_help)
                    {
                        goto_investigate(ctx, model);
                    }
                }

                /// <summary>
                /// 发送求救消息
                /// </summary>
                private static bool call_help(Context ctx, IModelEntity model)
                {
                    // Cleared first so that any early return leaves null and the method reports
                    // false.
                    ctx.messages = null;

                    var aoi = SceneCenter.aoi;
                    // With no AOI service nobody can be reached, and the caller treats that the
                    // same as finding nobody.
                    if (aoi == null) return false;

                    // The list from RecycleListVO is used only inside this using block, so each
                    // entity is stored in a Message_Help before the block ends.
                    using (var lis = default(RecycleListVO<IModelEntity>))
                    {
                        var entities = lis.list;

                        Range_Npc range;
                        // A CallHelp range is required configuration; if it is missing the method
                        // throws rather than returning false.
                        if (!ctx.npc.TryGetRange(NpcRangeUsage.CallHelp, out range))
                        {
                            throw new Exception("no callhelp range setting found");
                        }

                        // The rectangle from the range picks coarse AOI candidates, and aoi_filter
                        // then applies the exact InRange check and the idle and NPC rules.
                        var r = range.GetQTreeDetectRect(model.position);
                        aoi.GetObjectInArea(r, entities,
                            new aoi_filter(model, range));

                        if (entities.Count > 0)
                        {
                            var messages = new Message_Help[entities.Count];
                            var task = ctx.task;
                            for (var i = 0; i < messages.Length; ++i)
                            {
                                // Each receiver gets its own message with the same caller and the
                                // task's wanted target. Notify runs as soon as the message is
                                // stored, and movenext later polls the statuses through
                                // ctx.messages.
                                var msg = new Message_Help
                                {
                                    caller = model,
                                    receiver = entities[i],
                                    wanted = task.wanted,
                                };

                                messages[i] = msg;
                                msg.Notify();
                            }
                    
                            ctx.messages = messages;
                        }

                        // Returns true only when at least one receiver was found. For example,
                        // three idle NPCs in range give three messages and true, while none gives
                        // false.
                        return ctx.messages != null;
                    }
                }

                /// <summary>
                /// 当求救没有发送给任何人或者求救的人都走了，切换任务
                /// </summary>
                private static void goto_investigate(Context ctx, IModelEntity model)
                {
                    // The task's source becomes the NPC's next task and its type becomes the
                    // model's mode. COMPLETE stops all further work in movenext.
                    var next = ctx.task.source;

                    ctx.npc.nextTask = next;
                    model.mode = next.type;
                    ctx.status = CompStatus.COMPLETE;
                }
            }
        }
    }
}
