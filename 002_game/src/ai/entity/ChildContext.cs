/*
 * A value struct that carries a single int frame field.
 */
namespace game.ai.entity
{
    public struct ChildContext
    {
        public int frame;
    }
}
