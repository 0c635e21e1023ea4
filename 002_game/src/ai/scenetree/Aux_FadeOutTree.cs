/*
 * Scene-act runner attached to an entity. When its act completes, it flags the entity for disposal
 * and then detaches itself.
 */
using pure.behavior;
using pure.entity.interfaces;
using pure.scene;
using pure.ticker;

namespace game.ai.scenetree
{
	/// <summary>
	/// 场景树运行的辅助 用于淡出模型
	/// </summary>
    public class Aux_FadeOutTree : SceneActRunnerBase, IAuxInternalTick, IAuxiliary, ITicker
	{
		public Aux_FadeOutTree(SceneActRoot root) : base(root) { }
		public Aux_FadeOutTree(SceneActRoot root, BehaviorTree<SceneInput, SceneOutput> node) : base(root, node) { }
		protected override void OnEnter() {}
		protected override void OnExit() { }
		protected override void OnActComplete()
		{
			// The entity is marked while this runner is still attached, and only then is the
			// runner detached.
			entity.MarkWillDispose();
			entity.Detach(this);
		}
	}
}
