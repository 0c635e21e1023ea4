/*
 * Scene node that marks itself complete on start and returns Success on every update.
 */
using game.ai.scenetree;
using pure.behavior;
using pure.database.structure.tree;

namespace dl.ai.scene
{
	[Tree("scene:showHideHud")]
	public sealed class SceneAct_HudShowHide : SceneActBase
	{
		private class Context : BTContext
		{}
		public bool show;
		
		protected override void OnStart(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			// Because COMPLETE is set here, the node ends on its first update.
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
