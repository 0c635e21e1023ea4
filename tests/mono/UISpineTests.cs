// A UI Spine animation (dl.UI.UISpine) played from the pool: a loop stopped by its duration and
// given back, then played again on the same pooled instance.
using dl.UI;
using pure.utils.memory;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace tests.mono
{
    [Collection("UnityPlayerLoop")]
    public class UISpineTests
    {
        [Fact]
        public void A_loop_ended_by_its_duration_plays_again_on_the_reused_instance()
        {
            PlayerLoopStandIn.Reset();
            GameObjectPool.ClearPool(LifeMode.LongLife);
            var prefab = new GameObject("spine_fx", typeof(SkeletonGraphic));
            prefab.SetActive(false);
            var go = new GameObject("spine", typeof(RectTransform));
            var spine = go.AddComponent<UISpine>();
            spine.prefab = prefab;
            spine.animName = "idle";
            spine.isLoop = true;
            spine.duration = 0.1f;
            spine.disableOnComplete = true;

            spine.Play();
            var sg = go.GetComponentInChildren<SkeletonGraphic>();
            for (var i = 0; i < 10; i++) PlayerLoopStandIn.Step();
            Assert.False(go.activeSelf);

            go.SetActive(true);
            spine.Play();
            Assert.Same(sg, go.GetComponentInChildren<SkeletonGraphic>());
            var loops = 0;
            sg.AnimationState.Complete += _ => loops++;
            PlayerLoopStandIn.Step();
            Assert.Equal(1, loops);
        }

        // One element's one-shot is cut off by disabling it; the pooled instance then plays for
        // another element, whose one-shot ends as usual and hides it.
        [Fact]
        public void An_instance_given_back_mid_play_serves_the_next_element_alone()
        {
            PlayerLoopStandIn.Reset();
            GameObjectPool.ClearPool(LifeMode.LongLife);
            var prefab = new GameObject("spine_fx", typeof(SkeletonGraphic));
            prefab.SetActive(false);
            UISpine make(string name)
            {
                var spine = new GameObject(name, typeof(RectTransform)).AddComponent<UISpine>();
                spine.prefab = prefab;
                spine.animName = "show";
                spine.disableOnComplete = true;
                return spine;
            }
            var first = make("first");
            var second = make("second");

            first.Play();
            var sg = first.GetComponentInChildren<SkeletonGraphic>();
            first.gameObject.SetActive(false);
            second.Play();
            Assert.Same(sg, second.GetComponentInChildren<SkeletonGraphic>());
            PlayerLoopStandIn.Step();
            Assert.False(second.gameObject.activeSelf);
        }

        // A one-shot that stays shown after it ends is played again: the first instance goes
        // back to the pool, so only one instance stays under the element.
        [Fact]
        public void Playing_again_gives_the_held_instance_back_first()
        {
            PlayerLoopStandIn.Reset();
            GameObjectPool.ClearPool(LifeMode.LongLife);
            var prefab = new GameObject("spine_fx", typeof(SkeletonGraphic));
            prefab.SetActive(false);
            var go = new GameObject("spine", typeof(RectTransform));
            var spine = go.AddComponent<UISpine>();
            spine.prefab = prefab;
            spine.animName = "show";

            spine.Play();
            var sg = go.GetComponentInChildren<SkeletonGraphic>();
            PlayerLoopStandIn.Step();
            spine.Play();
            Assert.Same(sg, go.GetComponentInChildren<SkeletonGraphic>(true));
            Assert.Single(go.GetComponentsInChildren<SkeletonGraphic>(true));
        }
    }
}
