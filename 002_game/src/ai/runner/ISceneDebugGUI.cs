/*
 * Single parameterless Draw hook for a scene debug GUI.
 */
namespace game.ai.runner
{
    public interface ISceneDebugGUI
    {
        void Draw();
    }
}
