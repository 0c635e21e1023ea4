/*
 * Brings up the base systems: logo, bindings, screen settings and Lua file reading run as one
 * parallel group, then language setup, Lua start and logo hiding follow one by one. Only the error
 * of the whole sequence is passed on.
 */
using System.Collections;
using game.entry.prepare;

namespace game.entry.starter
{
    internal class BeginTask_InitSystem : GameTask
    {
        internal override IEnumerator Start()
        {
            var sq = new GameTask_Sequence
            {
                tasks = new GameTask[]
                {
                    new GameTask_Parallel
                    {
                        tasks = new GameTask[]
                        {
                            new LoginNode_ShowLogo(),
                            new LoginNode_BindWrap(),
                            new LoginNode_InitScreen(),
                            new LoginNode_InitLuaFile(),
                        }
                    },
                    new LoginNode_InitLang(),
                    new LoginNode_StartLua(),
                    new LoginNode_HideLogo(),
                }
            };

            var e = sq.Start();
            while (e.MoveNext()) yield return null;

            // The error flag is copied with its message; progress is not.
            if (sq.error)
            {
                error = true;
                errmsg = sq.errmsg;
            }
        }
    }
}
