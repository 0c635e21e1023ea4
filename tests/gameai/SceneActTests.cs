using game.ai.entity;
using game.ai.scenetree;
using pure.behavior;
using pure.utils.enumeration;
using Xunit;

namespace tests.gameai
{
    // Scene acts run alone as a tree's leaf, on plain work data, each to the status a parent reads.
    [Collection("UnityPlayerLoop")]
    public class SceneActTests
    {
        static SceneInput input(ProcessMode mode = ProcessMode.Normal)
        {
            return new SceneInput { workData = new BtWorkData(1), mode = mode };
        }

        [Fact]
        public void Count_on_nav_layer_without_until_success_fails_on_a_mismatch()
        {
            var act = new SceneAct_CountOnNavLayer { hierarchyId = 0, layer = 3, compare = ValueCompareType.Equal,
                count = 1, excludeList = new TargetObject[0] };
            Assert.Equal(BehaviorStatus.Failure, act.Update(input(), new SceneOutput()));
        }

        [Fact]
        public void Dissolve_in_quick_mode_leaves_the_host_at_the_target_visibility()
        {
            var host = new NativeEntity { visible = true };
            var run = input(ProcessMode.Quick);
            run.host = host;
            Assert.Equal(BehaviorStatus.Success, new SceneAct_Dissovle { hierarchyId = 0, duration = 1 }.Update(run, new SceneOutput()));
            Assert.False(host.visible);
        }
    }
}
