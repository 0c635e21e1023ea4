/*
 * Derives cell rects and an enclosing content rect from hand-placed RectTransform marks. Both
 * properties compute lazily on first read and then return the cached arrays. Nothing in this class
 * clears the cache, so later edits to positioinMarks are not seen.
 */
namespace game.ui
{
	using System;
    using UnityEngine;

    public abstract class GridHandMarkSource_Dll : MonoBehaviour
    {
        [NonSerialized] private Rect _contentSize;
        [NonSerialized] private Rect[] _positionList;

        public Rect[] positionList
        {
            get
            {
                collect_info();
                return _positionList;
            }
        }

        public Rect contentSize
        {
            get
            {
                collect_info();
                return _contentSize;
            }
        }
        
        public RectTransform[] positioinMarks;

        void collect_info()
        {
            // A non-null list means the cache is built; the first read fills both fields at once.
            if (_positionList != null) return;
            // The bounds start at the origin, so the origin is always inside them. For example,
            // marks at (10,-20) and (30,-5) give xMin 0, xMax 30, yMin -20 and yMax 0.
            _contentSize = Rect.zero;
            _positionList = new Rect[positioinMarks.Length];
            for (int i = 0, imax = _positionList.Length; i < imax; i++)
            {
                var trans = positioinMarks[i];
                // Each rect has zero size at the mark's anchoredPosition, and a missing mark
                // becomes Rect.zero at the origin.
                var pos = _positionList[i] = !trans ? Rect.zero : new Rect
                {
                    position = trans.anchoredPosition
                };
                if (_contentSize.xMin > pos.xMin) _contentSize.xMin = pos.xMin;
                if (_contentSize.yMin > pos.yMin) _contentSize.yMin = pos.yMin;
                if (_contentSize.xMax < pos.xMax) _contentSize.xMax = pos.xMax;
                if (_contentSize.yMax < pos.yMax) _contentSize.yMax = pos.yMax;
            }
        }
    }
}
