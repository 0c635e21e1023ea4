/*
 * Value type that holds one frame's fog state and either pushes it to global shader keywords and
 * uniforms or switches fog off.
 */
using UnityEngine;

namespace game.mono.mono
{
    public struct FogSetter
    {
        [System.Flags]
        public enum Mode
        {
            UseFog=1,
            UseFogY = 2
        }
        public Mode mode;

        public Vector4 center;

        public Vector4 fogDistance;

        public Vector4 fogParam;

        public Color color;

        public void Enable()
        {
            // Without UseFog the struct only turns fog off, whatever UseFogY says.
            if ((mode & FogSetter.Mode.UseFog) == 0)
            {
                Disable();
            }
            else
            {
                Shader.EnableKeyword("FOG_LINEAR");
                // FOG_Y_AXIS and its distance and center vectors are set only with UseFogY;
                // without that flag this method leaves the keyword as it was.
                if ((mode & FogSetter.Mode.UseFogY) != 0)
                {
                    Shader.EnableKeyword("FOG_Y_AXIS");
                    Shader.SetGlobalVector("pure_FogDistance",fogDistance);
                    Shader.SetGlobalVector("pure_FogCenter", center);
                }
                Shader.SetGlobalVector("unity_FogParams", fogParam);
                Shader.SetGlobalColor("unity_FogColor", color);
            }
        }

        /// <summary>
        /// Turns off both keywords but leaves the global vectors and color in place.
        /// </summary>
        public void Disable()
        {
            Shader.DisableKeyword("FOG_LINEAR");
            Shader.DisableKeyword("FOG_Y_AXIS");
        }
    }
}
