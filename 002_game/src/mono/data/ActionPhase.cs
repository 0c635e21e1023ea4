/*
 * Interaction phases; Normal is zero and so is the default for unset values.
 */
namespace game.mono.data
{
    /// <summary>
    ///     行为交互阶段
    /// </summary>
    public enum ActionPhase
    {
        Normal,
        Accept,
        Rejfect
    }
}
