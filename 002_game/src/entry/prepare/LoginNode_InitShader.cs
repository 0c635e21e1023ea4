/*
 * Loads the shader bundle, kept forever, and when warmUp is set loads its shaders and caches them
 * by name.
 */
using System.Collections;
using System.Collections.Generic;
using pure;
using pure.assetdb;
using UnityEngine;

namespace game.entry.prepare
{
    class LoginNode_InitShader : GameTask
    {
        /// <summary>
        /// Static, so it is shared by all instances and cleared at the start of each warm-up.
        /// </summary>
        static Dictionary<string, Shader> s_cache = new Dictionary<string, Shader>();

        internal string file = "shader/shaders.ab";
        internal bool warmUp = true;

        internal override IEnumerator Start()
        {
            var ab = AssetDB.instance.SelectOne<Asset_Bundle>(AssetType.Bundle, file);
            ab.keepForever = true;
            ab.Use();

            // Loading starts only when the bundle is not yet available, and the task then waits
            // for it.
            if (!ab.available){
                ab.Load(true);
                while( !ab.available ) yield return null;
            }

            // Without warm-up the task completes here.
            if (!warmUp){
                isDone = true;
                yield break;
            }

            //预热着色器
            s_cache.Clear();
            var bundle = ab.nativeBundle;
            var aysnc = bundle.LoadAllAssetsAsync<Shader>();
            while( !aysnc.isDone ) yield return null;
            
            var shaders = aysnc.allAssets;

            for (int i = 0; i < shaders.Length; i++)
            {
                // Entries that are not shaders or are destroyed are skipped; for the rest, the
                // result of Shader.Find by name is cached, and on a repeated name the error is
                // logged and the first entry kept.
                if (!(shaders[i] is Shader s) || s == null) continue;

                var sn = s.name;
                var shader = Shader.Find(sn);

                if (s_cache.ContainsKey(sn))
                {
                    Debug.LogError($"shader {sn} conflict");
                }
                else
                {
                    s_cache.Add(sn, shader);
                }
            }

            isDone = true;
        }
    }
}
