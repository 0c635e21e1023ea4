/*
 * Scene act that shows or hides UI through MediatorGroup.SetVisible according to show. It
 * completes in OnStart and returns Success on every update.
 */
using game.mediator;
using pure.behavior;

namespace game.ai.scenetree
{
	/// <summary>
	/// 显示或隐藏 UI
	/// </summary>
	public sealed class SceneAct_UIShowHide: SceneActBase
	{
		// 显示或隐藏
		public bool show;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
			var ctx = GetContext<DefaultContext>(input);
			ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
			MediatorGroup.SetVisible(show);
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
