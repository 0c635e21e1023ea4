// Unity stand-in: device and quality settings of the stand-in player (a plain desktop device).
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        /// <summary>
        /// These are fixed answers for a plain desktop device; Unity queries the actual graphics
        /// hardware.
        /// </summary>
        public static bool supportsInstancing => true;
        public static CopyTextureSupport copyTextureSupport => CopyTextureSupport.Basic | CopyTextureSupport.Copy3D | CopyTextureSupport.DifferentTypes | CopyTextureSupport.TextureToRT | CopyTextureSupport.RTToTexture;
        // no battery: the engine reports -1
        public static float batteryLevel => -1f;
        /// <summary>
        /// Every format is reported as supported and the argument is ignored; Unity answers from
        /// the device's capabilities.
        /// </summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }

    public sealed class QualitySettings
    {
        static int s_Level;
        public static int asyncUploadTimeSlice { get; set; } = 2;
        public static int asyncUploadBufferSize { get; set; } = 16;
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index) => s_Level = index;
    }

    public sealed class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static AmbientMode ambientMode { get; set; }
        public static Color ambientLight { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
        public static SphericalHarmonicsL2 ambientProbe { get; set; }
        public static Cubemap customReflection { get; set; }
        public static DefaultReflectionMode defaultReflectionMode { get; set; }
        public static int defaultReflectionResolution { get; set; } = 128;
        public static int reflectionBounces { get; set; } = 1;
        public static float reflectionIntensity { get; set; } = 1f;
        public static float flareFadeSpeed { get; set; } = 3f;
        public static float flareStrength { get; set; } = 1f;
        public static float haloStrength { get; set; } = 0.5f;
        public static Color subtractiveShadowColor { get; set; }
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
    }

    public sealed class LightmapSettings
    {
        static LightmapData[] s_Lightmaps = new LightmapData[0];
        public static LightmapData[] lightmaps { get => s_Lightmaps; set => s_Lightmaps = value ?? new LightmapData[0]; }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// This struct is empty here and carries no coefficients, unlike Unity's, which holds the
    /// ambient probe's coefficients.
    /// </summary>
    public struct SphericalHarmonicsL2
    {
    }
}
