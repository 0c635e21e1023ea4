using game.manager;
using pure.ticker;
using UnityEngine;

namespace game.mono.misc
{
	public abstract class LookAt_Dll : MonoBehaviour, ITicker
	{
		protected void OnEnable()
		{
			GameTicker.mainThreadSceneLife.Add(this);
		}

		public void Tick(double now)
		{
			// Unity null checks are not applied by ??, so a destroyed SceneCenter camera is not
			// replaced by Camera.main.
			var camera = SceneCenter.mainCamera ?? Camera.main;
			transform.LookAt(camera.transform);
		}

		protected void OnDisable()
		{
			GameTicker.mainThreadSceneLife.Remove(this);
		}
	}
}
