/*
 * Runs a GameLogin without reload and waits for it to finish; its error state is not passed on.
 */
using System.Collections;
using game.entry.prepare;

namespace game.entry.starter
{
    internal class BeginTask_Login : GameTask
    {
        internal override IEnumerator Start()
        {
            var login = new GameLogin { reload = false };
            var e = login.Start();
            while (e.MoveNext()) yield return null;
        }
    }
}
