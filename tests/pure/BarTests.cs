using mono.ui.controls;
using mono.ui.elements;
using pure.ui;
using pure.utils.memory;
using UnityEngine;
using Xunit;

namespace tests.pure
{
    [Collection("UnityPlayerLoop")]
    public class BarTests
    {
        // hotfix's UIBar draws its Bar prefab; after SetRange(0, 200) a value of 150 fills three quarters of it
        [Fact]
        public void BarShowsTheValueWithinItsRange()
        {
            PlayerLoopStandIn.Reset();
            // The long-life pool is cleared so the prefab is instanced afresh instead of being
            // taken from another test.
            GameObjectPool.ClearPool(LifeMode.LongLife);
            var prefab = new GameObject("bar", typeof(RectTransform), typeof(Bar));
            var go = new GameObject("hp", typeof(RectTransform));
            go.SetActive(false);
            var bar = go.AddComponent<UIBar>();
            bar.prefab = prefab;
            go.SetActive(true);
            // One frame lets the UIBar build its bar before a range is given.
            PlayerLoopStandIn.Step();
            ((IRangeField<float>)bar).SetRange(0, 200);
            bar.value = 150;
            PlayerLoopStandIn.Step();
            // 150 within 0 to 200 is (150 - 0) / 200 = 0.75.
            Assert.Equal(0.75f, bar.normalizedValue, 3);
        }

        // SetValue while an earlier change still animates: the bars stay on the new value
        [Fact]
        public void SetValueStopsARunningTween()
        {
            PlayerLoopStandIn.Reset();
            var go = new GameObject("bar", typeof(RectTransform));
            go.SetActive(false);
            var bar = go.AddComponent<Bar>();
            var over = (RectTransform)new GameObject("over", typeof(RectTransform)).transform;
            var under = (RectTransform)new GameObject("base", typeof(RectTransform)).transform;
            over.SetParent(go.transform, false);
            under.SetParent(go.transform, false);
            bar.overRect = over;
            bar.baseRect = under;
            // Both modes are on, so rises and drops are both animated.
            bar.tweenMode = PBar_Dll.TweenMode.Increase | PBar_Dll.TweenMode.Decrease;
            go.SetActive(true);
            bar.value = 1;
            PlayerLoopStandIn.Step();
            // The frame above has begun animating the change to 1; after 30 more frames the over
            // rect's right anchor must rest on 0.2.
            bar.SetValue(0.2f);
            for (var i = 0; i < 30; i++) PlayerLoopStandIn.Step();
            Assert.Equal(0.2f, over.anchorMax.x, 3);
        }
    }
}
