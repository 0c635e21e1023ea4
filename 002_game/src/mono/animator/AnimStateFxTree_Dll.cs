/*
 * Animator state behaviour that runs a fire-effect tree when its state is entered. It adds a
 * RunnerMono component to the animator's GameObject, whose coroutine looks up the FireFxRoot named
 * by fxTree, wraps the GameObject in an AnimEntity and ticks an FxFireRunner every frame until the
 * runner is done.
 */
using UnityEngine;
using game.ai.entity;
using game.ai.firefx.core;
using pure.assetdb;
using pure.utils.fileTools;
using System.Collections;
using pure.refactor.attributes;
using game.ai.runner;
using pure.ticker;

namespace game.mono.animator
{
	//挂在动画状态 跑动一个特效树
	public abstract class AnimStateFxTree_Dll : StateMachineBehaviour
	{
		[Asset(".tree","树文件")]
		public string fxTree;

		bool _running=false;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (_running) return;



			_running = true;
			var runner = animator.gameObject.AddComponent<RunnerMono>();
			runner.Play(fxTree, animator);
		}

		/// <summary>
		/// Exit only clears the guard; a tree that has already started keeps running on its
		/// RunnerMono until it finishes.
		/// </summary>
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateExit(animator, stateInfo, layerIndex);
			_running = false;
		}

		private class AnimEntity : NativeEntity
		{
			internal AnimEntity(GameObject go, Animator animator)
			{
				Attach<SingleRenderer>(new SingleRenderer(go, animator));
				MoveTo(go.transform.position);
				name = go.name;
			}
		}

		private class RunnerMono : MonoBehaviour
		{
			internal void Play(string fx, Animator animator)
			{
				StartCoroutine(DoPlay(fx, animator));
			}

			private IEnumerator DoPlay(string tree, Animator animator)
			{
				if (TreeFileUtils.TryGet(tree, out FireFxRoot fx))
				{
					var model = new AnimEntity(gameObject, animator);
					var runner = new FxFireRunner(model, fx);
					model.time = GameTicker.GetTime();
					while (true)
					{
						model.time = GameTicker.GetTime();
						runner.Tick(model.time.time);
						if (runner.Done)
						{
							runner.Dispose();
							break;
						}

						yield return null;
					}
				}

				// The runner component removes itself whether or not the tree was found.
				Destroy(this);
			}
		}
	}
}
