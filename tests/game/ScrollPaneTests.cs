using System.Linq;
using mono.ui.controls;
using mono.ui.elements;
using mono.ui.grid;
using pure.ui;
using pure.utils.task;
using pure.utils.memory;
using UnityEngine;
using Xunit;

namespace tests.game
{
    [Collection("UnityPlayerLoop")]
    public class ScrollPaneTests
    {
        // hotfix's UIDataPane, 150 px high, over its ScrollView prefab: 20 rows of 40 px in one column
        static (UIDataPane pane, RectTransform content) make()
        {
            PlayerLoopStandIn.Reset();
            GameObjectPool.ClearPool(LifeMode.LongLife);
            var prefab = new GameObject("scroll", typeof(RectTransform));
            var content = new GameObject("content", typeof(RectTransform));
            content.transform.SetParent(prefab.transform, false);
            prefab.AddComponent<ScrollView>().content = (RectTransform)content.transform;
            var go = new GameObject("list", typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(100, 150);
            go.SetActive(false);
            var pane = go.AddComponent<UIDataPane>();
            pane.prefab = prefab;
            var layout = go.AddComponent<GridLayout_Align>();
            layout.size = 1;
            layout.columnWidth = 100;
            layout.rowHeight = 40;
            go.SetActive(true);
            pane.SetList(Enumerable.Range(0, 20).Select(i => (object)("item" + i)).ToList());
            // a frame draws the list, the next one's scroll view reports where it stands
            PlayerLoopStandIn.Step();
            PlayerLoopStandIn.Step();
            return (pane, pane.GetComponentInChildren<ScrollView>().content);
        }

        [Fact]
        public void SetValueScrollsThePane()
        {
            var (pane, content) = make();
            ((IValueField<float>)pane).SetValue(0.5f);
            PlayerLoopStandIn.Step();
            Assert.Equal(325f, content.anchoredPosition.y, 2);
        }

        [Fact]
        public void ScrollToIndexBringsTheItemToTheTop()
        {
            var (pane, content) = make();
            pane.ScrollToIndex(15);
            PlayerLoopStandIn.Step();
            Assert.Equal(600f, content.anchoredPosition.y, 2);
        }
    }
}
