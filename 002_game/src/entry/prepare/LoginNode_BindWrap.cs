/*
 * Runs a BindRunner with bindMethod, which defaults to All.
 */
using System.Collections;
using pure;
using pure.assetdb;

namespace game.entry.prepare
{
    class LoginNode_BindWrap : GameTask
    {
        internal bool async;

        internal override IEnumerator Start()
        {
            var e = bind();
            while (e.MoveNext()) yield return null;
        }

        private IEnumerator bind()
        {
            // With async set, BindAsync is stepped one frame at a time; otherwise Bind runs in
            // full within the first step.
            if (async)
            {
                var t = new BindRunner(bindMethod);
                var e = t.BindAsync();
                while (e.MoveNext()) yield return null;
            }
            else
            {
                var t = new BindRunner(bindMethod);
                t.Bind();
            }
        }

        internal BindMethod bindMethod = BindMethod.All;
    }
}
