/*
 * Switches selected physics features on the host at start: each flag set in action copies its
 * matching bool into the host's physicStatus, and the node completes immediately.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SetRvo : SceneActBase
    {
        public PhysicMode action;

        public bool useGravity;

        public bool useGeometry;

        public bool useRvo;

        public bool useCollide;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<DefaultContext>(input);
            // physicStatus is read into a local, edited, and written back whole; fields whose flag
            // is not set in action keep their current values.
            var status = input.host.physicStatus;
            if ((action & PhysicMode.UseGravity) != 0) status.useGravity = useGravity;
            if ((action & PhysicMode.UseGeometry) != 0) status.useGeometry = useGeometry;
            if ((action & PhysicMode.UseRvo) != 0) status.useRvo = useRvo;
            if ((action & PhysicMode.UseCollide) != 0) status.useCollide = useCollide;
            input.host.physicStatus = status;
            context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }

}
