/*
 * Finds a Navigator_Dll by instance id and, if it has a navigation scene, sets the jump-path
 * policy for path to dir. The node completes in OnStart even when the navigator or its scene is
 * missing. OnUpdate only reports that status.
 */
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.utils.memory;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SetJumpPath : SceneActBase
    {
        public int navId;
        public int path;

        public NavDirection dir;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);

            var nav = GameObjectUtils.InstanceIdToObject<Navigator_Dll>(navId);
            if (nav)
            {
                // A navigator without a navScene is left unchanged.
                if (nav.navScene!=null)
                    nav.navScene.SetJumpPathPolicy(path, dir);
            }
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }

    }

}
