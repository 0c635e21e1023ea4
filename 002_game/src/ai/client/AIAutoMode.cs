/*
 * Two values that say whether the AI runs in manual or automatic mode.
 */
namespace game.ai.client
{
    public enum AIAutoMode
    {
        Manual,
        Auto,
    }
}
