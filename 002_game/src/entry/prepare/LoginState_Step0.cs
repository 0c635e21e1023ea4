/*
 * First login step: shader loading runs in parallel with a sequence that reads the Lua files and
 * then sets up language data. Progress is copied on each frame, and the error state is copied once
 * the combined task ends.
 */
using System.Collections;
using game.central;
using pure;
using pure.utils.json;

namespace game.entry.prepare
{
    internal class LoginState_Step0 : GameLoginTask
    {
        internal override IEnumerator Start()
        {
            var task = new GameTask_Parallel
            {
                tasks = new GameTask[]
                {
                    new LoginNode_InitShader(),
                    new GameTask_Sequence()
                    {
                        tasks = new GameTask[]
                        {
                            new LoginNode_InitLuaFile(), //做lua资源精简时使用
                            new LoginNode_InitLang(),
                        }
                    },
                }
            };
            for (var e = task.Start(); e.MoveNext();) { progress = task.progress; yield return null; }
            errmsg = task.errmsg;
            error = task.error;
            isDone = true;
        }
    }
}
