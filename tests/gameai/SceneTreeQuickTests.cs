using game.ai.scenetree;
using pure.behavior;
using pure.database.structure.tree;
using Xunit;

namespace tests.gameai
{
    // Quick pass of a scene tree (SceneActRunnerBase.QuickComplete sets ProcessMode.Quick): acts
    // that would cast a skill, play an effect or wait end at once as COMPLETE, without a host,
    // so one update drains the whole sequence.
    public class SceneTreeQuickTests
    {
        [Fact]
        public void Quick_mode_drains_a_sequence_of_skill_fx_and_wait_acts_in_one_update()
        {
            var seq = new SceneComposite_Sequence { hierarchyId = 0 };
            var skill = new SceneNpc_UseSkill { hierarchyId = 1, skill = 7 };
            var fx = new SceneAct_PlayFx { hierarchyId = 2, fx = "fx/none", loops = 3 };
            var wait = new SceneDeco_Wait { hierarchyId = 3, duration = 100 };
            seq.SetChildren(new TreeCore[] { skill, fx, wait });
            var input = new SceneInput { workData = new BtWorkData(4), mode = ProcessMode.Quick };

            Assert.Equal(BehaviorStatus.Success, seq.Update(input, new SceneOutput()));
            Assert.Equal(CompStatus.COMPLETE, skill.GetStatus(input));
            Assert.Equal(CompStatus.COMPLETE, fx.GetStatus(input));
            Assert.Equal(CompStatus.COMPLETE, wait.GetStatus(input));
        }
    }
}
