/*
 * List contract that combines event dispatch with selection by data or by index. GetDataAt and
 * length give indexed access alongside SetList.
 */
using System.Collections;
using System.Collections.Generic;
using pure.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.utils.events.simple;
using UnityEngine.Events;

namespace game.ui
{
    public interface IDataList : IEventDispatcher<string, ListEvent>, IEventInvoker, ILuaEvent
    {

        void SetList(IList<object> value);

        object selectedData { get; set; }

        int selectedIndex { get; set; }

        object GetDataAt(int index);

        bool selectable { get; }

        int length { get; }
    }
}
