/*
 * Runs the hotfix loader to completion when VerFile.aotVersion is 0, and does nothing otherwise.
 */
using System.Collections;

namespace game.entry.prepare
{
    public class GameHotloader
    {
        public IEnumerator Start()
        {
            if (VerFile.aotVersion == 0)
            {
                IEnumerator e;
                e = load_hotfix(); while (e.MoveNext()) yield return null;
            }
        }

        /// <summary>
        /// Repeats the aotVersion check, so a direct call with a nonzero version ends at once.
        /// </summary>
        private static IEnumerator load_hotfix()
        {
            if (VerFile.aotVersion != 0) yield break;

            var h = new game.entry.compatible.HotfixLoader();
            var e = h.Start();
            while (e.MoveNext()) yield return null;
        }
    }
}
