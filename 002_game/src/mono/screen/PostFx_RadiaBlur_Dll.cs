/*
 * Applies a radial blur to the camera image. Pass 0 of a material created on the first render
 * draws a blurred, downsampled copy around blurCenter. Pass 1 then blends that copy over the
 * source using the lerp, near and sample-count values. It derives directly from MonoBehaviour and
 * finds its shader by name.
 */
using UnityEngine;

namespace game.mono.screen
{
    [RequireComponent(typeof (Camera))]
    public abstract class PostFx_RadiaBlur_Dll : MonoBehaviour
    {
        [Range(0, 0.05f)]
        public float blurFactor = 0.02f;

        [Range(0, 5)]
        public float lerpFactor = 2;

        [Range(0, 0.5f)]
        public float nearFactor = 0f;

        [Range(1, 10)]
        public int sampleCount = 6;

        public int downSampleFactor = 2;

        public Vector2 blurCenter = new Vector2(0.5f, 0.5f);

        private Material _material;

        /// <summary>
        /// Built on the first render and shared by all instances.
        /// </summary>
        private static IntProperty property;

        class IntProperty
        {
            public int blurFactor = Shader.PropertyToID("_BlurFactor");
            public int blurCenter = Shader.PropertyToID("_BlurCenter");
            public int blurTex = Shader.PropertyToID("_BlurTex");
            public int lerpFactor = Shader.PropertyToID("_LerpFactor");
            public int nearFactor = Shader.PropertyToID("_NearFactor");
            public int sampleCount = Shader.PropertyToID("_SampleCount");
        }

        protected void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // When the lerp factor is at or below 0.001 the source is copied through unblurred.
            if (lerpFactor <= 0.001f)
            {
                Graphics.Blit(source, destination);
                return;
            }
            if (property == null) property = new IntProperty();
            if (_material == null)
            {
                _material = new Material(Shader.Find("Pure/Screen/RadiaBlur"));
            }

            // downSampleFactor 2 quarters each dimension, so 1280×720 becomes 320×180.
            var temporary = RenderTexture.GetTemporary(source.width >> downSampleFactor, source.height >> downSampleFactor, 0, source.format);
            _material.SetFloat(property.blurFactor, blurFactor);
            _material.SetVector(property.blurCenter, blurCenter);
            Graphics.Blit(source, temporary, _material, 0);

            // The blurred texture has to be bound before pass 1 reads it, and it is released only
            // after that blit.
            _material.SetTexture(property.blurTex, temporary);
            _material.SetFloat(property.lerpFactor, lerpFactor);
            _material.SetFloat(property.nearFactor, nearFactor);
            _material.SetInt(property.sampleCount, sampleCount);

            Graphics.Blit(source, destination, _material, 1);
            RenderTexture.ReleaseTemporary(temporary);
        }

        public static double prevTime = 0;
    }
}
