/*
 * Three bone bundle modes: None, Transform and Position.
 */
namespace game.ai.entity
{
    public enum BoneBundleMode
    {
        None,
        Transform,
        Position,
    }
}
