// A Lua chunk calling the project's C# through one of its generated xLua wraps
// (004_mono/src/XLua/CSObjectWrap), on a real Lua state.
using dl.UI;
using game.ai.client;
using pure.ticker;
using pure.utils.tween;
using UnityEngine;
using XLua;
using XLua.CSObjectWrap;
using Xunit;

namespace tests.mono
{
    [Collection("UnityPlayerLoop")]
    public class GeneratedWrapTests
    {
        [Fact]
        public void LuaDrivesAnAnimatorThroughTheGeneratedWrap()
        {
            PlayerLoopStandIn.Reset();
            var go = new GameObject("hero");
            var animator = go.AddComponent<Animator>();
            var ctl = go.AddComponent<AnimatorController>();
            using (var env = new LuaEnv())
            {
                env.translator.DelayWrapLoader(typeof(AnimatorController), dlUIAnimatorControllerWrap.__Register);
                env.Global.Set("ctl", ctl);
                env.Global.Set("anim", animator);
                // The wrap reads its bool with Lua truth, so 0 sets the flag as well.
                env.DoString("ctl._animator = anim ctl:SetBool('run', 0) ctl:SetFloat('speed', 2.5)");
                Assert.Same(animator, ctl._animator);
                Assert.True(animator.GetBool("run"));
                Assert.Equal(2.5f, animator.GetFloat("speed"));
            }
        }

        [Fact]
        public void StartupRegistrationServesEnumsAndStructsThroughGeneratedWraps()
        {
            XLuaRegister.Init();
            using (var env = new LuaEnv())
            {
                Assert.Equal(EaseType.BackEaseOut, env.DoString<EaseType>("return CS.pure.utils.tween.EaseType.__CastFrom('BackEaseOut')"));
                var m = env.DoString<Action_SpeedMulti>("local a = CS.game.ai.client.Action_SpeedMulti() a.id = 7 a.multi = 2.5 return a");
                Assert.Equal(7L, m.id);
                Assert.Equal(2.5f, m.multi);
                // extension methods the generated InternalGlobalsWrap lists are methods of the type
                Assert.Equal(new System.DateTime(2020, 1, 2).Stamp(), env.DoString<long>("return CS.System.DateTime(2020, 1, 2):Stamp()"));
            }
        }
    }
}
