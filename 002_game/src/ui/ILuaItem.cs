/*
 * Lua-side item callbacks. ILuaPaneFactory adds item creation and an int prefab pick per data and
 * index on top of the item hooks.
 */
using pure.lua;
using pure.utils.events.simple;
using XLua;

namespace game.ui
{
    // lua中可以创建条目和条目工厂的实现
    public interface ILuaItem
    {
        void draw(ISelectableItem item, object data, int index, int col, int row);
        /// <summary>
        /// Unlike draw and onInit, the drag and drop callbacks receive a status int instead of
        /// column and row.
        /// </summary>
        void onDrag(ISelectableItem item, object data, int index, int status);
        void onDrop(ISelectableItem item, object data, int index, ISelectableItem droper, object dropData, int status);

        bool dropable(ISelectableItem item, object data, ILuaItem dragger, object dragData);
        void onInit(ISelectableItem item, object data, int index, int col, int row);
        void onRemove(ISelectableItem item, object data, int index, int col, int row);
        void onSelectChange(ISelectableItem item, object data, bool selected);
        void onClick(ISelectableItem item, object data, int index, int col, int row);

        /// <summary>
        /// BlackList leaves Dispose out of XLua's generated bindings.
        /// </summary>
        [BlackList]
        void Dispose();
    }

    public interface ILuaPaneFactory : ILuaItem
    {
        ILuaItem createItem(IDataPane pane, object data, int index);
        int pickPrefab(IDataPane pane, object data, int index);
    }

}
