/*
 * Five direction modes; None is zero and so is the default for an unset field.
 */
namespace game.ai.scenetree
{
    public enum DirectionMode
    {
        None,
        Forward,
        Back,
        Right,
        Left
    }
}
