/*
 * Keeps this object's scroll view in step with a data pane: once the pane's inner scroll content
 * exists, this view's content width is set to match it, and from then on each frame copies the
 * pane's float value into this view's horizontal scroll position.
 */
using UnityEngine;
using game.ui;
using pure.ui;

namespace dl.UI
{
    public class FollowDataPane : MonoBehaviour
    {
        public UIDataPane_Dll dataPane;

        private ScrollRect_Dll _scrollRectDll;

        RectTransform _dataPaneRT;

        private void Awake()
        {
            _scrollRectDll = GetComponent<ScrollRect_Dll>();
        }

        private void Start()
        {

        }

        private void Update()
        {
            //已导航栏的大小为参考系
            if (_dataPaneRT == null)
            {
                // Each early return retries on the next frame; once the RectTransform is cached,
                // the width copy is not repeated.
                var paneScroll = dataPane.GetComponentInChildren<ScrollRect_Dll>();
                if (paneScroll == null || paneScroll.content == null)
                {
                    return;
                }
                _dataPaneRT = paneScroll.content
                        .GetComponent<RectTransform>();
                if (_dataPaneRT == null)
                {
                    return;
                }
                var currRT = _scrollRectDll.content.GetComponent<RectTransform>();
                currRT.sizeDelta = new Vector2(_dataPaneRT.sizeDelta.x,currRT.sizeDelta.y);
            }

            // The value is applied as a normalized position, so 0.5 scrolls halfway.
            var value = dataPane.GetComponent<IValueField<float>>().GetValue();
            _scrollRectDll.horizontalNormalizedPosition = value;
        }
    }
}
