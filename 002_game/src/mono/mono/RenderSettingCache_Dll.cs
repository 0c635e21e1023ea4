/*
 * Keeps a stack of enabled components that each hold a full set of lighting, fog, reflection and
 * skybox values. The top entry, the last one enabled, is the one written into RenderSettings.
 * Enabling an entry that is not yet listed pushes it and applies it at once. It is applied again
 * one frame later if it is still on top, which overwrites anything that changed RenderSettings in
 * between. Disabling an entry removes it and re-applies whichever entry is then last. Removing the
 * only entry leaves RenderSettings as they were.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;
using game.manager;
using pure.utils.mathTools;
using UnityEngine.SceneManagement;

namespace game.mono.mono
{
    public abstract class RenderSettingCache_Dll : MonoBehaviour
    {
        private static readonly List<RenderSettingCache_Dll> cacheList = new List<RenderSettingCache_Dll>();

        public Color                           ambientEquatorColor;
        public Color                           ambientGroundColor;
        public float                           ambientIntensity;
        public Color                           ambientLight;
        public AmbientMode                     ambientMode;
        public SphericalHarmonicsL2            ambientProbe;
        public Color                           ambientSkyColor;
        public Cubemap                         customReflection;
        public DefaultReflectionMode           defaultReflectionMode;
        public int                             defaultReflectionResolution;
        public int                             reflectionBounces;
        public float                           reflectionIntensity;
        public float                           flareFadeSpeed;
        public float                           flareStrength;
        public bool                            fog;
        public Color                           fogColor;
        public FogMode                         fogMode;
        public float                           fogDensity;
        public float                           fogStartDistance;
        public float                           fogEndDistance;
        public float                           haloStrength;
        public Color                           subtractiveShadowColor;
        public Material                        skybox;
        public Light                           sun;

        /// <summary>
        /// An entry that is already listed is neither moved nor applied again, so enabling it twice
        /// keeps its old position.
        /// </summary>
        private static void push_cache(RenderSettingCache_Dll cache)
        {
            if (!cacheList.Contains(cache))
            {
                cacheList.Add(cache);
                cache.private_setup();
            }
        }

        /// <summary>
        /// The out value is always the current top entry, even when the result is false. The result
        /// is true only when that entry lives in the given scene.
        /// </summary>
        internal static bool TryGetCurrentSetting(Scene scene, out RenderSettingCache_Dll cache)
        {
            cache = current;
            return cache && cache.gameObject.scene == scene;
        }

        /// <summary>
        /// Re-applies the last entry after removing any entry, even one that was not on top.
        /// Removing an entry that is not listed does nothing.
        /// </summary>
        private static void release_from_cache(RenderSettingCache_Dll cache)
        {
            if (cacheList.Remove(cache))
            {
                if (cacheList.Count > 0)
                {
                    cacheList[cacheList.Count - 1].private_setup();
                }
            }
        }

        internal static RenderSettingCache_Dll current
        {
            get
            {
                return cacheList.Count > 0 ? cacheList[cacheList.Count - 1] : null;
            }
        }

        /// <summary>
        /// The delayed retry runs through a coroutine, so it does not run if the object is disabled
        /// before the next frame.
        /// </summary>
        protected void OnEnable()
        {
            push_cache(this);
            StartCoroutine(retry_on_delay());
        }

        private System.Collections.IEnumerator retry_on_delay()
        {
            yield return null;
            if (current == this)
            {
                private_setup();
            }
        }

        private void private_setup()
        {
            // ambientEquatorColor is applied here with the other ambient values.
            RenderSettings.ambientEquatorColor = ambientEquatorColor;
            RenderSettings.ambientGroundColor  = ambientGroundColor;
            RenderSettings.ambientIntensity    = ambientIntensity;
            RenderSettings.ambientLight        = ambientLight;
            RenderSettings.ambientMode         = ambientMode;
            RenderSettings.ambientProbe        = ambientProbe;
            RenderSettings.ambientSkyColor     = ambientSkyColor;
            RenderSettings.customReflection    = customReflection;
            RenderSettings.defaultReflectionMode = defaultReflectionMode;
            RenderSettings.defaultReflectionResolution = defaultReflectionResolution;
            RenderSettings.reflectionBounces = reflectionBounces;
            RenderSettings.reflectionIntensity = reflectionIntensity;
            RenderSettings.flareFadeSpeed      = flareFadeSpeed;
            RenderSettings.flareStrength       = flareStrength;
            RenderSettings.fog                 = fog;
            RenderSettings.fogColor            = fogColor;
            RenderSettings.fogMode             = fogMode;
            RenderSettings.fogDensity          = fogDensity;
            RenderSettings.fogStartDistance    = fogStartDistance;
            RenderSettings.fogEndDistance      = fogEndDistance;
            RenderSettings.haloStrength        = haloStrength;
            RenderSettings.subtractiveShadowColor = subtractiveShadowColor;
            RenderSettings.skybox              = skybox;
            RenderSettings.sun                 = sun;
        }

        /// <summary>
        /// Leaves the stack, so the entry below, if any, takes effect.
        /// </summary>
        protected void OnDisable()
        {
            release_from_cache(this);
        }
    }
}
