/*
 * Scene entry in the asset database whose availability follows its bundle. UnloadAsyn starts
 * unloading the scene at the file path if that scene is loaded. A coroutine then waits for the
 * operation to finish, clears it and refreshes the lightmap settings.
 */
using System.Collections;
using pure.scene;
using pure.utils.task;
using UnityEngine;
using UnityEngine.SceneManagement;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Scene : AddressAsset
    {
        private AsyncOperation _unloader;
        public override AssetType type { get { return AssetType.Scene; } }

        public override bool available
        {
            get { return GetBundleData().available; }
        }

        public AsyncOperation UnloadAsyn()
        {
            // Repeated calls return the pending operation. When the scene is not loaded, this
            // returns null and starts nothing.
            if (_unloader != null)
            {
                return _unloader;
            }
            var sce = SceneManager.GetSceneByPath(file);
            if (sce.isLoaded)
            {
                _unloader = SceneManager.UnloadSceneAsync(sce);
                CoroutineTask.StartCoroutine(wait_for_end());
            }
            return _unloader;
        }

        private IEnumerator wait_for_end()
        {
            while (!_unloader.isDone)
            {
                yield return null;
            }
            _unloader = null;
            LightmapBake_Dll.UpdateLightmapSetting();
        }

        public Asset_Bundle GetBundle()
        {
            return GetBundleData();
        }
    }
}
