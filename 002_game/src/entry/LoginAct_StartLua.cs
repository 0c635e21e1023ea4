/*
 * Reloads Lua when needed and then starts it. OnStart hands the load coroutine to the RpxProgress
 * context, and each OnUpdate advances that context and returns its status.
 */
using System.Collections;
using pure.assetdb;
using pure.behavior;
using pure.lang;
using pure.lua;
using pure.stateMachine.machine;

namespace game.entry
{
    /// <summary>
    /// 重新加载lua文件
    /// </summary>
    public class LoginAct_StartLua : CpxLoginProcess
    {
        /// <summary>
        /// 开始
        /// </summary>
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var game = input.GetEntity<GameEntity>();

            GetContext<RpxProgress>(input).Start(load(game));
        }

        public float duration;

        /// <summary>
        /// Waits one step before working. The do-while(false) block is a breakable scope, so Lua is
        /// reloaded only when the kLua bit is set in VersionGroup.dirty; the Lua start and language
        /// setup follow in both cases.
        /// </summary>
        private static IEnumerator load(GameEntity game)
        {
            yield return null;

            do
            {
                if ((VersionGroup.dirty & DirtyAsset.kLua) == 0) break;

                var e = LuaManager.Reload();
                while (e.MoveNext()) yield return null;
            } while (false);

            LuaManager.Start();
            UILangManager.SetupLuaLang(LuaManager.luaState, game.luaState);
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return GetContext<RpxProgress>(input).MoveNext();
        }
    }
}
