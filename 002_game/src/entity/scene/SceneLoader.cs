/*
 * Loads a scene asset plus an optional extra scene for an entity. The abstract SceneLoader is set
 * up through chained setters. Execute then adds progress slots to the entity's load data and calls
 * the subclass's Start. SceneLoader_Runtime runs a coroutine that loads the entity's bundles, then
 * the extra scene, then the main scene. It writes each step's progress into that step's slot and
 * sets isDone at the end.
 */
using pure.assetdb;
using pure.scene;
using pure.utils.debug;
using pure.utils.task;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using game.mono.manager;

namespace game.entity.scene
{
    public abstract class SceneLoader : IAsyncLoader
    {
        /// <summary>
        /// Defaults to additive, so loaded scenes join the ones already open.
        /// </summary>
        protected LoadSceneMode loadMode = LoadSceneMode.Additive;

        protected abstract bool requireBundle { get; }

        protected abstract void Start();

        protected Asset_Scene scene { get; private set; }
        protected Asset_Scene extra { get; private set; }
        protected SceneEntity entity { get; private set; }
        protected SceneLoadData loadData { get; private set; }

        public bool isDone { get; protected set; }
        public bool error { get; protected set; }
        public float progress { get; protected set; }
        public string errmsg { get; protected set; }

        protected SceneLoadData.Slot bundleSlot { get; private set; }
        protected SceneLoadData.Slot sceneSlot { get; private set; }
        protected SceneLoadData.Slot extraSlot { get; private set; }

        public SceneLoader SetEntity(SceneEntity value)
        {
            this.entity = value;
            loadData = value.loadData;
            return this;
        }

        /// <summary>
        /// Call this after SetEntity, SetScene and SetExtra, because slot creation reads loadData
        /// and extra, and Start may use all of them.
        /// </summary>
        public SceneLoader Execute()
        {
            sceneSlot = loadData.AddSlot("load_scene");
            if (requireBundle) bundleSlot = loadData.AddSlot("load_bundle");
            if (extra != null) extraSlot = loadData.AddSlot("load_extra");
            Start();
            return this;
        }

        public SceneLoader SetScene(Asset_Scene value)
        {
            this.scene = value;
            return this;
        }

        public SceneLoader SetExtra(Asset_Scene value)
        {
            extra = value;
            return this;
        }

        public SceneLoader SetLoadMode(LoadSceneMode value)
        {
            loadMode = value;
            return this;
        }
    }

    public class SceneLoader_Runtime : SceneLoader
    {
        protected override bool requireBundle
        {
            get { return true; }
        }

        protected override void Start()
        {
            CoroutineTask.StartCoroutine(load_process());
        }

        private IEnumerator load_process()
        {
            // Gathers the bundles both scenes depend on into the entity's bundle set before that
            // set is loaded.
            this.scene.FindRelativeBundleData(this.entity.bundles);
            if (extra != null)
            {
                extra.FindRelativeBundleData(this.entity.bundles);
            }

            var bundles = this.entity.bundles;
            bundles.Lock();
            var loader = bundles.Load();
            while (!loader.isDone)
            {
                bundleSlot.progress = loader.progress;
                yield return null;
            }

            // A bundle failure is only logged; loading goes on and the bundle slot is still set
            // full.
            if (loader.error)
            {
                GlobalLogger.Error(string.Format("{0} bundle load error: \r\n{1}", this.entity.name, loader.errmsg));
            }

            bundleSlot.progress = 1;

            // The extra scene loads before the main one, with the same load mode.
            if (extra != null)
            {
                var op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(extra.file, loadMode);
                while (!op.isDone)
                {
                    extraSlot.progress = op.progress;
                    yield return null;
                }
            }

            {
                var op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(this.scene.file, loadMode);
                while (!op.isDone)
                {
                    sceneSlot.progress = op.progress;
                    yield return null;
                }
            }

            // Lightmap settings are refreshed once both scenes are in, and only then is the loader
            // reported done.
            LightmapBake_Dll.UpdateLightmapSetting();
            isDone = true;
        }
    }
}
