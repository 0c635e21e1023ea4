/*
 * Scene-act runner attached to an entity. It detaches itself as soon as its act completes, without
 * marking the entity for disposal.
 */
using pure.behavior;
using pure.entity.interfaces;
using pure.scene;
using pure.ticker;

namespace game.ai.scenetree
{
	// 一个场景运行的约定
    // 约定达成后删掉自己 脱离链
    public class Aux_SceneTreeRunner : SceneActRunnerBase, IAuxInternalTick, IAuxiliary, ITicker
    {
        public Aux_SceneTreeRunner(SceneActRoot root) : base(root) { }
		public Aux_SceneTreeRunner(SceneActRoot root, BehaviorTree<SceneInput, SceneOutput> node) : base(root, node) { }
		protected override void OnEnter() { }
        protected override void OnExit() { }
        protected override void OnActComplete()
        {
            // Completion is the only point where it leaves the chain, because OnEnter and OnExit
            // do nothing.
            entity.Detach(this);
		}
	}
}
