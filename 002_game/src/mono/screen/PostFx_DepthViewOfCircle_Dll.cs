/*
 * Blurs the camera image and blends the blur back over the original around a screen-space centre.
 * If no shader is assigned, OnEnable finds one by name. OnRenderImage copies the frame into a
 * downsampled texture and runs pass 0 twice as a separable blur, first with a horizontal offset
 * and then with a vertical one. Pass 1 then combines the source with that blurred texture using
 * the lerp, near and centre values.
 */
using UnityEngine;

namespace game.mono.screen
{
	public abstract class PostFx_DepthViewOfCircle_Dll : PostFxBase
	{
		[Range(0.001f, 5f)]
		public float lerpFactor = 2f;
		public float nearFactor = 0f;
		public int sampleScale = 1;
		public int downSample = 2;
		public Vector2 blurCenter = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The property IDs are built on the first render and are shared by all instances.
		/// </summary>
		private static IntProperty property;
		private class IntProperty
		{
			public int blurCenter = Shader.PropertyToID("_BlurCenter");
			public int blurTex = Shader.PropertyToID("_BlurTex");
			public int lerpFactor = Shader.PropertyToID("_LerpFactor");
			public int nearFactor = Shader.PropertyToID("_NearFactor");
			public int offset = Shader.PropertyToID("_Offset");
		}

		protected override void OnEnable()
		{
			if (!shader)
			{
				shader = Shader.Find("Pure/Screen/DepthViewCircle");
			}
			base.OnEnable();
		}

		protected void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			if (lerpFactor <= 0.001f || !material)
			{
				Graphics.Blit(source, destination);
			}
			else
			{
				if (property == null) property = new IntProperty();
				Material mat = material;

				// downSample is a bit shift, so 2 gives a quarter of each dimension: 1920×1080
				// becomes 480×270.
				RenderTexture temporary = RenderTexture.GetTemporary(source.width >> downSample, source.height >> downSample, 0, source.format);
				RenderTexture temporary2 = RenderTexture.GetTemporary(source.width >> downSample, source.height >> downSample, 0, source.format);

				Graphics.Blit(source, temporary);

				mat.SetVector(property.offset, new Vector4(sampleScale, 0, 0, 0));
				Graphics.Blit(temporary, temporary2, mat, 0);
				mat.SetVector(property.offset, new Vector4(0, sampleScale, 0, 0));
				Graphics.Blit(temporary2, temporary, mat, 0);

				mat.SetTexture(property.blurTex, temporary);
				mat.SetFloat(property.lerpFactor, lerpFactor);
				mat.SetFloat(property.nearFactor, nearFactor);
				// The camera's forward y goes, negated, into the z of _BlurCenter, so the value is
				// positive when the view tilts downward.
				var n = transform.forward.y;

				mat.SetVector(property.blurCenter, new Vector4(blurCenter.x, blurCenter.y, -n, 0));


				Graphics.Blit(source, destination, mat, 1);

				RenderTexture.ReleaseTemporary(temporary2);
				RenderTexture.ReleaseTemporary(temporary);
			}
		}
	}
}
