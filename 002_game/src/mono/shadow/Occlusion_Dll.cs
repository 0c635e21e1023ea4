/*
 * Before its camera renders, publishes the occlusion colour and power as global shader values.
 */
using UnityEngine;

namespace game.mono.shadow {
    [RequireComponent(typeof(Camera))]
    public abstract class Occlusion_Dll : MonoBehaviour {
        public Color color = new Color( 0.5803922f, 0.7529412f, 0.83137256f, 0.32941177f );
        /// <summary>
        /// The inspector keeps power between 0.0001 and 3.
        /// </summary>
        [Range( 1/10000f, 3 )]
        public float power;

        protected void OnPreRender() {
            Shader.SetGlobalColor( "_OCCLUSION_COLOR_", color );
            Shader.SetGlobalFloat( "_OCCLUSION_POWER_", power );
        }
    }
}
