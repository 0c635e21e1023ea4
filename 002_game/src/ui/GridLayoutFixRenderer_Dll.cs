/*
 * Layout that leaves placement to the items themselves: Position does nothing, the content size is
 * left unchanged and every item counts as visible. CalcColumnRow puts each item in row 0 with its
 * index as column. CalcItemPos throws for a UIDataPane_Dll pane and returns Rect.zero for any
 * other pane.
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

namespace game.ui
{
    /// <summary>
    /// 固定 item 排列布局方式
    /// 不常用... 一直都有问题
    /// 这个类会导致Item还没渲染="Position(Transform item)"就被剪裁掉
    /// </summary>
    public abstract class GridLayoutFixRenderer_Dll : GridLayoutCore
    {
        public override void Position(ISelectableItem item)
        {
        }

        public override void CalcColumnRow(ISelectableItem item, int index)
        {
            item.index = index;
            item.column = index;
            item.row = 0;
        }

        public override void CalcContentSize(Rect viewport, bool clipping, ref Vector2 size)
        {
        }

        public override bool CalcItemVisible(object data, int index, Rect renderRect, bool clipping)
        {
            return true;
        }

        public override Rect CalcItemPos(int index)
        {
            if (this.pane is UIDataPane_Dll)
            {
                throw new Exception("not support Scrollable UIDataPane");
            }
            return Rect.zero;
        }

    }
}
