using System.Reflection;
using game.mono.isometric;
using game.mono.manager;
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

		// The raw background moves its layers off the main camera; after the quality level dips
		// below its threshold (layers given back) and rises again, the next render takes them off
		// again, so they are not drawn twice.
		[Fact]
		public void RawBackgroundHidesLayersAgainAfterQualityDip()
		{
			int quality = SceneManager.qualityLevel;
			var go = new GameObject("camera");
			go.SetActive(false);
			var cam = go.AddComponent<Camera>();
			go.AddComponent<IsoCameraSetting>();
			var queue = go.AddComponent<IsoRenderQueue>();
			queue.method = RenderReplaceMethod.RawBackground;
			go.SetActive(true);
			int mask = queue.rawSetting.mask;
			// The engine calls OnPreRender by name before the camera renders.
			MethodInfo preRender = typeof(IsoRenderQueue_Dll).GetMethod("OnPreRender", BindingFlags.Instance | BindingFlags.NonPublic);
			try
			{
				SceneManager.qualityLevel = (int)IsoRenderQueue_Dll.GraphicLevel.Good;
				preRender.Invoke(queue, null);
				Assert.Equal(0, cam.cullingMask & mask);
				SceneManager.qualityLevel = (int)IsoRenderQueue_Dll.GraphicLevel.Fastest;
				preRender.Invoke(queue, null);
				Assert.Equal(mask, cam.cullingMask & mask);
				SceneManager.qualityLevel = (int)IsoRenderQueue_Dll.GraphicLevel.Good;
				preRender.Invoke(queue, null);
				Assert.Equal(0, cam.cullingMask & mask);
			}
			finally
			{
				SceneManager.qualityLevel = quality;
				Object.DestroyImmediate(go);
			}
		}
	}
}
