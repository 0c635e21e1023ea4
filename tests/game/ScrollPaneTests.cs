using System.Linq;
using mono.ui.controls;
using mono.ui.elements;
using pure.ui;
using pure.utils.task;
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
            var pane = DataPanes.Make();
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
