/*
 * Two choices for where a fire location comes from: the target or an assigned position.
 */
namespace game.ai.machine.vo
{
    public enum FireLocation
    {
        Target,
        AssignPosition,
    }
}
