/*
 * Per-item behaviour hooks for list renderers. They cover drawing, lifecycle, selection, fades,
 * drag and drop, and disposal, and each hook receives the item it acts on.
 */
using game.mono;
using static game.ui.CellFade_Dll;

namespace game.ui
{

    // 这个行为主要是用来描述 ItemRenderer中条目的响应
    public interface IItemAction
    {
        void Draw(ISelectableItem item, object data);
        void OnClick(ISelectableItem item, object data);
        void OnInit(ISelectableItem item, object data);
        void OnRemove(ISelectableItem item, object data);
        /// <summary>
        /// OnSelectChanged returns a bool, unlike Draw, OnClick, OnInit and OnRemove.
        /// </summary>
        bool OnSelectChanged(ISelectableItem item, object data);

        // 动画正常接口
        string GetFadeControl(ISelectableItem item, object data, CellInOut inout);

        bool IsDropAcceptable(ISelectableItem item, DragData d);
        void OnDrop(ISelectableItem item, string n, DragData dropper, DropStatus st);
        void OnDrag(ISelectableItem item, string n, DragData dropper);
        /// <summary>
        /// IsSizeDirty lets the action report, for a given data, that the item's size needs
        /// recomputing.
        /// </summary>
        bool IsSizeDirty(ISelectableItem item, object data);

        void OnClosureClick(ISelectableItem item, object data, object call);
        void Dispose();
    }

}
