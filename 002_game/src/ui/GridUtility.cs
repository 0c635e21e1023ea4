/*
 * Computes one rectangle per pane item from its preferred size, laying items out along rows or
 * along columns according to the row or column number each item reports. A new row or column
 * starts whenever that number differs from the previous item's. Its offset is the largest extent
 * of the previous row or column plus the item interval, and margin shifts every rectangle.
 */
using pure.database.structure;
using pure.ui;
using UnityEngine;

namespace game.ui
{
    public static class GridUtility
    {
        public static Rect[] Nest(GridLayoutAlign_Dll layout, IDataPane pane)
        {
            var len = pane.length;
            Rect[] layoutTargets = new Rect[len];
            var policy = layout.policy;
            var interval = layout.itemInterval;
            var st = (Vector2) layout.margin;

            if (policy == GridPositionPolicy.RowFirst)
            {
                float row_x = 0, max_row_y = 0;
                int row = 0;
                float current_y = 0;
                for (int i = 0; i < len; i++)
                {
                    var item = pane.GetItemAt(i);
                    var size = item.GetPreferSize();
                    // A preferred width of zero or less falls back to the layout's column width.
                    if (size.x <= 0) size.x = layout.columnWidth;
                    // row starts at 0, so a first item in row 0 does not open a new row.
                    if (item.row != row)
                    {
                        row_x = 0;
                        current_y += max_row_y + interval.y;
                        max_row_y = 0;
                    }

                    // Example with margin (2,2) and interval (5,4): row-0 items of 50×20 and 60×30
                    // land at (2,2) and (57,2), and a row-1 item then sits at y = 30 + 4 + 2 = 36.
                    var rt = new Rect(row_x + st.x,
                        current_y + st.y,
                        size.x,
                        size.y);
                    row_x += size.x + interval.x;
                    if (max_row_y < size.y) max_row_y = size.y;
                    layoutTargets[i] = rt;
                    row = item.row;
                }
            }
            else
            {
                float column_y = 0f, max_column_x = 0;
                int column = 0;
                float current_x = 0;
                for (int i = 0; i < len; i++)
                {
                    var item = pane.GetItemAt(i);
                    var size = item.GetPreferSize();
                    // Column mode mirrors row mode: height falls back to row height, and a change
                    // of column moves x by the previous column's widest item plus interval.x.
                    if (size.y <= 0) size.y = layout.rowHeight;
                    if (item.column != column)
                    {
                        current_x += max_column_x + interval.x;
                        column_y = 0;
                        max_column_x = 0;
                    }

                    var rt = new Rect(current_x + st.x,
                        column_y + st.y,
                        size.x,
                        size.y);
                    column_y += size.y + interval.y;
                    if (max_column_x < size.x) max_column_x = size.x;
                    layoutTargets[i] = rt;
                    column = item.column;
                }
            }

            return layoutTargets;
        }
    }
}
