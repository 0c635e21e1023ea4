/*
 * Defines two scene-act runners. One is attached to an actor entity, can hold the scene input lock
 * while it runs, and detaches on completion. The other is plain, and its completion does nothing.
 */
using game.mono.manager;
using pure.behavior;
using pure.entity.interfaces;
using pure.scene;
using pure.ticker;

namespace game.ai.scenetree
{
	/// <summary>
	/// 播放 Entity 相关
	/// </summary>
    public class SceneActRunner_Actor : SceneActRunnerBase, IControlBlocker, IAuxInternalTick, IAuxiliary, ITicker
    {
        /// <summary>
        /// When true, OnEnter registers this runner with SceneManager as a locker and OnExit
        /// removes it, so the lock spans exactly the time between the two.
        /// </summary>
        private readonly bool _isLocker;
        public SceneActRunner_Actor(SceneActRoot root, BehaviorTree<SceneInput, SceneOutput> node, bool isLock) : base(root, node)
        {
            _isLocker = isLock;
		}
		protected override void OnEnter() 
		{
			if(_isLocker)
				SceneManager.AddLocker(this);
		}
		protected override void OnExit()
		{
			if(_isLocker) 
				SceneManager.RemoveLocker(this);
		}
        protected override void OnActComplete()
        {
            entity.Detach(this);
        }
        public SceneSpecialMode sceneMode => SceneSpecialMode.IOLock;
	}
	/// <summary>
	/// 一般的播放
	/// </summary>
	public class SceneActRunner_Normal : SceneActRunnerBase
	{
		protected override void OnActComplete() { }
		/// <summary>
		/// Passes root itself as the tree to run.
		/// </summary>
		public SceneActRunner_Normal(SceneActRoot root) : this(root, root) { }
		public SceneActRunner_Normal(SceneActRoot root, BehaviorTree<SceneInput, SceneOutput> node) : base(root, node) { }
	}
}
