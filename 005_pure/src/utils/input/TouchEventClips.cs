using UnityEngine;

namespace pure.utils.input
{
    /// <summary>
    /// 触摸事件类型的枚举定义
    /// </summary>
    public enum TouchEventType
    {
        /// <summary>
        /// Nothing is 0, the default value, so a zero-initialised TouchInfo reports no event.
        /// </summary>
        Nothing = 0,
        Push = 1,
        Drag = 2,
        Press = 3,
        Release = 4,
        Click = 5,
        Over = 6,
        /// <summary>
        /// These values are plain numbers, not bits. Push | Drag gives 3, which is Press, so types
        /// must never be combined with |.
        /// </summary>
        Out = 7,
    }
    
    /// <summary>
    /// 触摸信息结构定义
    /// </summary>
    public struct TouchInfo
    {
        /// <summary>
        /// 触摸事件类型
        /// </summary>
        public TouchEventType type;
        /// <summary>
        /// 屏幕坐标
        /// </summary>
        public Vector2 screen;
        /// <summary>
        /// 屏幕位置变化量
        /// </summary>
        public Vector2 screenDelta;
        /// <summary>
        /// 世界坐标
        /// </summary>
        public Vector3 world;
        /// <summary>
        /// 触摸ID
        /// </summary>
        public int touchId;
        /// <summary>
        /// 手指ID
        /// </summary>
        public int fingerId;
        /// <summary>
        /// 触摸阶段
        /// </summary>
        public TouchPhase phase;
        /// <summary>
        /// 交互范围（场景或UI）
        /// </summary>
        public TouchOver over;
    }
    
    /// <summary>
    /// 交互范围的枚举定义
    /// </summary>
    public enum TouchOver
    {
        /// <summary>
        /// 场景范围
        /// </summary>
        Scene,
        /// <summary>
        /// 中介者范围
        /// </summary>
        Mediator,
    }
}
