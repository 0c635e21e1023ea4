/*
 * Steps LuaManager.ReadFile to its end, one frame per step, and then marks the task done.
 */
using System.Collections;
using pure;
using pure.lua;

namespace game.entry.prepare
{
    class LoginNode_InitLuaFile : GameTask
    {
        internal override IEnumerator Start()
        {
            var e = LuaManager.ReadFile();
            while (e.MoveNext()) yield return null;

            isDone = true;
        }
    }
}
