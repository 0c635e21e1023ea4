using game.cam;
using game.manager;
using game.ai.scenetree;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class CameraShakeTests
	{
		// FireFxAct_ShakesScreen's coefficient on the perspective camera: following puts the camera
		// at the shake's offset, and once the shake is gone it is back where it was.
		[Fact]
		public void PerspectiveCameraFollowsWithTheShake()
		{
			var go = new GameObject("camera", typeof(Camera));
			go.SetActive(false);
			var cam = go.AddComponent<global::mono.persp.CameraSetting>();
			cam.data = new global::mono.persp.CameraData();
			go.SetActive(true);
			((ICameraControl)cam).viewMode = CameraViewMode.BIRD;
			new CameraTarget();
			var shake = new CameraShakeCeoff { offset = new Vector3(0, 1, 0) };
			cam.shaker.Add(shake);
			cam.UpdateFollow();
			Assert.Equal(new Vector3(0, 1, 0), go.transform.position);
			cam.shaker.Remove(shake);
			cam.UpdateFollow();
			Assert.Equal(Vector3.zero, go.transform.position);
			SceneCenter.camCtrl = null;
			SceneCenter.mainCamera = null;
			Object.DestroyImmediate(go);
		}
	}
}
