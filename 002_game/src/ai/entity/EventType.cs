/*
 * Two event kinds: a mouse event and a target event.
 */
namespace game.ai.entity
{
    public enum EventType
    {
        MouseEvent,
        TargetEvent,
    }
}
