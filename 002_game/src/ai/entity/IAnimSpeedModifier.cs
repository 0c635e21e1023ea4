/*
 * A hook that adjusts a model entity's animation speed in place, through a ref parameter.
 */
namespace game.ai.entity
{
    public interface IAnimSpeedModifier
    {
        void Modify(IModelEntity self, ref float value);
    }
}
