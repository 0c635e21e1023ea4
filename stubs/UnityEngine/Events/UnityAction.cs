// Unity stand-in: UnityEngine.Events.UnityAction delegates (callbacks of UnityEvent and the UI).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}
