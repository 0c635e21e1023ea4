/*
 * Starts a scene's initial behaviour tree. StartAction takes the root from the assigned action and
 * hands it to a Runner on the main-thread scene ticker. The Runner waits until the follow target
 * is a model entity, then builds and enters the tree once with that entity. It ticks the tree each
 * frame and unregisters itself when the tree is done.
 */
using game.ai.scenetree;
using game.manager;
using pure.ticker;
using pure.refactor.attributes;
using pure.utils.memory;
using UnityEngine;
using game.mono.ai;
using game.mono.data.npc;
using game.mono.isometric;

namespace game.mono.mono
{
	public abstract class SceneStarter_Dll : MonoBehaviour
	{
		[PropertyDescriptor("初始化行为树")]
		public SceneActData_Dll action;

		[HideInInspector]
		public AwakableMono[] awakeList = new AwakableMono[0];

		[HideInInspector]
		public NpcInstance_Dll[] npcs = new NpcInstance_Dll[0];

		[HideInInspector]
		public IsoCanvas_Dll[] canvasList = new IsoCanvas_Dll[0];

		[HideInInspector]
		public GameObject[] pooling = new GameObject[0];

		[PropertyDescriptor("对象池尺寸")]
		public int poolSize = 1;

		public bool done { get; private set; }

		public void StartAction()
		{
			if (action)
			{
				var root = action.GetControl();
				if (root != null) {
					GameTicker.mainThreadSceneLife.Add(new Runner(root));
				}
			}
		}

		class Runner : ITicker
		{
			private SceneActRunner_Normal _tree;
			private readonly SceneActRoot _source;

			internal Runner(SceneActRoot source)
			{
				_source = source;
			}

			void ITicker.Tick(double now)
			{
				var player = SceneCenter.followTarget as game.ai.entity.IModelEntity;
				if (player == null) return;

				// The tree is bound to the first follow target seen; later target changes do not
				// rebind it.
				if (_tree == null) {
					_tree = new SceneActRunner_Normal(_source);
					_tree.SetEntity(player);
					_tree.Enter();
				}


				_tree.Tick(now);

				if (_tree.Done) {
					GameTicker.mainThreadSceneLife.Remove(this);
				}
			}
		}
	}
}
