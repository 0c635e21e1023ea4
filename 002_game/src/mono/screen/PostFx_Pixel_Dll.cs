/*
 * Blits through the material with pixelAmount along x and a y count scaled by the aspect ratio, so
 * 300 on 1920×1080 gives (300, 168.75). Without a material the frame is copied unchanged.
 */
using UnityEngine;

namespace game.mono.screen
{
    public abstract class PostFx_Pixel_Dll : PostFxBase
    {
        public int pixelAmount = 300;

        public void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (material)
            {
                var sx = pixelAmount;
                var sy = (float) (source.height * pixelAmount) / source.width;
                var vec = new Vector2(sx, sy);
                material.SetVector("_Amount", vec);
                Graphics.Blit(source, destination, material);
            }
            else
            {
                Graphics.Blit(source, destination);
            }
        }
    }
}
