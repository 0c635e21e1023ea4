/*
 * Distorts the screen using a noise texture and a mask. On enable, a hidden child camera is
 * created that renders the mask with maskShader into a small half-precision render texture. When a
 * material and that camera exist, each OnRenderImage re-renders the mask and passes it to the
 * material with the noise, time factor and strength, then blits through the material. Otherwise
 * the frame is copied unchanged. OnDestroy releases the texture and destroys the child camera.
 */
using System;
using pure.utils.material;
using UnityEngine;
using UnityEngine.Serialization;

namespace game.mono.screen
{
    public abstract class PostFx_Distortion_Dll : PostFxBase
    {
        [Range(0, 1)]
        [FormerlySerializedAs("DistortTimeFactor")]
        public float timeFactor = 0.15f;
        [Range(0, 0.2f)]
        [FormerlySerializedAs("DistortStrength")]
        public float strength = 0.01f;
        [Range(1,8)]
        public int sampleRate = 4;
        [FormerlySerializedAs("NoiseTexture")]
        public Texture noiseTex = null;
        
        public Shader maskShader;

        /// <summary>
        /// These property IDs are shared by all instances and are resolved once by init_k.
        /// </summary>
        private static int kDistortTimeFactor;
        private static int kDistortStrength;
        private static bool k_init = false;
        private Camera _additionalCam;
        private RenderTexture _renderTexture;

        private static void init_k()
        {
            if (k_init) return;
            k_init = true;
            kDistortTimeFactor = Shader.PropertyToID("_DistortTimeFactor");
            kDistortStrength = Shader.PropertyToID("_DistortStrength");
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            ensure_extra_camera();
            init_k();
        }

        public void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (material && _additionalCam)
            {
                // An empty replacement tag draws every visible object with maskShader.
                _additionalCam.RenderWithShader(maskShader, "");
                material.SetTexture(ShaderProperty.NoiseTex, noiseTex);
                material.SetTexture(ShaderProperty.MaskTex, _renderTexture);
                material.SetFloat(kDistortTimeFactor, timeFactor);
                material.SetFloat(kDistortStrength, strength);
                Graphics.Blit(source, destination, material);
            }
            else
            {
                Graphics.Blit(source, destination);
            }
        }

        private void ensure_extra_camera()
        {
            if (!_additionalCam)
            {
                //create extra camera
                var gm = new GameObject("__DISTORT_MASK_CAMERA__", typeof(Camera));
                gm.transform.SetParent(transform, false);
                gm.transform.localPosition = Vector3.zero;
                gm.transform.localRotation = Quaternion.identity;
                gm.transform.localScale = Vector3.one;
                // Keeps the helper camera object out of saved scenes and builds.
                gm.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
                _additionalCam = gm.GetComponent<Camera>();
                _additionalCam.CopyFrom(renderCamera);
                _additionalCam.clearFlags = CameraClearFlags.SolidColor;
                _additionalCam.backgroundColor = Color.black;
                // The helper camera sits one depth below the render camera and culls only layer
                // 19, so just objects on that layer reach the mask over a black clear.
                _additionalCam.depth = renderCamera.depth - 1;
                _additionalCam.cullingMask = 1 << 19;
            }

            if (!_renderTexture)
            {
                // sampleRate is a shift, so 4 gives a sixteenth of each screen dimension:
                // 1920×1080 becomes 120×67. The texture is created once and kept until OnDestroy.
                _renderTexture = RenderTexture.GetTemporary(Screen.width>>sampleRate, Screen.height>>sampleRate, 0, RenderTextureFormat.RHalf);
            }
            _additionalCam.targetTexture = _renderTexture;
            _additionalCam.RenderWithShader(maskShader, "");
            // Disabled so that it renders only when RenderWithShader is called, not on its own
            // each frame.
            _additionalCam.enabled = false;
        }

        protected override void OnDestroy()
        {
            if (_renderTexture)
            {
                RenderTexture.ReleaseTemporary(_renderTexture);
                _renderTexture = null;
            }
            if (_additionalCam)
            {
                DestroyImmediate(_additionalCam.gameObject);
                _additionalCam = null;
            }
            base.OnDestroy();
        }
    }
}
