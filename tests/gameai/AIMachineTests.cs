/*
 * Drives single machine actions by hand, without a scene. Each test builds a NativeEntity,
 * sometimes with an Aux_Npc and filled collections, then calls Update, Stop or Reset on one act
 * through a CpxInput whose now it sets. The nested types supply what the acts read: tree sources
 * for act and think trees, a think node that picks an attack task, a nav tile and a fixed attack
 * source. Static state that tests share, namely EntityManager's entities and HostTaskManager's
 * queue, is cleared or removed in finally blocks around the steps that use it.
 */
using System.Text;
using game.ai.entity;
using game.ai.machine;
using game.ai.machine.action.host;
using game.ai.machine.action.htask;
using game.ai.machine.action.npc;
using game.ai.machine.vo;
using game.ai.personality;
using game.ai.personality.core;
using game.ai.personality.task;
using game.ai.runner;
using game.ai.scenetree;
using game.manager;
using game.mono.ai;
using game.mono.data;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using pure.stateMachine.machine;
using pure.utils.input;
using UnityEngine;
using XLua;
using Xunit;

namespace tests.gameai
{
    // Actions of an entity's machine, run on plain entities without a scene.
    [Collection("UnityPlayerLoop")]
    public class AIMachineTests
    {
        /// <summary>
        /// Hands out a new SceneActRoot with no children on every call, so any act tree taken from
        /// it plays with nothing in it.
        /// </summary>
        class ActTree : TreeSource<SceneActRoot>
        {
            public override SceneActRoot GetControl() => new SceneActRoot();
        }

        /// <summary>
        /// Returns whatever root the test stores in root, which lets a test decide what the think
        /// tree does.
        /// </summary>
        class ThinkTree : TreeSource<PersonalityRoot>
        {
            internal PersonalityRoot root;
            public override PersonalityRoot GetControl() => root;
        }

        /// <summary>
        /// A concrete subclass that the tests add to a GameObject as the nav tile.
        /// </summary>
        class Tile : NavTile_Dll { }

        /// <summary>
        /// Its only override reports ActionMode.Attack; the received-message test reads that value
        /// back from npc.mode.
        /// </summary>
        class AttackTask : NpcTask
        {
            public override ActionMode type => ActionMode.Attack;
        }

        /// <summary>
        /// A think node that sets a fresh AttackTask as the next task and succeeds on its first
        /// update.
        /// </summary>
        class Decide : PersonalityBase
        {
            protected override void OnStart(PersonalityInput input, PersonalityOutput output) { }

            protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output)
            {
                output.nextTask = new AttackTask();
                return BehaviorStatus.Success;
            }
        }

        /// <summary>
        /// A fixed attack source: range 0 to 1, speed and range multipliers of 1, skill ids of 1,
        /// no fx and no buffs. It only fills the AttackVO below.
        /// </summary>
        class Source : IAttackSource
        {
            public object fxlist => new string[0];
            public float minRange => 0;
            public float maxRange => 1;
            public float animSpeed => 1;
            public float fireRangeMul => 1;
            public int canBreak(IAttackSource other) => 0;
            public int locateMode => 0;
            public string locatePrefab => "";
            public long skillId => 1;
            public int typeSkillId => 1;
            public int fireMode => 0;
            public float getBuffProperty(int type) => 0;
            public void setStyle(int type, string style) { }
        }

        // The only idle one around is a player, who turns the alarm down where it stands: the call
        // ends at once instead of chasing nobody.
        [Fact]
        public void Call_police_ends_when_the_only_one_in_reach_turns_the_alarm_down()
        {
            PlayerLoopStandIn.Reset();
            var npc = new NativeEntity { entityType = EntityType.Npc };
            var aux = npc.Attach(new Aux_Npc());
            // The call's task type is internal to game.
            var task = (NpcTask)System.Activator.CreateInstance(typeof(NpcTask).Assembly.GetType("game.ai.personality.task.NpcTask_CallPolice"), true);
            // The task's public count field is reached through reflection because the type is only
            // known by name; it is set to 1, matching the act's threshold of 1.
            task.GetType().GetField("count").SetValue(task, 1);
            aux.nextTask = task;
            var player = new NativeEntity { entityType = EntityType.Player };
            player.Attach(new Aux_Npc());
            // The player's ReceiveAlarm think source is a bare transform rather than a think tree.
            player.thinkCollection.Set(new[] { new SourceThink { mode = ThinkPhase.ReceiveAlarm, source = new GameObject("think").transform } });
            // Both entities go into the static EntityManager so that the act can find the player;
            // the finally block takes them out so later tests in the collection don't meet them.
            EntityManager.Add(npc);
            EntityManager.Add(player);
            try
            {
                var act = new AIAct_CallPolice { threshold = 1 };
                // BtWorkData is sized by node count. One node is enough here because the act runs
                // alone.
                var input = new CpxInput { entity = npc, workData = new BtWorkData(1), now = 1 };
                Assert.Equal(BehaviorStatus.Success, act.Update(input, new CpxOutput()));
            }
            finally
            {
                EntityManager.Remove(npc);
                EntityManager.Remove(player);
            }
        }

