// A navigation bar that follows a data pane (FollowDataPane): until the pane has built its scroll,
// the bar waits frame by frame, then takes the width of the pane's content.
using System.Collections.Generic;
using dl.UI;
using mono.ui.controls;
using mono.ui.elements;
using UnityEngine;
using Xunit;

namespace tests.mono
{
    [Collection("UnityPlayerLoop")]
    public class FollowDataPaneTests
    {
        /// <summary>
        /// Builds a ScrollView whose content RectTransform has the given width and a height of 40,
        /// parented under the view without keeping world position.
        /// </summary>
        static ScrollView scroll(string name, float width)
        {
            var view = new GameObject(name, typeof(RectTransform));
            var content = new GameObject("content", typeof(RectTransform)).GetComponent<RectTransform>();
            content.SetParent(view.transform, false);
            content.sizeDelta = new Vector2(width, 40);
            var s = view.AddComponent<ScrollView>();
            s.content = content;
            return s;
        }

        [Fact]
        public void Bar_waits_for_the_pane_scroll_then_takes_its_width()
        {
            PlayerLoopStandIn.Reset();
            var errors = new List<string>();
            // Only logged exceptions are collected, so the waiting frames can be checked to raise
            // none while the pane has no scroll yet.
            Application.LogCallback log = (msg, stack, type) => { if (type == LogType.Exception) errors.Add(msg); };
            Application.logMessageReceived += log;
            try
            {
                var pane = new GameObject("pane", typeof(RectTransform)).AddComponent<UIDataPane>();
                var bar = scroll("bar", 100);
                bar.gameObject.AddComponent<FollowDataPane>().dataPane = pane;
                // Two frames pass with no ScrollView under the pane; the bar must keep waiting
                // through them instead of failing.
                PlayerLoopStandIn.Step();
                PlayerLoopStandIn.Step();
                Assert.Empty(errors);

                // Giving the pane a child scroll 300 wide lets the bar's next frame copy that
                // width onto its own content, which started at 100.
                scroll("list", 300).transform.SetParent(pane.transform, false);
                PlayerLoopStandIn.Step();
                Assert.Equal(300f, bar.content.sizeDelta.x);
            }
            finally
            {
                // The handler is removed in finally, so a failing assertion does not leave it
                // attached for later tests.
                Application.logMessageReceived -= log;
            }
        }
    }
}
