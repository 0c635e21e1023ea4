/*
 * Shader property and keyword names held as constants so every user shares one spelling. The
 * unity_-prefixed names match Unity's built-in fog uniforms.
 */
using UnityEngine;
using UnityEngine.Rendering;
using game.ai.firefx;

namespace pure.scene.enumerators
{
    public static class ShaderKey
    {
        public const string WeatherColor = "pure_WeatherColor";
        public const string ShadowIntensity = "pure_ShadowIntensity";

        /// <summary>
        /// FOG_LINEAR is the name of Unity's linear fog shader keyword.
        /// </summary>
        public const string FOG_LINEAR = "FOG_LINEAR";

        public const string FOG_AXIS = "FOG_Y_AXIS";

        public const string UnityFogColor = "unity_FogColor";

        public const string FogCenter = "pure_FogCenter";

        public const string FogDistance = "pure_FogDistance";

        public const string UnityFogParams = "unity_FogParams";
    }
}
