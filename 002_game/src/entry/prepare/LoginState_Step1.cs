/*
 * Second login step: hides the enter logo, then shows the preload bar, passing progress on each
 * frame and the error state at the end.
 */
using System.Collections;
using pure;

namespace game.entry.prepare
{
    internal class LoginState_Step1 : GameLoginTask
    {
        internal override IEnumerator Start()
        {
            var task = new GameTask_Sequence
            {
                tasks = new GameTask[]
                {
                    new LoginNode_HideLogo(),
                    new LoginNode_ShowBar()
                }
            };
            for (var e = task.Start(); e.MoveNext();) { progress = task.progress; yield return null; }
            errmsg = task.errmsg;
            error = task.error;
            isDone = true;
        }
    }
}
