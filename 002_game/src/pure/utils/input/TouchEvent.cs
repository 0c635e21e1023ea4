using UnityEngine.Events;

namespace pure.utils.input
{
    /// <summary>
    /// Event raised with each touch or mouse step the scene input adapters read.
    /// </summary>
    public class TouchEvent : UnityEvent<TouchInfo>
    {
    }
}
