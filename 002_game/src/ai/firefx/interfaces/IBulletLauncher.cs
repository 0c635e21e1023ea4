using game.ai.entity;
using game.physic;

namespace game.ai.firefx.interfaces
{
    /// <summary>
    /// Whatever launches bullets (an entity or a bullet): bullets start from its position and
    /// may take its rotation.
    /// </summary>
    public interface IBulletLauncher : IMovable, IRotatable
    {
    }
}
