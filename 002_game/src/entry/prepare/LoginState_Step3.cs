/*
 * Last login step: hides the preload bar and then runs the SDK login node, passing progress on
 * each frame and the error state at the end.
 */
using System.Collections;
using pure;

namespace game.entry.prepare
{
    internal class LoginState_Step3 : GameLoginTask
    {
        internal override IEnumerator Start()
        {
            var task = new GameTask_Sequence
            {
                tasks = new GameTask[]
                {
                    new LoginNode_HideBar(),
                    new LoginNode_SdkLogin()
                }
            };
            for (var e = task.Start(); e.MoveNext();) { progress = task.progress; yield return null; }
            errmsg = task.errmsg;
            error = task.error;
            isDone = true;
        }
    }
}
