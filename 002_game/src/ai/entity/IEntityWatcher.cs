/*
 * Declares a listener that is told when a model entity awakes.
 */
namespace game.ai.entity
{
    public interface IEntityWatcher
    {

        void OnEntityAwake(IModelEntity entity);

    }
}
