/*
 * Lays items out in a grid of fixed cells: size cells per row in RowFirst order, or size per
 * column otherwise, separated by itemInterval. calc_content_size and calc_item_row_column share
 * the same division, so content size, row and column agree with placement. CalcItemPos centres
 * each row horizontally, or each column vertically, inside the RectTransform, using the number of
 * items that row actually holds, so a short last line sits centred. Position moves items there and
 * can hand them tween settings.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using pure;
using pure.ui;
using pure.utils.memory;
using pure.utils;
using Object = UnityEngine.Object;
using pure.utils.debug;
using pure.utils.input;
using pure.utils.task;
using pure.utils.tween;

namespace game.ui
{
    /// <summary>
    /// ListLayout中心展示人
    /// 
    /// 所有Item根据path都排列在主要显示区块上, 经常和ScaleLayout配合变化大小和遮罩
    /// </summary>
    public abstract class GridLayoutCentral_Dll : GridLayoutCore
    {
        /// <summary>
        /// 间隔宽度
        /// </summary>
        public Vector2 itemInterval = Vector2.zero;

        /// <summary>
        /// 每排/每行展示的宽度/高度的个数
        /// </summary>
        public int size = 5;

        /// <summary>
        /// 排列方案
        /// </summary>
        public GridPositionPolicy policy = GridPositionPolicy.RowFirst;

        /// <summary>
        /// Cell width and height; itemInterval is added only between cells, never after the last
        /// one.
        /// </summary>
        public float columnWidth;

        public float rowHeight;

        public VerticalPolicy verticalPolicy = VerticalPolicy.Fix;

        public enum VerticalPolicy
        {
            Fix,
            Center
        }

        private RectTransform _rectTransoform;

        /// <summary>
        /// Example: RowFirst, size 5, 12 items, cells 100×50, interval (10,5): 3 rows, width 5×100
        /// + 4×10 = 540, height 3×50 + 2×5 = 160.
        /// </summary>
        static void calc_content_size(GridLayoutCentral_Dll pane, int dataLen, ref Vector2 size)
        {
            if (pane.policy == GridPositionPolicy.RowFirst)
            {
                var c = Mathf.Ceil(dataLen / (float)pane.size);
                size.x = pane.size * pane.columnWidth + pane.itemInterval.x * (pane.size - 1);
                size.y = pane.rowHeight * c + pane.itemInterval.y * (c - 1);
            }
            else
            {
                var c = Mathf.Ceil(dataLen / (float)pane.size);
                size.x = pane.columnWidth * c + pane.itemInterval.x * (c - 1);
                size.y = pane.size * pane.rowHeight + pane.itemInterval.y * (pane.size - 1);
            }
        }

        /// <summary>
        /// Example: size 5 and index 7 give column 2, row 1 in RowFirst, and column 1, row 2
        /// otherwise.
        /// </summary>
        static void calc_item_row_column(GridLayoutCentral_Dll pane, int index, out int col, out int row)
        {
            var policy = pane.policy;
            if (policy == GridPositionPolicy.RowFirst)
            {
                col = index % pane.size;
                row = index / pane.size;
            }
            else
            {
                col = index / pane.size;
                row = index % pane.size;
            }
        }

        /// <summary>
        /// Caches the RectTransform whose rect CalcItemPos centres rows in.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            this._rectTransoform = GetComponent<RectTransform>();
        }

        [Space(10)]
        public bool useTween = false;

        public EaseType easeType = default(EaseType);

        public float tweenDuration = 0.5f;

        public override void Position(ISelectableItem item)
        {
            var pos = this.CalcItemPos(item.index);
            // Tween settings are copied only when the item's useTween differs, so an item whose
            // flag already matches keeps its own ease and duration.
            if (item.useTween != this.useTween)
            {
                item.useTween = this.useTween;
                item.easeType = this.easeType;
                item.tweenDuration = this.tweenDuration;
            }
            item.MoveTo(pos.position);
        }

        public override void CalcColumnRow(ISelectableItem item, int index)
        {
            int col, row;
            calc_item_row_column(this, index, out col, out row);
            item.row = row;
            item.column = col;
        }

        public override void CalcContentSize(Rect v, bool c, ref Vector2 output)
        {
            calc_content_size(this, this.pane.length, ref output);
        }

        public override bool CalcItemVisible(object data, int index, Rect renderRect, bool clipping)
        {
            // CalcItemPos puts lower rows at negative y, so y is flipped before testing overlap
            // with renderRect.
            if (index < 0) return false;
            if (!clipping) return true;
            var rect = CalcItemPos(index);
            rect.y = -rect.y;
            return renderRect.Overlaps(rect);
        }

        public override Rect CalcItemPos(int index)
        {
            var rect = this._rectTransoform.rect;
            var output = new Rect(0, 0, this.columnWidth, this.rowHeight);

            //计算内容区的尺寸 等同于计算内容的坐标
            var content_size = Vector2.zero;
            calc_content_size(this, this.pane.length, ref content_size);

            //由左至右 由上至下
            if (this.policy == GridPositionPolicy.RowFirst)
            {
                var row = (index / this.size); //row
                var col = (index % this.size); //col

                //当前行的项是满行还是缺失
                int leftover = this.pane.length - row * this.size;
                if (leftover > this.size) leftover = this.size; //满行
                // Example: 12 items, size 5, rect width 600, cells 100×50, interval (10,5): row 2
                // holds 2 items spanning 210, so it starts at 195 and index 11 lands at x 305, y
                // -110.
                var contentWidth = leftover * this.columnWidth + (leftover - 1) * this.itemInterval.x;
                var offset_len = (rect.width - contentWidth) * 0.5f;

                output.x = offset_len + col * (this.columnWidth + this.itemInterval.x);
                output.y = -row * (this.rowHeight + this.itemInterval.y);
                if (this.verticalPolicy == VerticalPolicy.Center)
                {
                    // Center shifts every row by half the difference between content height and
                    // rect height.
                    output.y += (content_size.y - rect.height) * 0.5f;
                }
            }
            //由上至下 由左至右
            else
            {
                var col = (index / this.size); //col
                var row = (index % this.size); //row

                //当前行的项是满行还是缺失
                int leftover = this.pane.length - col * this.size;
                if (leftover > this.size) leftover = this.size; //满行
                var contentHeight = leftover * this.rowHeight + (leftover - 1) * this.itemInterval.y;
                var offset_len = (rect.height - contentHeight) * 0.5f;


                // Column-first layout centres each column vertically; verticalPolicy is not
                // applied here.
                output.x = col * (this.columnWidth + this.itemInterval.x);
                output.y = -offset_len - row * (this.rowHeight + this.itemInterval.y);
            }
            return output;
        }
    }
}
