/*
 * Declares a controller bound to one entity that can pause, resume and update at a given time.
 */
namespace game.ai.entity
{
    public interface IEntityController
    {

        void SetEntity(IModelEntity entity);

        void Pause();

        void Resume();

        void UpdateNow(double now);

    }
}
