/*
 * Places cells of fixed width and height in a grid with margins, spacing and direction flags.
 * Without `nested`, each cell's rect comes from a formula on its index. With `nested`, rects come
 * from GridUtility.Nest and are cached until SetDirty. Position moves an item to CalcItemPos and
 * copies tween settings. CalcContentSize and CalcItemVisible use the same rects.
 */
using System;

namespace game.ui
{
    using UnityEngine;

    public abstract class GridLayoutAlign_Dll : GridLayoutCore
    {
        public enum DirectionV
        {
            TopToBottom,
            ButtomToTop
        };

        public enum DirectionH
        {
            LeftToRight,
            RightToLeft
        };

	    public DirectionH directionH = DirectionH.LeftToRight;
	    public DirectionV directionV = DirectionV.TopToBottom;
        public Vector4 margin = Vector4.zero;
        public Vector2 itemInterval = Vector2.zero;

        public int size = 5;
        public GridPositionPolicy policy = GridPositionPolicy.RowFirst;

        public pure.utils.tween.EaseType easeType = pure.utils.tween.EaseType.Linear;
        public float tweenDuration = 0.5f;

        [Space(10)]
        public bool useTween;

	    public float columnWidth;
        public float rowHeight;

        public bool nested;
        private bool _isNestDirty = true;
        private Rect[] _nestPositions;
        private Rect _nestContentSize = Rect.zero;


        /// <summary>
        /// Axis 0 is x and axis 1 is y. When the axis equals the policy's integer value the slot is
        /// index / size, otherwise index % size. For example, index 7 with size 5 gives 1 or 2.
        /// With slot 2, width 100, interval 10 and margin 5, the position is 2*110+5 = 225, or -225
        /// when reversed.
        /// </summary>
        private float get_position(int axis, int index)
        {
            int i = axis != (int) policy ? index % size : index / size;

            float s = axis == 0 ? columnWidth : rowHeight;
            // Positive growth for LeftToRight on x and ButtomToTop on y; otherwise the whole
            // offset, margin included, is negated.
            bool nor = (axis == 0) ? (directionH == DirectionH.LeftToRight) : (directionV == DirectionV.ButtomToTop);
            float pos = nor ? 
                i * (s + itemInterval[axis]) + margin[axis]
                : -i * (s + itemInterval[axis]) - margin[axis]
            ;
            return pos;
        }

        private Rect calc_item_position(int index)
        {
            Rect rect = new Rect
            {
                x = get_position(0, index),
                y = get_position(1, index),
                width = columnWidth,
                height = rowHeight,
            };
            return rect;
        }

        /// <summary>
        /// Example for RowFirst with 12 items and size 5: 3 rows and 5 columns, so the width is
        /// 5*columnWidth+4*interval.x. Fewer items than size make a single row exactly that many
        /// cells wide.
        /// </summary>
        private static void calc_content_size(GridLayoutAlign_Dll pane, int dataLen, ref Vector2 size)
        {
            //Check size
            if (pane.policy == GridPositionPolicy.RowFirst)
            {
                int row = (int) Mathf.Ceil((float) dataLen / pane.size);
                int column = row > 1 ? pane.size : dataLen;
                size.x = column * pane.columnWidth + pane.itemInterval.x * (column - 1);
                size.y = pane.rowHeight * row + pane.itemInterval.y * (row - 1);
            }
            else
            {
                int column = (int) Mathf.Ceil((float) dataLen / pane.size);
                int row = column > 1 ? pane.size : dataLen;
                size.x = pane.columnWidth * column + pane.itemInterval.x * (column - 1);
                size.y = row * pane.rowHeight + pane.itemInterval.y * (row - 1);
            }
            // Margin x/z are added on the horizontal and y/w on the vertical. get_position only
            // offsets by x and y.
            size.x += pane.margin.x + pane.margin.z;
            size.y += pane.margin.y + pane.margin.w;
        }

        private static void calc_item_row_column(GridLayoutAlign_Dll pane, int index, out int col, out int row)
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

        public override void Position(ISelectableItem item)
        {
            Rect rect = CalcItemPos(item.index);
            // Settings are copied only when the useTween flag differs, so an item whose flag
            // already matches keeps its old ease and duration.
            if (item.useTween != useTween)
            {
                item.useTween = useTween;
                item.easeType = easeType;
                item.tweenDuration = tweenDuration;
            }
            item.MoveTo(rect.position);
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
            if (!nested)
            {
                calc_content_size(this, pane.length, ref output);
                return;
            }
            update_nest();
            output = _nestContentSize.size;
        }

        public override bool CalcItemVisible(object data, int index, Rect renderRect, bool clipping)
        {
            // Negative indices are never visible, and without clipping every other index is.
            if (index < 0) return false;
            if (!clipping) return true;
            var t = CalcItemPos(index);
            // Item y is negated before the overlap test, so a cell at y = -120 is tested at +120.
            t.y = -t.y;
            return renderRect.Overlaps(t);
        }

        public override Rect CalcItemPos(int index)
        {
            if (!nested)
            {
                return calc_item_position(index);
            }
            update_nest();
            // Indices outside the nested list map to Rect.zero.
            return index >= 0 && index < _nestPositions.Length 
                ? _nestPositions[index] 
                : Rect.zero;
        }

        private void update_nest()
        {
            if (!_isNestDirty) return;
            _isNestDirty = false;
            _nestPositions = GridUtility.Nest(this, pane);
            // The content starts as 10 by 10 at the origin, so it is never smaller than that.
            _nestContentSize.Set(0, 0, 10, 10);
            for (int i = 0; i < _nestPositions.Length; i++)
            {
                _nestContentSize.xMax = Mathf.Max(_nestPositions[i].xMax, _nestContentSize.xMax);
                _nestContentSize.yMax = Mathf.Max(_nestPositions[i].yMax, _nestContentSize.yMax);
                // Bounds are taken from Nest's y before this negation; only the stored positions
                // are flipped.
                _nestPositions[i].y = -_nestPositions[i].y;
            }
        }

        public override void SetDirty()
        {
            // Marks the nested cache stale so the next position or size query rebuilds it.
            _isNestDirty = true;
            base.SetDirty();
        }
    }
}
