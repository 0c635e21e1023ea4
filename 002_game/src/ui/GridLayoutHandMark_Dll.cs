/*
 * Places items at hand-placed rectangles instead of computed ones. The rectangles come either from
 * the RectTransforms of positioinMarks or, in Template mode, from a GridHandMarkSource_Dll on
 * template shifted by templateOffset. They are collected once, on the first enable, and not read
 * again later. Position, visibility and CalcItemPos all look up that one list by item index, and
 * the content size is the bounding box gathered with it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using pure;
using pure.ui;
using pure.utils.memory;
using pure.utils;
using Object = UnityEngine.Object;
using pure.utils.debug;
using pure.utils.input;
using pure.utils.task;

namespace game.ui
{
    /// <summary>
    /// rect可以为negative
    /// 
    /// 从左到右 从上到下
    /// 
    /// 对于滑动容器布局而言... 一定会识别 negative的rect
    /// 
    /// 禁止 FIT
    /// </summary>
    public abstract class GridLayoutHandMark_Dll : GridLayoutCore
    {
        public enum SourceType
        {
            PositionList,
            Template
        }
        public SourceType source = SourceType.PositionList;

        public GameObject template;
        public Vector2 templateOffset;

        public GameObject[] positioinMarks = new GameObject[0];

		private Rect[] _positionList;

		private Rect _contentSize;

		private bool _collected;

        /// <summary>
        /// An index out of range falls back to the first rect, or Rect.zero when the list is empty,
        /// so extra items share the first mark's place.
        /// </summary>
        private static Rect CalcItemPosition(int index, IList<Rect> positionList)
        {
            if (index >= 0 && index < positionList.Count) return positionList[index];
            return positionList.Count > 0 ? positionList[0] : Rect.zero;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.collect_position();
        }

        public override void Position(ISelectableItem item)
        {
            var rect = CalcItemPosition(item.index, this._positionList);
            item.MoveTo(rect.position);
        }

        public override void CalcColumnRow(ISelectableItem item, int index)
        {
        }

        public override void CalcContentSize(Rect v, bool c, ref Vector2 size)
        {
            size = this._contentSize.size;
        }

        public override bool CalcItemVisible(object data, int index, Rect renderRect, bool clipping)
        {
            if (index < 0) return false;
            if (!clipping) return true;
            var rect = CalcItemPosition(index, this._positionList);
            // y is negated before the overlap test so it matches renderRect's orientation.
            rect.y *= -1;
            return renderRect.Overlaps(rect);
        }

        public override Rect CalcItemPos(int index)
        {
            return CalcItemPosition(index, this._positionList);
        }

        /// <summary>
        /// Bounds start as Rect.zero, so they always contain the origin. Example: marks at
        /// (100,-50) sized 80×80 and (-20,10) sized 40×40 give x -20..180 and y -50..50, a content
        /// size of 200×100. A mark without a RectTransform contributes Rect.zero.
        /// </summary>
        void collect_position()
        {
            if (this._collected) return;
            this._collected = true;
            if (this.source == SourceType.PositionList)
            {
                this._contentSize = Rect.zero;
                this._positionList = new Rect[this.positioinMarks.Length];
                for (int i = 0, len = this._positionList.Length; i < len; i++)
                {
                    var rect = this.positioinMarks[i].GetComponent<RectTransform>();
                    var ret = this._positionList[i] = rect ? new Rect(rect.anchoredPosition, rect.rect.size) : Rect.zero;
                    //compute content size
                    if (this._contentSize.xMin > ret.xMin) this._contentSize.xMin = ret.xMin;
                    if (this._contentSize.yMin > ret.yMin) this._contentSize.yMin = ret.yMin;
                    if (this._contentSize.xMax < ret.xMax) this._contentSize.xMax = ret.xMax;
                    if (this._contentSize.yMax < ret.yMax) this._contentSize.yMax = ret.yMax;
                }
            }
            else
            {
                this.copy_template();
            }
        }

        /// <summary>
        /// A missing template or component logs an error and leaves the list and content size
        /// unset. Otherwise each rect is copied with templateOffset added to its position, while
        /// contentSize is taken without the offset.
        /// </summary>
        void copy_template()
        {
            if (!this.template)
            {
                GlobalLogger.Error(this.name + " no template");
                return;
            }
            var comp = template.GetComponent<GridHandMarkSource_Dll>();
            if (!comp)
            {
                GlobalLogger.Error(this.name + " template has not GridLayout_HandMark");
                return;
            }
            this._contentSize = comp.contentSize;
            var list = comp.positionList;
            this._positionList = new Rect[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                var rect = list[i];
                rect.position += this.templateOffset;
                this._positionList[i] = rect;
            }
        }

    }

}
