using game.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace tests.unityui
{
    [Collection("UnityPlayerLoop")]
    public class ScrollRectTests
    {
        sealed class SteppedScroll : ScrollRect_Dll
        {
        }

        // a 100x100 view over a 100x300 content whose top sits at the view's top
        static SteppedScroll make()
        {
            var view = new GameObject("view", typeof(RectTransform));
            ((RectTransform)view.transform).sizeDelta = new Vector2(100, 100);
            var content = new GameObject("content", typeof(RectTransform)).GetComponent<RectTransform>();
            content.SetParent(view.transform, false);
            content.anchorMin = content.anchorMax = content.pivot = new Vector2(0, 1);
            content.sizeDelta = new Vector2(100, 300);
            content.anchoredPosition = Vector2.zero;
            var scroll = view.AddComponent<SteppedScroll>();
            scroll.content = content;
            scroll.horizontal = false;
            scroll.stepSize = new Vector2(0, 50);
            return scroll;
        }

        [Fact]
        public void WheelNotchMovesOneStepAndListenersHearTheNewPosition()
        {
            PlayerLoopStandIn.Reset();
            var scroll = make();
            Assert.Equal(1f, scroll.verticalNormalizedPosition, 3);
            float heard = -1;
            scroll.onValueChanged.AddListener(p => heard = p.y);

            // a notch down moves the content up by one step: 50 of the 200 hidden pixels
            scroll.OnScroll(new PointerEventData(null) { scrollDelta = new Vector2(0, -1) });
            Assert.Equal(50f, scroll.content.anchoredPosition.y, 3);
            PlayerLoopStandIn.Step();
            Assert.Equal(0.75f, heard, 3);

            // past the top the content is held inside the view
            scroll.OnScroll(new PointerEventData(null) { scrollDelta = new Vector2(0, 5) });
            Assert.Equal(0f, scroll.content.anchoredPosition.y, 3);
        }
    }
}
