/*
 * Fades every rendered cell of a pane, staggered by cell index. It steps all cell fades together
 * once per frame and invokes the callback after the last one ends.
 */
namespace game.ui
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using pure.utils.memory;

    [RequireComponent(typeof(IDataPane))]
    public abstract class GridFadeEffect_Dll : GridFadeBase
	{
        /// <summary>
        /// 动画间隔 /s
        /// </summary>
        public float interval = 0;

        /// <summary>
        /// 播放动画
        /// </summary>
        protected override IEnumerator DoFade(IDataPane pane, CellFade_Dll.CellInOut inout, Action call)
        {
            var items = pane.GetRenderItems();
            // Nothing rendered: invokes the callback and returns.
            if (items.Length == 0) { call?.Invoke(); yield break; }
            // The smallest index among rendered cells, so the first visible cell starts with no
            // delay.
            int startIndex = int.MaxValue;
            for (int i = 0; i < items.Length; i++)
            {
                ISelectableItem it = items[i];
                if (it.index < startIndex) startIndex = it.index;
            }
            using (var locker = default(RecycleListVO<IEnumerator>))
            {
                List<IEnumerator> temp = locker.list;
                for (int i = 0; i < items.Length; i++)
                {
                    ISelectableItem it = items[i];
                    // For example, with interval 0.1 and cells at indices 4, 5 and 6, the delays
                    // are 0, 0.1 and 0.2.
                    var delay = (it.index - startIndex) * interval;
                    var e = it.Fade(delay, inout);
                    // The first step runs immediately; a fade that finishes on that step is never
                    // stored.
                    if (e == null || !e.MoveNext()) continue;
                    temp.Add(e);
                }
                // Each pass advances every stored fade once. A finished fade is set to null rather
                // than removed, so indices stay stable during the loop. The loop ends on a pass
                // where nothing is still running.
                while (true)
                {
                    bool all = true;
                    for (int i = 0; i < temp.Count; i++)
                    {
                        var e = temp[i];
                        if (e == null)
                        {
                            continue;
                        }
                        if (e.MoveNext())
                        {
                            all = false;
                            continue;
                        }
                        temp[i] = null;
                    }
                    if (all) break;
                    yield return null;
                }
            }
            call?.Invoke();
        }
    }
}
