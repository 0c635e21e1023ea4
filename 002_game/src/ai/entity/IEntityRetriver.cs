/*
 * Declares anything that can hand back the model entity it refers to.
 */
namespace game.ai.entity
{
    using XLua;

    public interface IEntityRetriver
    {

        IModelEntity entity { get; }

    }
}
