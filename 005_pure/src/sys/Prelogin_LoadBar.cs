/*
 * Loads and shows a hotfix loading-bar prefab, but only when the remote version is higher and a
 * prefab path is set. It then stores the instance and its float value field on the shared entity,
 * and parents the instance under the entity root.
 */
using pure.assetdb;
using pure.ticker;
using pure.ui;
using pure.utils.memory;
using System.Collections;
using UnityEngine;

namespace pure.sys
{
	class Prelogin_LoadBar : PreloginTask
	{
		internal override IEnumerator Start()
		{
			if (!entity.remoteHigh)
			{
				yield break;
			}
			var hotfix = entity.hotfixPrefab;
			if (string.IsNullOrEmpty(hotfix))
			{
				yield break;
			}
			var loader = new PrefabLoader();
			var i = loader.Load(hotfix, AssetLife.SceneLife);
			// Steps the loader's enumerator once per frame until it finishes.
			while (i.MoveNext())
			{
				yield return null;
			}
			if (!loader.prefab)
			{
				yield break;
			}
			entity.go = GameObject.Instantiate(loader.prefab);
			// A bar path is looked up as a child, and a missing child leaves bar null; otherwise
			// the root itself is searched.
			if (!string.IsNullOrEmpty(entity.hotfixBar))
			{
				var r = entity.go.transform.Find(entity.hotfixBar);
				entity.bar = r ? r.GetComponent<IValueField<float>>() : null;
			}
			else
			{
				entity.bar = entity.go.transform.GetComponent<IValueField<float>>();
			}
			entity.go.transform.SetParent(entity.root.transform, false);
			GameObjectUtils.SetActive(entity.go, true);
		}
	}
}