        // An alarm taken: the (empty) Accept tree plays, then the task the think chose is carried out.
        [Fact]
        public void Received_message_runs_the_task_after_the_accept_tree()
        {
            PlayerLoopStandIn.Reset();
            // The NPC starts in ReceiveAlarm mode; the final assert expects Attack, the type of
            // the task that Decide picks.
            var npc = new NativeEntity { mode = ActionMode.ReceiveAlarm };
            var go = new GameObject("npc");
            var think = go.AddComponent<ThinkTree>();
            think.root = new PersonalityRoot();
            think.root.SetChildren(new TreeCore[] { new Decide { hierarchyId = 1 } });
            npc.thinkCollection.Set(new[] { new SourceThink { mode = ThinkPhase.ReceiveAlarm, source = think } });
            // The Accept-phase action for ReceiveAlarm comes from an ActTree, so it plays an empty
            // tree.
            npc.actionCollection.Set(new[] { new SourceScene { mode = ActionType.ReceiveAlarm, phase = ActionPhase.Accept, source = go.AddComponent<ActTree>() } });
            var act = new AIAct_ReceiveMessage { think = ThinkPhase.ReceiveAlarm, action = ActionType.ReceiveAlarm };
            var input = new CpxInput { entity = npc, workData = new BtWorkData(1), now = 1 };

            // A single update is expected to play the accept tree and carry out the chosen task.
            Assert.Equal(BehaviorStatus.Success, act.Update(input, new CpxOutput()));
            Assert.Equal(ActionMode.Attack, npc.mode);
        }

        // An attack is under way and the interval runs out on a frame without fire; a press just
        // after goes on to look its skill up.
        [Fact]
        public void Attack_input_pressed_after_the_interval_reaches_the_skill_lookup()
        {
            PlayerLoopStandIn.Reset();
            LuaManager.Init();
            // require('skill_bridge') gets a module whose tryGetSkillByIO only counts its calls in
            // asked. Returning null for any other path lets the remaining loaders answer it.
            LuaManager.luaState.AddLoader((ref string path) => path == "skill_bridge"
                ? Encoding.UTF8.GetBytes("local b = { asked = 0 } function b.tryGetSkillByIO(io) b.asked = b.asked + 1 end return b")
                : null);
            var host = new NativeEntity();
            // Forcing an attack and then taking it with TryGet leaves the host mid-attack before
            // the act first runs.
            host.attackCollection.Force(new AttackVO(new Source(), true));
            host.attackCollection.TryGet(out _);
            var act = new HostAct_IOAttack { mode = HostAct_IOAttack.Mode.TryAsNoSkill, interval = 1 };
            var input = new CpxInput { entity = host, workData = new BtWorkData(1), now = 10 };
            // The first update at now = 10 has no Fire operation set.
            act.Update(input, new CpxOutput());

            // Fire is pressed down on slot 1 and the clock moves on by half a second before the
            // second update.
            host.operation.Set(OperationCode.Fire, new OperationVO { opcode = OperationCode.Fire, io = IOAction.Down, slot = 1 });
            input.now = 10.5;
            act.Update(input, new CpxOutput());
            // Require returns the module table held by the Lua state, so asked shows how many
            // times C# called the bridge. Exactly one lookup is expected.
            Assert.Equal(1, LuaManager.Require<LuaTable>("skill_bridge").Get<int>("asked"));
        }

        // The act tree of a call for help plays out and no one idle is in reach: the NPC goes on to
        // the investigation the call came from.
        [Fact]
        public void Call_help_after_its_act_tree_with_no_one_in_reach_goes_on_to_investigate()
        {
            PlayerLoopStandIn.Reset();
            var npc = new NativeEntity { entityType = EntityType.Npc, mode = ActionMode.CallHelp };
            var aux = npc.Attach(new Aux_Npc());
            // The task types are internal to game.
            var tasks = typeof(NpcTask).Assembly;
            var investigate = (NpcTask)System.Activator.CreateInstance(tasks.GetType("game.ai.personality.task.NpcTask_Investigate"), true);
            var call = (NpcTask)System.Activator.CreateInstance(tasks.GetType("game.ai.personality.task.NpcTask_CallHelp"), true);
            // The call's source is the investigate task. The asserts expect the NPC to fall back
            // to it, both as nextTask and as mode Investigate.
            call.GetType().GetField("source").SetValue(call, investigate);
            aux.nextTask = call;
            npc.actionCollection.Set(new[] { new SourceScene { mode = ActionType.CallHelp, phase = ActionPhase.Normal, source = new GameObject("npc").AddComponent<ActTree>() } });
            var input = new CpxInput { entity = npc, workData = new BtWorkData(1), now = 1 };

            // No entity is added to EntityManager here, so no one is in reach when the call runs.
            Assert.Equal(BehaviorStatus.Success, new AIAct_CallHelp().Update(input, new CpxOutput()));
            Assert.Equal(ActionMode.Investigate, npc.mode);
            Assert.Same(investigate, aux.nextTask);
        }

