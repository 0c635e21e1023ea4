/*
 * Draws an outline around what a hidden helper camera renders. When outlineShader is set, OnEnable
 * builds a material and a downscaled render texture, then creates a disabled camera that copies
 * the main camera's settings and targets that texture. Each OnRenderImage renders the helper
 * camera, optionally with the shader as a replacement, and blurs the result with alternating
 * vertical and horizontal passes. It then derives the outline with pass 1 and composites it over
 * the frame with pass 2. OnDisable destroys the texture and the camera.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace game.mono.screen
{
    public abstract class PostFx_OcclusionOutlineCamera_Dll : PostFxBase
    {
        public Shader outlineShader;
        public GameObject target;
        public float sampleScale = 1;
        public int downScale = 1;
        public int iteration = 2;
        public CompareFunction ztest = CompareFunction.LessEqual;
        public Color outlineColor = Color.red;

        [Range(0, 10)]
        public float outlineStrength = 3;

        private RenderTexture _renderTexture;
        private Material _outlineMaterial;
        private Camera _additionCamera;
        private Camera _main;

        public bool replaceShader = false;

        protected override void OnEnable()
        {
            if (!outlineShader) return;
            _main = GetComponent<Camera>();

            if (!_outlineMaterial)
            {
                _outlineMaterial = new Material(outlineShader);
            }

            if (!_renderTexture)
            {
                // Half-float ARGB is used only when the main camera has HDR off and the platform
                // supports that format; otherwise ARGB32 is used.
                var format =
                    !_main.allowHDR && SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf)
                        ? RenderTextureFormat.ARGBHalf
                        : RenderTextureFormat.ARGB32;
                // The 24-bit depth buffer lets the helper camera depth-test its own geometry, and
                // downScale 1 halves each dimension.
                _renderTexture = new RenderTexture(Screen.width >> downScale, Screen.height >> downScale, 24, format)
                {
                    hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild,
                    autoGenerateMips = false
                };
            }

            create_add_camera();
        }

        private void create_add_camera()
        {
            if (!_additionCamera)
            {
                var gm = new GameObject("__OUTLINE_CAMERA__") {hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild};
                gm.transform.SetParent(transform, false);
                _additionCamera = gm.AddComponent<Camera>();
                _additionCamera.enabled = false;
                pure.utils.mathTools.ShadowMath.CopySetting(_main, _additionCamera);
                _additionCamera.targetTexture = _renderTexture;
                _additionCamera.depthTextureMode = DepthTextureMode.Depth;
                _additionCamera.clearFlags = CameraClearFlags.SolidColor;
                // Clears to transparent black so that pixels where nothing was drawn stay empty.
                _additionCamera.backgroundColor = new Color(0f, 0f, 0f, 0f);
                _additionCamera.depth = 10;
            }
        }

        protected void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (material && _renderTexture)
            {
                // The blur targets take the source size shifted by downScale, which can differ
                // from the Screen-based render texture size set on enable.
                var w = source.width >> downScale;
                var h = source.height >> downScale;


                _renderTexture.DiscardContents();
                if (replaceShader)
                {
                    // Draws only objects whose shaders carry a RenderTarget tag, each with the
                    // matching subshader of outlineShader.
                    _additionCamera.RenderWithShader(outlineShader, "RenderTarget");
                }
                else
                {
                    _additionCamera.Render();
                }

                var temp = RenderTexture.GetTemporary(w, h, 0, RenderTextureFormat.ARGB32);
                var temp2 = RenderTexture.GetTemporary(w, h, 0, RenderTextureFormat.ARGB32);


                // The first two passes and the loop all set the same "_offset" shader property.
                material.SetVector("_offset", new Vector4(0, sampleScale, 0, 0));
                // This pair and the loop give 1 + iteration blur rounds in both directions, so
                // iteration 2 means six pass-0 blits.
                Graphics.Blit(_renderTexture, temp, material, 0);
                material.SetVector("_offset", new Vector4(sampleScale, 0, 0, 0));
                Graphics.Blit(temp, temp2, material, 0);
                for (int i = 0; i < iteration; i++)
                {
                    // Discarding before an overwrite tells Unity the old contents are not needed.
                    temp.DiscardContents();
                    material.SetVector("_offset", new Vector4(0, sampleScale, 0, 0));
                    Graphics.Blit(temp2, temp, material, 0);
                    material.SetVector("_offset", new Vector4(sampleScale, 0, 0, 0));
                    temp2.DiscardContents();
                    Graphics.Blit(temp, temp2, material, 0);
                }

                material.SetTexture("_BlurTex", temp2);
                temp.DiscardContents();
                // Pass 1 combines the unblurred helper render with the blur from _BlurTex into
                // temp.
                Graphics.Blit(_renderTexture, temp, material, 1);

                material.SetTexture("_BlurTex", temp);
                material.SetFloat("_OutlineStrength", outlineStrength);

                // Pass 2 composites the frame with the outline, now bound as _BlurTex and scaled
                // by _OutlineStrength.
                Graphics.Blit(source, destination, material, 2);

                RenderTexture.ReleaseTemporary(temp);
                RenderTexture.ReleaseTemporary(temp2);
            }
            else
            {
                Graphics.Blit(source, destination);
            }
        }


        private void release_rt()
        {
            if (_additionCamera)
            {
                // Unbinds the texture first so that the camera does not keep a destroyed target.
                _additionCamera.targetTexture = null;
            }

            if (_renderTexture)
            {
                DestroyImmediate(_renderTexture);
                _renderTexture = null;
            }
        }

        /// <summary>
        /// Shows the helper render in a box 300 pixels wide at the top-left, with its height
        /// following the screen aspect: on 1920×1080 it is 168.75 tall.
        /// </summary>
        protected void OnGUI()
        {
            if (!_renderTexture) return;
            var rect = new Rect(0, 0, 300, 300f * Screen.height / Screen.width);
            GUI.Box(rect, _renderTexture);
        }

        protected void OnDisable()
        {
            release_rt();
            if (_additionCamera)
            {
                DestroyImmediate(_additionCamera.gameObject);
            }
        }
    }
}
