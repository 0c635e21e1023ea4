/*
 * The tests put players into EntityManager, set a player cap through
 * EntityVisibiltyManager.SetMaxPlayer and call GameTicker.postCallback directly to run one pass,
 * which sets or leaves the Shield flag on each player's Aux_Visibility. The managers and follow
 * target are static, so each test restores the cap to -1 and removes its entities in finally. A
 * third test runs AIAct_AddVisibilityAux once and reads the attachment it leaves on the entity.
 */
using System.Linq;
using dl.entity.impl;
using dl.sequence.entity;
using game.ai.entity;
using game.manager;
using pure.behavior;
using pure.stateMachine.machine;
using pure.ticker;
using UnityEngine;
using Xunit;

namespace tests.mono
{
    // Who is shown when many players share the scene: the player limit set from Lua, applied by the
    // game's ticker, and the visibility a machine gives an entity.
    [Collection("UnityPlayerLoop")]
    public class VisibilityTests
    {
        [Fact]
        public void Ticker_shields_the_players_beyond_the_limit()
        {
            PlayerLoopStandIn.Reset();
            HotfixTicker.Start();
            // Distances are taken from the follow target, which is never moved here, to players at
            // x 12, 4 and 8.
            SceneCenter.followTarget = new CharacterEntity();
            var players = new[] { 12f, 4f, 8f }.Select(x =>
            {
                var e = new CharacterEntity { entityType = EntityType.Player };
                e.MoveTo(new Vector3(x, 0, 0));
                return EntityManager.Add(e);
            }).ToArray();
            EntityVisibiltyManager.SetMaxPlayer(2);
            try
            {
                GameTicker.postCallback();
                // With a cap of 2, the two nearest players at 4 and 8 stay shown, and only the one
                // at 12, first in the array, gets the Shield bit.
                Assert.Equal(new[] { true, false, false }, players.Select(p => (p.GetAttach<Aux_Visibility>().setting & VisibleSetting.Shield) != 0));
            }
            finally
            {
                EntityVisibiltyManager.SetMaxPlayer(-1);
                foreach (var p in players) EntityManager.Remove(p);
                SceneCenter.followTarget = null;
            }
        }

        [Fact]
        public void Ticker_leaves_the_players_as_they_are_without_a_follow_target()
        {
            PlayerLoopStandIn.Reset();
            HotfixTicker.Start();
            // Without a follow target the pass has nothing to measure from, so the Shield setting
            // preset on both players must survive it.
            SceneCenter.followTarget = null;
            var players = new[] { 4f, 8f }.Select(x =>
            {
                var e = new CharacterEntity { entityType = EntityType.Player };
                e.MoveTo(new Vector3(x, 0, 0));
                e.Attach(new Aux_Visibility { setting = VisibleSetting.Shield });
                return EntityManager.Add(e);
            }).ToArray();
            EntityVisibiltyManager.SetMaxPlayer(2);
            try
            {
                GameTicker.postCallback();
                Assert.All(players, p => Assert.Equal(VisibleSetting.Shield, p.GetAttach<Aux_Visibility>().setting));
            }
            finally
            {
                EntityVisibiltyManager.SetMaxPlayer(-1);
                foreach (var p in players) EntityManager.Remove(p);
            }
        }

        [Fact]
        public void Add_visibility_action_hands_its_setting_on()
        {
            var e = new CharacterEntity();
            var act = new AIAct_AddVisibilityAux { setting = VisibleSetting.Hide };
            // One update with a fresh one-slot work data is enough for the action to attach its
            // Hide setting to the entity.
            act.Update(new CpxInput { entity = e, workData = new BtWorkData(1) }, new CpxOutput());
            Assert.Equal(VisibleSetting.Hide, e.GetAttach<Aux_Visibility>().setting);
        }
    }
}
