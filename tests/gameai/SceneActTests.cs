/*
 * Runs single scene acts outside any tree: each is updated as a leaf with hierarchyId 0 on
 * one-node work data, and the test checks the status it returns and what it did to a plain
 * NativeEntity host. Path acts need a scene object, so a helper builds an InstanceIDCollection
 * that maps id 1 to a PathWayPoint and removes it after use. Both Normal and Quick process modes
 * are exercised.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using game.ai.entity;
using game.ai.scenetree;
using mono.scene;
using pure.behavior;
using pure.scene;
using pure.utils.enumeration;
using pure.utils.memory;
using pure.utils.polygen;
using pure.utils.tween;
using UnityEngine;
using Xunit;

namespace tests.gameai
{
    // Scene acts run alone as a tree's leaf, on plain work data, each to the status a parent reads.
    [Collection("UnityPlayerLoop")]
    public class SceneActTests
    {
        /// <summary>
        /// The work data holds one node, matching hierarchyId 0 on every act here; mode defaults to
        /// Normal.
        /// </summary>
        static SceneInput input(ProcessMode mode = ProcessMode.Normal)
        {
            return new SceneInput { workData = new BtWorkData(1), mode = mode };
        }

        [Fact]
        public void Count_on_nav_layer_without_until_success_fails_on_a_mismatch()
        {
            var act = new SceneAct_CountOnNavLayer { hierarchyId = 0, layer = 3, compare = ValueCompareType.Equal,
                count = 1, excludeList = new TargetObject[0] };
            // With nothing set to retry, the act is expected to return Failure on its first
            // update.
            Assert.Equal(BehaviorStatus.Failure, act.Update(input(), new SceneOutput()));
        }

        [Fact]
        public void Dissolve_in_quick_mode_leaves_the_host_at_the_target_visibility()
        {
            var host = new NativeEntity { visible = true };
            var run = input(ProcessMode.Quick);
            run.host = host;
            // In Quick mode one update of a 1 s dissolve is expected to succeed and leave the host
            // hidden.
            Assert.Equal(BehaviorStatus.Success, new SceneAct_Dissovle { hierarchyId = 0, duration = 1 }.Update(run, new SceneOutput()));
            Assert.False(host.visible);
        }

        // A scene's id collection holding a path along +x from the origin under id 1, as a scene
        // prefab holds it.
        static InstanceIDCollection scene_path(params float[] xs)
        {
            PlayerLoopStandIn.Reset();
            var go = new GameObject("scene");
            var path = go.AddComponent<PathWayPoint>();
            path.paths = new List<Vertex>();
            foreach (var x in xs) path.paths.Add(new Vertex { x = x });
            // InstancePair is a private nested type of InstanceIdCollection_Dll. The one-entry
            // array is therefore built through reflection and written into the private _list
            // field.
            var pair = typeof(InstanceIdCollection_Dll).GetNestedType("InstancePair", BindingFlags.NonPublic);
            var list = Array.CreateInstance(pair, 1);
            var one = Activator.CreateInstance(pair);
            pair.GetField("id").SetValue(one, 1);
            pair.GetField("obj").SetValue(one, path);
            list.SetValue(one, 0);
            var ids = go.AddComponent<InstanceIDCollection>();
            typeof(InstanceIdCollection_Dll).GetField("_list", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ids, list);
            return ids;
        }

        [Fact]
        public void Looping_path_stays_running_while_it_waits_for_the_next_leg()
        {
            var ids = scene_path(0, 1);
            // The path is 1 unit long at speed 10, so one leg takes 0.1 s. Two loops with a 1 s
            // interval between them therefore come to about 1.2 s, inside the 2 s the updates
            // cover.
            var act = new SceneAct_Path { hierarchyId = 0, path = 1, speed = 10, wrapMode = TweenWrapMode.Loop, loops = 2, interval = 1 };
            var run = input();
            run.host = new NativeEntity();
            var seen = new List<BehaviorStatus>();
            // 21 updates at now = 0.0, 0.1, … 2.0, all on the same act and work data.
            for (int i = 0; i <= 20; i++)
            {
                run.now = i * 0.1;
                seen.Add(act.Update(run, new SceneOutput()));
            }
            GameObjectUtils.Remove(ids);
            Assert.DoesNotContain(BehaviorStatus.Failure, seen);
            Assert.Equal(BehaviorStatus.Success, seen[seen.Count - 1]);
        }

        [Fact]
        public void Path_with_one_waypoint_fails_and_a_quick_pass_without_a_host_completes()
        {
            var ids = scene_path(0);
            // A single waypoint is expected to fail in both modes, even with a host.
            foreach (var mode in new[] { ProcessMode.Normal, ProcessMode.Quick })
            {
                var run = input(mode);
                run.host = new NativeEntity();
                Assert.Equal(BehaviorStatus.Failure, new SceneAct_Path { hierarchyId = 0, path = 1, speed = 10 }.Update(run, new SceneOutput()));
            }
            GameObjectUtils.Remove(ids);

            ids = scene_path(0, 1);
            var quick = input(ProcessMode.Quick);
            // This input has no host set; with two waypoints the quick pass is still expected to
            // succeed.
            Assert.Equal(BehaviorStatus.Success, new SceneAct_Path { hierarchyId = 0, path = 1, speed = 10 }.Update(quick, new SceneOutput()));
            GameObjectUtils.Remove(ids);
        }

        [Fact]
        public void Look_at_once_turns_and_finishes_while_forever_keeps_tracking()
        {
            var run = input();
            run.host = new NativeEntity();
            var self = new TargetObject { mode = TargetMode.Self };
            // The host looks at itself. Once is expected to end on the first update, while Forever
            // stays Running; each run gets its own fresh input.
            Assert.Equal(BehaviorStatus.Success, new SceneAct_LookAt { hierarchyId = 0, targetObj = self, runMode = RunMode.Once }.Update(run, new SceneOutput()));
            run = input();
            run.host = new NativeEntity();
            Assert.Equal(BehaviorStatus.Running, new SceneAct_LookAt { hierarchyId = 0, targetObj = self, runMode = RunMode.Forever }.Update(run, new SceneOutput()));
        }

        [Fact]
        public void Speak_panel_that_cannot_be_opened_ends_the_act()
        {
            var run = input();
            run.host = new NativeEntity();
            var act = new SceneAct_SpeakPanel { hierarchyId = 0, panel = "NoSuchSpeakPanel" };
            // No panel has this name, and the act is expected to succeed instead of waiting.
            Assert.Equal(BehaviorStatus.Success, act.Update(run, new SceneOutput()));
        }
    }
}
