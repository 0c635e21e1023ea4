/*
 * Preloads the UI style bundle. It finds the bundle entry, loads it with its related bundles while
 * showing progress, and pins them all permanently. It then takes every GameObject in the bundle
 * from the pool and returns them, which warms the pool. A missing bundle sets the error, but Start
 * still marks the step done.
 */
using pure.assetdb;
using pure.ui;
using game.ui;
using game.entry.prepare;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pure.utils.memory;
using pure.net.http;

namespace game.entry.prepare
{
    class LoginNode_InitStyle : GameTask
    {
        internal string file = "prefab/ui/style.ab";
        internal string sub = "sub_0";
        internal string lua = "Bar_InitStyle";

        internal override System.Collections.IEnumerator Start()
        {
            var e = cache_process();
            while (e.MoveNext()) yield return null;

            isDone = true;
        }

        IEnumerator cache_process()
        {
            var tb = AssetDB.instance.Sheet(AssetType.Bundle);
            var ab = tb.SelectOne<Asset_Bundle>(this.file);
            if (ab == null)
            {
                errmsg = this.file + " lost";
                error = true;
                yield break;
            }

            // The bar is disposed when the block ends, after the pool warm-up has finished.
            using (var bar = this.entity.GetLuaBar(this.sub, this.lua).SetKeep(false))
            {
                bar.SetProgress(0, 1);
                BundleCollection bundles = new BundleCollection();
                ab.FindRelatedBundleData(bundles);
                bundles.Lock();

                yield return null;

                var action = bundles.Load();
                while (!action.isDone)
                {
                    bar.SetProgress(action.progress, 1);
                    yield return null;
                }

                // Pinned only after loading completes, so every loaded bundle stays in memory.
                foreach (var it in bundles)
                    it.keepForever = true;

                using (var rs = new RecycleListVO<GameObject>())
                {
                    var list = ab.nativeBundle.LoadAllAssets<GameObject>();
                    var openList = rs.list;
                    for (int i = 0, len = list.Length; i < len; i++)
                    {
                        var o = list[i];
                        // Scroll views are pooled ten times and every other object once, so a
                        // bundle with two plain objects and one scroll view creates 12 instances.
                        int qty = o.GetComponent<ScrollRect_Dll>() ? 10 : 1;
                        for (int q = 0; q < qty; q++)
                        {
                            var t = GameObjectPool.Get(o, LifeMode.LongLife);
                            t.SetActive(true);
                            openList.Add(t);
                        }

                        // Updates the bar and yields only at indices 0, 5, 10 and so on, to spread
                        // instantiation over several frames.
                        if (i % 5 == 0)
                        {
                            bar.SetProgress(i, len);
                            yield return null;
                        }
                    }

                    // Instances go back only after all have been created, so each copy is a
                    // distinct pooled object.
                    for (int i = 0; i < openList.Count; i++)
                        GameObjectPool.Back(openList[i]);
                }
            }

        }
    }
}
