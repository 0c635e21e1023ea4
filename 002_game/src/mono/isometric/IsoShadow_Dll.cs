/*
 * Makes its camera render with the Pure/Shadow/IsometricRenderer replacement shader, matched on
 * the RenderTarget tag. Each Draw publishes a global matrix from MatrixUtils.CalcShadowMatrix,
 * built from the up normal, the origin and dir, together with the shadow color.
 */
using pure.utils.mathTools;
using UnityEngine;

namespace game.mono.isometric
{
    [RequireComponent(typeof(Camera))]
    public abstract class IsoShadow_Dll : IsoBase
    {
        private Camera _camera;
        public Color color = Color.black;
        public Vector3 dir = new Vector3(1f, -1f, 0f);

        protected override void OnEnable()
        {
            if (!_camera)
            {
                _camera = base.GetComponent<Camera>();
                Shader matShadow = Shader.Find("Pure/Shadow/IsometricRenderer");
                _camera.SetReplacementShader(matShadow, "RenderTarget");
            }

            base.OnEnable();
        }

        protected override void Draw()
        {
            var m = MatrixUtils.CalcShadowMatrix(Vector3.up, Vector3.zero, dir);
            Shader.SetGlobalMatrix("_ISO_SHADOW_MATRIX", m);
            Shader.SetGlobalColor("_ISO_SHADOW_COLOR", color);
        }
    }
}
