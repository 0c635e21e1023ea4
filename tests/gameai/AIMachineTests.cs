using System.Text;
using game.ai.entity;
using game.ai.machine.action.host;
using game.ai.machine.action.npc;
using game.ai.machine.vo;
using game.ai.personality;
using game.ai.personality.core;
using game.ai.personality.task;
using game.ai.scenetree;
using game.manager;
using game.mono.ai;
using game.mono.data;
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
            task.GetType().GetField("count").SetValue(task, 1);
            aux.nextTask = task;
            var player = new NativeEntity { entityType = EntityType.Player };
            player.Attach(new Aux_Npc());
            player.thinkCollection.Set(new[] { new SourceThink { mode = ThinkPhase.ReceiveAlarm, source = new GameObject("think").transform } });
            EntityManager.Add(npc);
            EntityManager.Add(player);
            try
            {
                var act = new AIAct_CallPolice { threshold = 1 };
                var input = new CpxInput { entity = npc, workData = new BtWorkData(1), now = 1 };
                Assert.Equal(BehaviorStatus.Success, act.Update(input, new CpxOutput()));
            }
            finally
            {
                EntityManager.Remove(npc);
                EntityManager.Remove(player);
            }
        }
    }
}
