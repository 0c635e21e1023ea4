/*
 * Selects which target is meant, numbered 0 to 4, with Current as the default.
 */
namespace game.ai.entity
{

    public enum TargetType
    {

        Current = 0,

        Follow = 1,

        Message = 2,

        HostFocus = 3,

        Executor = 4
    }
}
