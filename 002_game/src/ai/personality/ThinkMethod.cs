/*
 * Three think methods with ordinals StopIfNoTree 0, RunningIfNotTree 1 and Once 2.
 */
namespace game.ai.personality
{
    public enum ThinkMethod
    {
        StopIfNoTree,
        RunningIfNotTree,
        Once
    }
}
