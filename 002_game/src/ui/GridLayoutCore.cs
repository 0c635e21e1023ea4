using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using pure;
using pure.ui;
using pure.utils.memory;
using pure.utils;
using Object = UnityEngine.Object;
using pure.utils.debug;
using pure.utils.input;
using pure.utils.task;
using pure.utils.tween;

namespace game.ui
{
    /// <summary>
    /// Grid布局组件
    /// </summary>
	[RequireComponent(typeof(IDataPane))]
    public abstract class GridLayoutCore : UIBehaviour
    {
        /// <summary>
        /// Item的渲染顺序
        /// </summary>
        public UIRendererBase.LayerPolicy layerPolicy = UIRendererBase.LayerPolicy.Top;

        /// <summary>
        /// Raised by SetDirty so the owner can schedule a relayout.
        /// </summary>
        public System.Action onLayoutDirty;

        /// <summary>
        /// 非Modelable元素
        /// </summary>
        protected IDataPane pane { get; private set; }

        /// <summary>
        /// 实现者是否对 z depth 敏感
        /// </summary>
        public virtual bool depthSensitive { get { return false; } }

        /// <summary>
        /// 强制位置刷新
        /// 
        /// false:
        ///     不强制,如果不需要位置刷新返回值为false，默认的强制情况是每次刷新重新计算位置
        /// </summary>
        public virtual bool forceReposition { get { return false; } }

        protected override void OnEnable()
        {
            // The pane is looked up only once; later enables reuse it.
            if (pane == null) pane = GetComponent<IDataPane>();
        }

        /// <summary>
        /// 计算item的位置 (被渲染器调用)
        /// </summary>
        public abstract void Position(ISelectableItem item);

        /// <summary>
        /// 力求在刷新前更新, 结果渲染器进行 Dirty标记, (在Layout后)等待下个Frame再次刷新
        /// 
        /// 计算column和 row的刷新... 刷新的时间
        /// </summary>
        /// <param name="item"></param>
        public abstract void CalcColumnRow(ISelectableItem item, int index);

        /// <summary>
        /// 计算容器的内容尺寸 (在 Layout中被计算) 会导致内容尺寸变化, 进而导致 ScrollableUICore计算移动范围
        /// </summary>
        public abstract void CalcContentSize(Rect viewport, bool clipping, ref Vector2 size);

        /// <summary>
        /// 计算item可见 (被渲染器调用)
        /// </summary>
        public abstract bool CalcItemVisible(object data, int index, Rect renderRect, bool clipping);

        /// <summary>
        /// 计算item的位置和大小
        /// 
        /// 注意: 传给下层坐标系[左上角为零点 右bottom为负]
        /// 
        /// 由 UIDataPane 调用
        /// </summary>
        public abstract Rect CalcItemPos(int index);

        /// <summary>
        /// No-op by default; layouts that report depthSensitive override it to reorder items.
        /// </summary>
        public virtual void UpdateDepth(IList<ISelectableItem> items) { }

        /// <summary>
        /// 标记为 Dirty
        /// </summary>
        public virtual void SetDirty()
        {
            if (onLayoutDirty != null)
            {
                onLayoutDirty.Invoke();
            }
        }

    }
}
