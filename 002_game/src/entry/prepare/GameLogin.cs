/*
 * Runs the four login steps in order and exposes their progress, error and completion to polling
 * code. Start registers itself as the entity's loginCtx, so each GameLoginTask reaches it through
 * main, and clears it once the steps end.
 */
using System.Collections;
using game.central;
using pure;
using pure.utils.json;

namespace game.entry.prepare
{
    public class GameLogin
    {
        #region 属性
        internal bool reload;
        internal float progress { get; private set; }
        internal bool error { get; private set; }
        internal string errmsg { get; private set; }
        internal bool isDone { get; private set; }

        internal JsonNode args;
        #endregion

        #region mehtod
        public IEnumerator Start()
        {
            var game = AppCenter.entity;
            game.loginCtx = this;
            var task = new GameTask_Sequence
            {
                tasks = new GameTask[]
                {
                    new LoginState_Step0(),
                    new LoginState_Step1(),
                    new LoginState_Step2(),
                    new LoginState_Step3(),
                }
            };
            // Copies the sequence progress on every frame, so pollers see it while the steps run.
            for (var e = task.Start(); e.MoveNext();) { progress = task.progress; yield return null; }

            error = task.error;
            errmsg = task.errmsg;
            if (error)
            {
                // An error with an empty message is still logged, as "<unknown>".
                var err = string.IsNullOrEmpty(errmsg) ? "<unknown>" : errmsg;
                pure.utils.debug.GlobalLogger.Error(err);
            }

            isDone = true;
            game.loginCtx = null;
        }
        #endregion
    }
}
