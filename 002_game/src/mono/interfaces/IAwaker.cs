/*
 * Single parameterless hook for scene start.
 */
namespace game.mono.interfaces
{
    public interface IAwaker
    {
        void OnSceneStart();
    }
}
