/*
 * Lays a pane's items out in a single row (row-first) or a single column, dividing the
 * RectTransform's size evenly among them. SetDirty recomputes the shared cell size from the item
 * count and interval before the base work runs. CalcColumnRow gives each index its column or row.
 * Position then moves the item to that cell and resizes it. Every item is reported visible, and
 * CalcContentSize throws.
 */
using game;
using game.ui;
using pure;
using UnityEngine;

namespace dl.UI
{
    [ExecuteInEditMode]
    public class GridLayout_AverageExtra : GridLayoutCore
    {
        private int size = 1;
        public GridPositionPolicy policy = GridPositionPolicy.RowFirst;
        public Vector2 itemInterval = Vector2.zero;
        private RectTransform _rectTransform;

        /// <summary>
        /// Row-first puts index n at column n of row 0; otherwise it goes to row n of column 0.
        /// </summary>
        static private void CalcItemRowColumn(GridLayout_AverageExtra layout, int index, out int col, out int row)
        {
            if (layout.policy == GridPositionPolicy.RowFirst)
            {
                col = index;
                row = 0;
            }
            else
            {
                col = 0;
                row = index;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _rectTransform = GetComponent<RectTransform>();
        }


        private Vector2 _cellSize = new Vector2(0, 0);

        /// <summary>
        /// Example: a width of 300, 3 items and itemInterval.x of 15 in row-first give (300 - 2*15)
        /// / 3 = 90 per cell, and the full height as the single row's height.
        /// </summary>
        private void calc_cell_size(ref Vector2 cellSize)
        {
            int dataLength = pane.length;
            int col, row;

            if (policy == GridPositionPolicy.RowFirst)
            {
                col = dataLength;
                row = 1;
            }
            else
            {
                col = 1;
                row = dataLength;
            }

            var rect = _rectTransform.rect;
            cellSize = new Vector2((rect.width - (col - 1) * itemInterval.x) / col, (rect.height - (row - 1) * itemInterval.y) / row);
        }

        public override void Position(ISelectableItem item)
        {
            if (pane == null)
            {
                return;
            }

            int col = item.column;
            int row = item.row;

            // x grows by one cell plus one interval per column, and y goes downward per row. With
            // 90-wide cells and an interval of 15, column 2 lands at x = 2*90 + 2*15 = 210.
            var newPostion = new Vector2(col * _cellSize.x + (col > 0 ? col : 0) * itemInterval.x, -row * _cellSize.y - (row > 0 ? row : 0) * itemInterval.y);
            var clickableItem = item as SelectableItemBase;
            if (clickableItem != null)
            {
                var clickableTransform = clickableItem.GetComponent<RectTransform>();
                // Only the spanning dimension uses the computed size. The other dimension keeps
                // the item's own height (row) or width (column), and that value is written into
                // the shared _cellSize before being applied.
                if (policy == GridPositionPolicy.RowFirst)
                {
                    _cellSize.y = clickableTransform.sizeDelta.y;
                }
                else
                {
                    _cellSize.x = clickableTransform.sizeDelta.x;
                }
                clickableTransform.sizeDelta = _cellSize;
            }
            
            item.MoveTo(newPostion);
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
            // No clipping is done; the render rect is ignored.
            return true;
        }

        public override Rect CalcItemPos(int index)
        {
            int col, row;
            CalcItemRowColumn(this, index, out col, out row);
            return new Rect(col * _cellSize.x + (col - 1) * itemInterval.x, row * _cellSize.y + (row - 1) * itemInterval.y, _cellSize.x, _cellSize.y);
        }

        public override void SetDirty()
        {
            // The cell size is refreshed first so later Position and CalcItemPos calls use the
            // current item count.
            calc_cell_size(ref _cellSize);
            base.SetDirty();
        }


    }

}
