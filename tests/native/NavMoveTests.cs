/*
 * A one-tile nav scene is built from a tile whose stored data is only the magic number. An NPC
 * with speed 4 and RVO data is walked 10 units along x by the RVO move runner. Each 0.1 s step
 * ticks the runner first and then the scene's agent update, and stops once the runner reports done
 * or 10 s have passed.
 */
using System;
using game.ai.entity;
using game.ai.runner;
using game.physic;
using pure.physic;
using UnityEngine;
using Xunit;
using IBullet = global::game.ai.firefx.interfaces.IBullet;

namespace tests.native
{
    // game's RVO move runner asks the nav library for far more than maxSpeed; the library's crowd step
    // moves the agent no faster than maxSpeed
    [Collection("UnityPlayerLoop")]
    public class NavMoveTests
    {
        class Tile : NavTile_Dll { }

        [Fact]
        public void RvoRunnerWalksAtItsSpeedAndStopsAtTheTarget()
        {
            PlayerLoopStandIn.Reset();
            var go = new GameObject("tile");
            go.SetActive(false);
            var tile = go.AddComponent<Tile>();
            tile.storeData = BitConverter.GetBytes(NavTile_Dll.MAGIC);
            using var scene = new TileScene(tile);
            var npc = new NativeEntity { speed = 4, rvo = new RvoData() };
            npc.MoveTo(new Vector3(10, 0, 10));
            var run = MoveRunner_RVO.Get();
            run.Set(npc);
            run.Preset(new[] { new Vector3(20, 0, 10) }, 0);
            run.Enter();
            double t = 0;
            while (!run.Done && t < 10)
            {
                t += 0.1;
                run.Tick(t);
                scene.UpdateAgents(t, new IModelEntity[] { npc }, new IBullet[0], new CollideWall[0]);
            }
            run.Exit();
            // 10 units at speed 4 take 2.5 s, so the loop must end between 2.4 and 2.8 s; an agent
            // moving faster than its speed would finish early.
            Assert.InRange(t, 2.4, 2.8);
            Assert.True(Vector3.Distance(new Vector3(20, 0, 10), npc.position) < 0.5f, npc.position.ToString());
        }
    }
}
