// Frame-animated body parts (dl.sequence.entity.SeqChildRenderer) of one entity, shown on scene NPC
// instances (hidden until a part shows them), ticked by their ComplexRenderer.
using dl.mono.sequence;
using dl.sequence.entity;
using dl.sequence.scene;
using game.ai.entity;
using game.ai.entity.avatar;
using mono.data;
using pure.ticker;
using pure.utils.mathTools;
using UnityEngine;
using Xunit;

namespace tests.mono
{
    [Collection("UnityPlayerLoop")]
    public class SeqChildRendererTests
    {
        /// <summary>
        /// Builds an inactive NPC instance with a single looping idle state of 8 frames at
        /// frameRate, then activates it and starts it in the scene. It also points the entity's
        /// render slot of the same name at that instance.
        /// </summary>
        static SequenceAnimator part(CharacterEntity e, string name, uint id, int frameRate)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var inst = go.AddComponent<NpcInstance>();
            inst.id = id;
            go.AddComponent<PhysicData>();
            inst.npcData = go.AddComponent<NpcData>();
            var anim = go.AddComponent<SequenceAnimator>();
            anim.asset = new SequenceAsset();
            anim.asset.states = new[] { new SeqState { name = "idle", frameRate = frameRate, loop = true, directions = new[] { new SeqDirection { frames = new SeqFrame[8] } } } };
            go.SetActive(true);
            inst.OnSceneStart();
            // The slot shows a scene instance, found by the HashCode that carries the instance id.
            e.renderCollection[name].main = new RenderSlot { display = (int)RenderDisplay.DisplayInstance, prefab = new HashCode(id, 0, 0, 0) };
            return anim;
        }

        /// <summary>
        /// The child count is given to BeginAdd before the parts are added. The renderer is
        /// returned as an ITicker so that tests can tick it.
        /// </summary>
        static ITicker show(CharacterEntity e, params SeqChildRenderer[] children)
        {
            var r = new ComplexRenderer();
            e.Attach(r);
            r.BeginAdd(children.Length);
            foreach (var c in children) r.Add(c);
            r.EndAdd();
            return r;
        }

        [Fact]
        public void A_part_shown_from_a_scene_npc_takes_the_entity_animation()
        {
            PlayerLoopStandIn.Reset();
            var e = new CharacterEntity();
            var body = part(e, "body", 911, 10);
            // With AnimatorSync, one tick is expected to copy the entity's animation speed of 2
            // onto the part.
            e.animCollection.main.speed = 2f;
            show(e, new SeqChildRenderer { name = "body", setting = ChildRendererSetting.AnimatorSync }).Tick(0);
            Assert.Equal(2f, body.speed);
        }

        [Fact]
        public void The_follow_frame_part_shows_the_frame_the_main_frame_part_shares()
        {
            PlayerLoopStandIn.Reset();
            var e = new CharacterEntity();
            var main = part(e, "body", 921, 10);
            // The wing runs at 1 fps against the body's 10, so on its own clock it would lag
            // behind. The test expects it to show the body's frame anyway.
            var follow = part(e, "wing", 922, 1);
            var ticker = show(e, new SeqChildRenderer { name = "body", frameType = ChildRendererFrameType.MainFrame },
                new SeqChildRenderer { name = "wing", frameType = ChildRendererFrameType.FollowFrame });
            // Twelve ticks, each followed by a 0.1 s player-loop step: 1.2 s in all.
            for (var i = 0; i < 12; i++)
            {
                ticker.Tick(0);
                PlayerLoopStandIn.Step(0.1f);
            }
            // the main part shares its frame on a tick, and the follower shows it on its next update
            var shared = main.frame;
            ticker.Tick(0);
            PlayerLoopStandIn.Step(0.1f);
            Assert.Equal(shared, follow.frame);
        }
    }
}
