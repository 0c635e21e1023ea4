/*
 * Passes the source size, resolution value and radius to the material and blits through it;
 * without a material the frame is copied unchanged.
 */
using UnityEngine;

namespace game.mono.screen
{
	public abstract class PostFx_Oil_Dll : PostFxBase
	{
		public float radius = 2;
		public float resolutionValue = 1;

		public void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			if (material)
			{
				material.SetInt("_Width", source.width);
				material.SetInt("_Height", source.height);
				material.SetFloat("_ResolutionValue", resolutionValue);
				material.SetFloat("_Radius", radius);
				Graphics.Blit(source, destination, material);
			}
			else
			{
				Graphics.Blit(source, destination);
			}
		}
	}
}
