/*
 * Spreads cells evenly over the component's RectTransform rect. The gap between cells is the
 * leftover space divided by the number of gaps, computed for each cell. Only Position and
 * CalcColumnRow do real work. CalcContentSize and CalcItemPos throw, and every cell counts as
 * visible. The rect is cached in OnEnable, so Position needs the component enabled first.
 */
namespace game.ui
{
    using UnityEngine;

    public abstract class GridLayoutAverage_Dll : GridLayoutCore
    {
        public int size = 5; //最大列数
        public GridPositionPolicy policy = GridPositionPolicy.RowFirst;

	    public float columnWidth;
        public float rowHeight;

        private RectTransform _rectTransoform;

        private static void CalcItemRowColumn(GridLayoutAverage_Dll pane, int index, out int col, out int row)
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

        protected override void OnEnable()
        {
            base.OnEnable();
            _rectTransoform = GetComponent<RectTransform>();
        }

        public override void Position(ISelectableItem item)
        {
            CalcRowFirst(item);
        }

        /// <summary>
        /// Spacing always assumes row-first filling; policy only affects CalcColumnRow. Example: 12
        /// items and size 5 give m = 2 and 3 rows. Columns 0 and 1 hold 3 cells (c = 3), the rest
        /// hold 2. With width 500 and columnWidth 80, full rows get a gap of (500-400)/4 = 25 and
        /// the last row gets (500-160)/1 = 340.
        /// </summary>
        private void CalcRowFirst(ISelectableItem item)
        {
            var m = pane.length % size;
            var row = Mathf.CeilToInt(pane.length / (float) size);
            // c is the cell count of this item's column; only columns below m reach the partial
            // last row.
            var c = (m == 0 || item.column < m) ? row : row - 1;
            // mm is the cell count in this item's row: a partial last row has m, others size.
            var mm = (item.row == row - 1 && m != 0) ? m : size;
            var rect = _rectTransoform.rect;
            // A row or column holding one cell gets zero gap, avoiding a division by zero.
            var interval = new Vector2((mm <= 1) ? 0 : (rect.width - mm * columnWidth) / (mm - 1),
                (c <= 1) ? 0 : (rect.height - c * rowHeight) / (c - 1));
            // Rows run downward as negative y.
            var pos = new Vector2(item.column * (columnWidth + interval.x), -item.row * (rowHeight + interval.y));
            item.MoveTo(pos);
        }

        public override void CalcColumnRow(ISelectableItem item, int index)
        {
            int col, row;
            CalcItemRowColumn(this, index, out col, out row);
            item.row = row;
            item.column = col;
        }

        public override void CalcContentSize(Rect v, bool c, ref Vector2 output)
        {
            throw new System.Exception("Not Supported");
        }

        public override bool CalcItemVisible(object data, int index, Rect renderRect, bool clipping)
        {
            return true;
        }

        public override Rect CalcItemPos(int index)
        {
            throw new System.Exception("Not Supported");
        }
    }
}
