/*
 * Base for login steps; main returns the entity's loginCtx, which is set only while
 * GameLogin.Start runs.
 */
namespace game.entry.prepare
{
    internal abstract class GameLoginTask : GameTask
    {
        internal GameLogin main => entity.loginCtx;

        protected GameLoginTask()
        {
        }
    }
}
