// A frame-sequence animation's state choice (SeqAnimatorController, as SeqImageRenderer drives it):
// a blocking state holds the Block parameter while it plays, and ResetAnimator restarts the search.
using dl.mono.sequence;
using dl.sequence.scene;
using pure.utils.animation;
using pure.utils.enumeration;
using UnityEngine;
using Xunit;

namespace tests.mono
{
    [Collection("UnityPlayerLoop")]
    public class SeqAnimatorTests
    {
        /// <summary>
        /// Builds a state with one direction of 100 default frames; blockTag says whether entering
        /// it holds Block.
        /// </summary>
        static SeqState state(string name, bool block, params SeqCondition[] when) => new SeqState
        {
            name = name, hash = AnimatorType.GetHash(name), blockTag = block, conditions = when,
            directions = new[] { new SeqDirection { frames = new SeqFrame[100] } },
        };

        [Fact]
        public void Restart_in_a_blocking_state_lets_the_next_search_find_idle()
        {
            PlayerLoopStandIn.Reset();
            int attack = AnimatorType.GetHash("attack");
            // attack waits on the attack trigger; idle compares Block for equality against its
            // condition's unset value, so it only matches while nothing is blocking.
            var asset = new SequenceAsset
            {
                parameters = new[]
                {
                    new SeqParameter { name = "block", hash = AnimatorType.Block, type = AnimatorControllerParameterType.Int },
                    new SeqParameter { name = "attack", hash = attack, type = AnimatorControllerParameterType.Trigger },
                },
                states = new[]
                {
                    state("attack", true, new SeqCondition { hash = attack, type = AnimatorControllerParameterType.Trigger }),
                    state("idle", false, new SeqCondition { hash = AnimatorType.Block, type = AnimatorControllerParameterType.Int, compare = ValueCompareType.Equal }),
                },
            };
            var c = new SeqAnimatorController { asset = asset, active = true };
            // Setting the trigger and updating with zero time picks attack, the blocking state.
            c.SetValue(attack, AnimatorControllerParameterType.Trigger, 1);
            c.Update(0);
            Assert.Equal("attack", c.state.name);

            // Restart has to clear the block that attack holds, or the next zero-time search could
            // not match idle and the state would stay on attack.
            c.Restart();
            c.Update(0);
            Assert.Equal("idle", c.state.name);
        }
    }
}
