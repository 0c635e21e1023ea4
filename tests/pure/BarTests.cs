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
            GameObjectPool.ClearPool(LifeMode.LongLife);
            var prefab = new GameObject("bar", typeof(RectTransform), typeof(Bar));
            var go = new GameObject("hp", typeof(RectTransform));
            go.SetActive(false);
            var bar = go.AddComponent<UIBar>();
            bar.prefab = prefab;
            go.SetActive(true);
            PlayerLoopStandIn.Step();
            ((IRangeField<float>)bar).SetRange(0, 200);
            bar.value = 150;
            PlayerLoopStandIn.Step();
            Assert.Equal(0.75f, bar.normalizedValue, 3);
        }
    }
}
