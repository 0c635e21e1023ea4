/*
 * Reports loaded resources for debugging. Print logs per-type counts of materials, textures and
 * meshes, groups them by name and logs the change against the snapshot kept from the previous
 * call, then stores the new snapshot. PrintGameObjectPoolUsage compares the prefabs parked under
 * the long-life base object with asset bundles flagged keepForever, and logs mismatches in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace pure.utils.memory
{
    public static class MemoryResourcePrint
    {
        public static bool unloading = false; //卸载前置函数可用于观察 内存被哪些资源引用

        static History materials;
        static History textures;
        static History meshs;

        public static void PrintUnloadingElement(string message, UnityEngine.Object context)
        {
            if (unloading == false)
                return;
        }


        public static void Print()
        {
            print_object<Material>(ref materials);
            print_object<Texture2D>(ref textures);
            print_object<Mesh>(ref meshs);
        }

        static void print_object<T>(ref History history) where T : UnityEngine.Object
        {
            // FindObjectsOfTypeAll returns every loaded object of the type, including assets and
            // hidden objects, not only scene objects.
            var res_ab = Resources.FindObjectsOfTypeAll<T>();
            Debug.Log(string.Format(
                "-------- count of <{0}> current:{1} ,history:{2}--------",
                typeof(T), res_ab.Length, history == null ? 0 : history.count
                ));

            StringBuilder sb = new StringBuilder();
            // Counts objects per name, so three textures named "x" give hash["x"] == 3.
            var hash = new Dictionary<string, int>();
            for (int i = 0; i < res_ab.Length; i++)
            {
                var name = res_ab[i].name;
                if (!hash.ContainsKey(name))
                {
                    hash.Add(name, 1);
                }
                else
                {
                    hash[name]++;
                }
            }


            sb.Length = 0;
            // On the first call there is no snapshot, so only the count line is logged.
            if (history != null)
            {
                sb.AppendFormat("dif<{0}>--------------\r\n", typeof(T));
                // Names new since the last snapshot are logged as added. For names whose count
                // changed, the counts and delta are logged, e.g. 2 before and 3 now gives +1.
                foreach (var kp in hash)
                {
                    if (!history.hash.ContainsKey(kp.Key))
                    {
                        sb.AppendFormat("{0} add {1}\r\n", kp.Key, kp.Value);
                    }
                    else
                    {
                        var hold = history.hash[kp.Key];
                        var delta = kp.Value - hold;
                        if (delta > 0)
                        {
                            sb.AppendFormat("{0} {1}=>{2} +{3}\r\n", kp.Key, kp.Value, hold, delta);
                        }
                        else if (delta < 0)
                        {
                            sb.AppendFormat("{0} {1}=>{2} -{3}\r\n", kp.Key, kp.Value, hold, delta);
                        }
                    }
                }

                // Names present in the old snapshot but gone now are logged as deleted, with their
                // old count.
                foreach (var kp in history.hash)
                {
                    if (!hash.ContainsKey(kp.Key))
                    {
                        sb.AppendFormat("{0} delete {1}\r\n", kp.Key, kp.Value);
                    }
                }

                Debug.Log(sb);
            }

            // The snapshot is replaced on every call, so each diff is against the immediately
            // preceding Print.
            history = new History()
            {
                count = res_ab.Length,
                hash = hash,
            };
        }

        /// <summary>
        /// Snapshot of one type: the per-name counts and the total object count.
        /// </summary>
        class History
        {
            internal Dictionary<string, int> hash;
            internal int count;
        }

        public static void PrintGameObjectPoolUsage()
        {
            // GetPoolingPrefabs also removes long-life pools whose prefab was destroyed.
            var prefabs = GameObjectPool.GetPoolingPrefabs(LifeMode.LongLife);
            var prefabsHash = new System.Collections.Generic.HashSet<GameObject>();
            foreach (var prefab in prefabs)
            {
                prefabsHash.Add(prefab);
            }

            var root = GameObjectUtils.longLiveObject.transform;
            var hashed = new System.Collections.Generic.HashSet<GameObject>();
            for (int i = 0; i < root.childCount; i++)
            {
                var go = root.GetChild(i).gameObject;
                // Pooled instances are mapped back to their prefab, and children without
                // IPrefabSource are recorded as themselves. Children whose prefab is gone are
                // logged and skipped.
                var info = go.GetComponent<IPrefabSource>();
                if (info != null)
                {
                    var p = info.prefab;
                    if (p)
                    {
                        go = p;
                    }
                    else
                    {
                        Debug.LogError($"{go} has info {info} but no prefab");
                        continue;
                    }
                }

                hashed.Add(go);
            }

            var sb = new StringBuilder();
            var abset = new System.Collections.Generic.HashSet<pure.assetdb.Asset_Bundle>();
            var cachePrefabs = new System.Collections.Generic.HashSet<string>();
            // From here on only names are compared with the asset sheet.
            foreach (var go in hashed)
            {
                cachePrefabs.Add(go.name);
            }

            var sheet = pure.assetdb.AssetDB.instance.Sheet(pure.assetdb.AssetType.Prefab);
            // For each prefab entry whose name matches a cached object, abset is passed to
            // FindRelativeBundleData; the set is then read as the bundles those prefabs relate to.
            sheet.ForEach((pure.assetdb.Asset_Prefab o) =>
            {
                if (cachePrefabs.Contains(o.name))
                    o.FindRelativeBundleData(abset);
            });

            foreach (var ab in abset)
            {
                // A related bundle that is not flagged keepForever is reported as "miss deleted".
                if (!ab.keepForever)
                {
                    sb.AppendFormat("miss deleted: {0}\r\n", ab.name);
                }
            }

            foreach (var ab in pure.assetdb.AssetDB.instance.Sheet(pure.assetdb.AssetType.Bundle).ToArray<pure.assetdb.Asset_Bundle>())
            {
                // A keepForever bundle that no cached prefab relates to is reported as "not using
                // but keep".
                if (ab.keepForever && !abset.Contains(ab))
                {
                    sb.AppendFormat("not using but keep: {0}\r\n", ab.name);
                }
            }

            Debug.Log(sb);
        }
    }
}
