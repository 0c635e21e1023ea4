using System;

namespace pure.utils.events.simple
{
    /// <summary>
    /// Event回调函数，该回调类型没有参数
    /// </summary>
    public interface IEventDispatcher : IEventInvoker
    {
        /// <summary>
        /// 注册监听函数到该Event
        /// </summary>
        void AddListener(Action action);

        /// <summary>
        /// 取消监听函数对该Event
        /// </summary>
        void RemoveListener(Action action);
    }

    /// <summary>
    /// Event回调函数，该回调类型只有一个泛型参数
    /// </summary>
    public interface IEventDispatcher<out T> : IEventInvoker
    {
        /// <summary>
        /// 注册监听函数到该Event
        /// </summary>
        void AddListener(Action<T> action);

        /// <summary>
        /// 取消监听函数对该Event
        /// </summary>
        void RemoveListener(Action<T> action);
    }

    /// <summary>
    /// Event回调函数，该回调类型只有两个泛型参数
    /// </summary>
    public interface IEventDispatcher<out T1, out T2> : IEventInvoker
    {
        /// <summary>
        /// 注册监听函数到该Event
        /// </summary>
        void AddListener(Action<T1, T2> action);

        /// <summary>
        /// 取消监听函数对该Event
        /// </summary>
        void RemoveListener(Action<T1, T2> action);
    }

    /// <summary>
    /// Event回调函数，该回调类型只有三个泛型参数
    /// </summary>
    public interface IEventDispatcher<out T1, out T2, out T3> : IEventInvoker
    {
        /// <summary>
        /// 注册监听函数到该Event
        /// </summary>
        void AddListener(Action<T1, T2, T3> action);

        /// <summary>
        /// 取消监听函数对该Event
        /// </summary>
        void RemoveListener(Action<T1, T2, T3> action);
    }
}
