/*
 * Scene act node that marks the host for disposal when it starts and succeeds at once.
 */
using pure.behavior;
using pure.database.structure.tree;
namespace game.ai.scenetree
{
    public sealed class SceneAct_Dispose : SceneActBase
    {
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<DefaultContext>(input);
            context.status = CompStatus.COMPLETE;
            input.host.MarkWillDispose();
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