        // A walk along a found path is cut off midway: the segment's runner is let go.
        [Fact]
        public void Move_path_stopped_midway_lets_its_segment_runner_go()
        {
            PlayerLoopStandIn.Reset();
            var go = new GameObject("tile");
            go.SetActive(false);
            var tile = go.AddComponent<Tile>();
            tile.layer = 7;
            // The tile's data is only the bytes of MAGIC. The GameObject stays inactive while the
            // tile is filled in, so layer and data are already set when it is activated.
            tile.storeData = System.BitConverter.GetBytes(NavTile_Dll.MAGIC);
            go.SetActive(true);
            try
            {
                var host = new NativeEntity();
                // Matches tile.layer, so the host navigates on that tile.
                host.navLayer = 7;
                host.Attach(new Aux_Npc());
                // The walking runner that the move will take from the pool.
                var walker = MoveRunner_Path3D.Get();
                // Releasing it at once leaves this instance in the pool for HostAct_MovePath to
                // take, which lets the test watch the runner the move uses.
                RunnerPool<MoveRunner_Path3D>.Release(walker);
                var act = new HostAct_MovePath();
                var input = new CpxInput { entity = host, control = new RpxController(), workData = new BtWorkData(1), now = 1 };
                // The destination reaches the act through the blackboard's BB_DESTINY entry: 20
                // units along x from the origin.
                input.blackboard.Set(AIMachineParameter.BB_DESTINY, new Vector3(20, 0, 0));
                Assert.Equal(BehaviorStatus.Running, act.Update(input, new CpxOutput()));
                Assert.False(walker.Done);

                // Stopping mid-walk is expected to mark the taken runner Done.
                act.Stop(input, new CpxOutput());
                Assert.True(walker.Done);
            }
            finally
            {
                // The tile is destroyed even when an assert fails.
                Object.DestroyImmediate(go);
            }
        }

        /// <summary>
        /// Each call makes a fresh act and an input with its own RpxController, work data for one
        /// node and now = 1.
        /// </summary>
        static (HostAct_TaskGoPosition act, CpxInput input) go_position(NativeEntity host)
        {
            var input = new CpxInput { entity = host, control = new RpxController(), workData = new BtWorkData(1), now = 1 };
            return (new HostAct_TaskGoPosition(), input);
        }

        // The host is sent to the point where it already stands: the task is reported done.
        [Fact]
        public void Go_position_to_where_the_host_stands_reports_the_task_done()
        {
            PlayerLoopStandIn.Reset();
            // HostTaskManager's queue is static, so a test starts from an empty queue.
            HostTaskManager.ClearTask();
            var host = new NativeEntity();
            host.MoveTo(new Vector3(3, 0, 4));
            bool? done = null;
            // The target equals the host's position (3, 0, 4), so the task has no distance to
            // cover.
            HostTaskManager.GotoPosition(new Vector3(3, 0, 4));
            HostTaskManager.Peek().Callback(ok => done = ok);
            var (act, input) = go_position(host);

            // The act is expected to succeed, report true to the callback and leave the queue
            // empty, all in one update.
            Assert.Equal(BehaviorStatus.Success, act.Update(input, new CpxOutput()));
            Assert.True(done);
            Assert.True(HostTaskManager.IsEmpty());
        }

        // A go-position task fails on the way: the next task queued behind it is walked to.
        [Fact]
        public void Go_position_after_a_failed_task_takes_the_next_one()
        {
            PlayerLoopStandIn.Reset();
            HostTaskManager.ClearTask();
            try
            {
                var host = new NativeEntity();
                HostTaskManager.GotoPosition(new Vector3(10, 0, 0));
                var failed = HostTaskManager.Peek();
                var (act, input) = go_position(host);
                // The target is 10 units away, so the first update keeps running.
                Assert.Equal(BehaviorStatus.Running, act.Update(input, new CpxOutput()));
                failed.Abort();
                // After Abort the act still ends its own pass with Success.
                Assert.Equal(BehaviorStatus.Success, act.Update(input, new CpxOutput()));
                act.Stop(input, new CpxOutput());
                HostTaskManager.GotoPosition(new Vector3(0, 0, 10));
                // Index 1, because the aborted task still heads the queue at this point and the
                // new task sits behind it.
                var next = HostTaskManager.GetQueue().ToArray()[1];
                // The machine starts the node again on each of its passes.
                for (int i = 0; i < 2; i++)
                {
                    act.Reset(input, new CpxOutput());
                    act.Update(input, new CpxOutput());
                    act.Stop(input, new CpxOutput());
                }
                // After the later passes the aborted task is gone, and the new task heads the
                // queue in the RUNING state.
                Assert.Same(next, HostTaskManager.Peek());
                Assert.Equal(CompStatus.RUNING, next.GetStatus());
            }
            finally
            {
                // Empties the static queue whatever the outcome, so later tests start clean.
                HostTaskManager.ClearTask();
            }
        }
    }
}
