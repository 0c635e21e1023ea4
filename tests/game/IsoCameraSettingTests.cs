using mono.isometric;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class IsoCameraSettingTests
	{
		// An iso camera woken without its data asset: Awake runs through and takes the default
		// smoothing and the camera's size.
		[Fact]
		public void CameraWithoutDataWakesWithDefaults()
		{
			var go = new GameObject("camera", typeof(Camera));
			go.GetComponent<Camera>().orthographicSize = 6;
			var cam = go.AddComponent<IsoCameraSetting>();
			Assert.Equal(1, cam.elaticity);
			Assert.Equal(6, cam.rawOrthsize);
			Object.DestroyImmediate(go);
		}
	}
}
