/*
 * One check that reports whether arrival has been reached.
 */
namespace game.ai.runner
{
    public interface IArriveDeterminat
    {
        bool IsArrive();
    }
}
