/*
 * Tests whether the scene's current special mode shares any flag with mode, then matches that
 * against compare; the entity is not used.
 */
using game.mono.manager;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.core {
    public class AICon_InSceneSpecialMode : CpxCondition {
        public SceneSpecialMode mode = SceneSpecialMode.None;


        public bool compare;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            var result = (SceneManager.specialMode & mode) != 0;
            return result == compare;
        }
    }
}
