/*
 * Loads the UI style bundle together with its related bundles, marks all of them to be kept, and
 * pre-instantiates each prefab it contains into the long-life GameObject pool. The login bar is
 * updated along the way. Prefabs with a ScrollRect_Dll component get ten pooled instances, others
 * one. Every instance is handed back to the pool at the end.
 */
using System.Collections;
using System.Collections.Generic;

using game.ui;

using pure.assetdb;
using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.memory;

using UnityEngine;

namespace game.entry {
    public sealed class LoginAct_InitStyle : CpxLoginProcess {
		public string file;
		protected override void OnStart(CpxInput input, CpxOutput output) {
			RpxProgress ctx = GetContext<RpxProgress>(input);
			ctx.Start(cache_process(input));
		}

		protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
			return GetContext<RpxProgress>(input).MoveNext();
		}

		private IEnumerator cache_process(CpxInput input) {
			using (LoginBar_Lua bar = GetBar(input.GetEntity<GameEntity>())) {

				bar.SetProgress(0f,1f);

				// An empty file field falls back to the default style bundle, and the field keeps
				// that value afterwards.
				if (string.IsNullOrEmpty(file)){
					file = "prefab/ui/style.ab";
				}
				AssetSheet tb = AssetDB.instance.Sheet(AssetType.Bundle);
				Asset_Bundle ab = tb.SelectOne<Asset_Bundle>(file);
				if (ab==null) {
					GlobalLogger.Error($"{file} lost");
					yield break;
				}


				var arrBundle = new BundleCollection();
				ab.FindRelatedBundleData(arrBundle);

				arrBundle.Lock();
				yield return null;
				//加载
				IAsyncLoader asyn = arrBundle.Load();
				while (!asyn.isDone) {
					// While the bundles load, the bar shows the loader's progress out of 1.
					bar.SetProgress(asyn.progress, 1f);
					yield return null;
				}

				foreach (Asset_Bundle asset in arrBundle)
					asset.keepForever = true;

				using (var rr = new RecycleListVO<GameObject>()) {
					GameObject[] list = ab.nativeBundle.LoadAllAssets<GameObject>();
                    List<GameObject> openList = rr.list;

					for (int i = 0, len = list.Length; i < len; ++i) {
						GameObject o = list[i];
						//svr var qty
						int qty = o.GetComponent<ScrollRect_Dll>() ? 10 : 1;
						for (int q = 0; q < qty; ++q) {
							GameObject t = GameObjectPool.Get(o, LifeMode.LongLife);
							t.SetActive(true);
							openList.Add(t);
						}

						//medi frame
						if (i%5==0) {
							bar.SetProgress(i, len);
							yield return null;
						}
					}

					// Instances stay active until every prefab has been handled, then all of them
					// are handed back through GameObjectPool.Back.
					for (int i = 0; i < openList.Count; ++i) {
						GameObjectPool.Back(openList[i]);
					}
				}
			}
			yield break;
		}
	}
}
