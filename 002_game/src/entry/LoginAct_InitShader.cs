/*
 * Loads the shader bundle and marks it to be kept for good. When warmUp is set, it also waits
 * about 0.3 seconds, loads every shader in the bundle and caches the Shader.Find result by name,
 * one shader per frame. The cache is static, so it is shared by all instances and cleared on each
 * warm-up.
 */
using System.Collections;
using System.Collections.Generic;

using pure.assetdb;
using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.debug;

using UnityEngine;

using Object = UnityEngine.Object;

namespace game.entry {
    public class LoginAct_InitShader : CpxLoginAction {
        public bool warmUp;
        private static Dictionary<string, Shader> cache = new Dictionary<string, Shader>();

        protected override void OnStart(CpxInput input, CpxOutput output) {
            GetContext<RpxProgress>(input).Start(process(warmUp));
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return GetContext<RpxProgress>(input).MoveNext();
        }
        private static IEnumerator process(bool warm) {
            Asset_Bundle ab = AssetDB.instance.SelectOne<Asset_Bundle>(AssetType.Bundle, "shader/shaders.ab");
            ab.keepForever = true;
            // A bundle that is already available is not loaded again. Otherwise the coroutine
            // yields until it becomes available.
            if (!ab.available) {
                ab.Load(true);
                while (!ab.available)
                    yield return null;
            }
            if (!warm) yield break;
            float now = Time.unscaledTime;
            // Waits until more than 0.3 seconds of unscaled time have passed before loading the
            // shaders.
            while (true) {
                if (Time.unscaledTime - now > 0.3)
                    break;
                yield return null;
            }
            cache.Clear();
            AssetBundle r = ab.nativeBundle;
            AssetBundleRequest aysnc = r.LoadAllAssetsAsync<Shader>();
            while (!aysnc.isDone)
                yield return null;
            Object[] shaders = aysnc.allAssets;
            for (int i = 0; i < shaders.Length; ++i) {
                // Yielding at the top of each pass spreads the lookups out to one per frame.
                yield return null;
                var s = shaders[i] as Shader;
                if (!s || s == null) continue;
                var name = s.name;
                var sh = Shader.Find(name);
                // A second shader with a name that is already cached is logged, and the first
                // entry is kept.
                if (cache.ContainsKey(name)) {
                    Debug.LogError($"shader {name} conflict");
                    continue;
                }
                cache.Add(name, sh);
            }
        }
    }
}
