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
			// Unity null checks are not applied by ??, so == null is used to replace a destroyed
			// SceneCenter camera with Camera.main.
			Camera camera = SceneCenter.mainCamera;
			if (camera == null) camera = Camera.main;
			transform.LookAt(camera.transform);
		}

		protected void OnDisable()
		{
			GameTicker.mainThreadSceneLife.Remove(this);
		}
	}
}
