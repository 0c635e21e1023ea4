/*
 * UI drop target that dispatches string-keyed events carrying DragData and DropStatus. It receives
 * a drag manager and a predicate through SetWorker, tests drops with CanDropTo and handles them in
 * ProcessDrag.
 */
using System;
using pure.ui;
using pure.utils.events.simple;
using UnityEngine;

namespace game.mono
{
    /// <summary>
    ///     UGUI掉落区域
    /// </summary>
    public interface IUIDropable :
        IEventDispatcher<string, DragData, DropStatus>,
        IEventInvoker,
        ILuaEvent
    {
        GameObject gameObject { get; }

        void SetWorker(PDragManager_Dll val, Predicate<DragData> predict);
        bool CanDropTo(DragData data);
        void ProcessDrag(DragData data, DropStatus st);
    }
}
