/*
 * Data pane contract that extends IDataList with item rendering and skins. A pluggable
 * IGridFactory builds its ISelectableItem instances.
 */
using pure.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.utils.events.simple;

namespace game.ui
{

    public interface IDataPane : IUIChangable, IEventDispatcher<string>, IEventInvoker, ILuaEvent, IValueField<object>,
                                                    IDataList, IEventDispatcher<string, ListEvent>,
                                                    IPreInstantiatable
    {
        ISelectableItem DataToItem(object data);
        ISelectableItem GetItemAt(int index);

        ISelectableItem[] GetRenderItems();

        GameObject GetSkinAt(int index);

        /// <summary>
        /// skinCount and skinIndex pair with GetSkinAt, which returns a skin GameObject by index.
        /// </summary>
        int skinCount { get; }

        int skinIndex { get; set; }

        void SetFactory(IGridFactory val);

        void InvokeListEvent(ListEvent evt);
    }
}
