/*
 * Represents one loaded scene as an entity. InitData binds it to scene data, resolves and installs
 * its state-machine controller, pauses and locks audio listeners, fills loadData with the scene
 * files and registers it with the scene ticker. Listeners subscribe through AddListener and
 * receive whatever Invoke raises. Each tick refreshes time from the game clock before the base
 * tick runs, and disposal removes the ticker registration and drops all listeners.
 */
using System.IO;
using game.entity.scene;
using game.mono.mono;
using pure.assetdb;
using pure.runtime;
using pure.stateMachine.core;
using pure.stateMachine.machine;
using pure.ticker;
using pure.utils.events.simple;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace game.mono.manager
{
    public class SceneEntity : ComplexEntity
    {
        private SimpleEvent<SceneEventType> _eventHandle = new SimpleEvent<SceneEventType>();
        public SceneStartContent startedContent;
        public SceneEntity previous { get; private set; }
        public Scene scene { get; internal set; }

        public int sceneType {
            get { return _sceneData.sceneType; }
        }

        public int placeId { get; private set; }

        /// <summary>
        /// Call this before loading. The controller lookup throws when the machine name is unknown.
        /// An empty scene file throws only after the controller is installed and sound is locked.
        /// </summary>
        public void InitData(ISceneData data, SceneEntity prev)
        {
            placeId = data.placeId;
            _sceneData = data;
            previous = prev;
            var mac = _sceneData.machine;
            CpxController mc;
            if (!MachineFileUtils.TryGet(mac, out mc)) {
                throw new System.Exception(string.Format("{0} lost", mac));
            }

            runtimeController.ChangeSource(mc);
            // Unity's async upload buffer becomes 16 MB, and each frame may spend up to 8 ms on
            // uploads.
            QualitySettings.asyncUploadBufferSize = 16;
            QualitySettings.asyncUploadTimeSlice = 8;
            SoloAudioListner_Dll.LockSound();
            loadData.scene = _sceneData.file;
            loadData.extra = _sceneData.extraFile;
            if (string.IsNullOrEmpty(loadData.scene)) {
                throw new System.Exception("scene asset is nil");
            }

            // For example, a scene file of a/b/level.unity names this entity level.unity.
            name = Path.GetFileName(loadData.scene);
            GameTicker.sceneTicker.Add(this);
        }

        public SceneLoadData loadData = new SceneLoadData();
        private ISceneData _sceneData;


        public void AddListener(System.Action<SceneEventType> listener)
        {
            _eventHandle.AddListener(listener);
        }

        public void RemoveListener(System.Action<SceneEventType> listener)
        {
            _eventHandle.RemoveListener(listener);
        }

        public void Invoke(SceneEventType type)
        {
            _eventHandle.Invoke(type);
        }


        /// <summary>
        /// Hands the bundle collection to SceneResidualBundles and clears the property, so a second
        /// call does nothing.
        /// </summary>
        public void RemoveBundles()
        {
            if (bundles != null) {
                SceneResidualBundles.Add(bundles);
                bundles = null;
            }
        }

        public override void Initialize()
        {
        }

        private void do_dispose()
        {
            GameTicker.sceneTicker.Remove(this);
            _eventHandle.RemoveAllListeners();
        }

        protected override void DoDispose(bool disposing)
        {
            do_dispose();
            base.DoDispose(disposing);
        }

        public override void Tick(double now)
        {
            time = GameTicker.GetTime();
            base.Tick(now);
        }

        public void Print(string str)
        {
        }

        public BundleCollection bundles { get; private set; } = new BundleCollection();
    }
}
