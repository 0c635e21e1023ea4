/*
 * Plays one Lua-described episode. It resolves and loads the episode prefab, puts it on the Top UI
 * layer and plays its Animation, or waits five seconds if it has none, then destroys it. A precast
 * episode adds itself to SceneManager as an Episode blocker in the constructor. That lock is
 * lifted once the source's duration has passed or playback ends. Playback also stops early when
 * EntityManager clears the scene or the prefab's quit button is clicked.
 */
using System;
using System.Collections;
using game.manager;
using game.mediator;
using game.mono.manager;
using pure.assetdb;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;
// ReSharper disable InconsistentNaming

namespace pure.lua
{
    internal class Runner_Episode : IControlBlocker
    {
        private readonly string _file;
        private bool _stopped;
        private IEpisode _source;
        private bool _removed;

        internal Runner_Episode(IEpisode src)
        {
            _source = src;
            _file = _source.prefab;
            // Only precast episodes add the locker here; the removal paths below call RemoveLocker
            // whether or not it was added.
            if (src.precast) {
                SceneManager.AddLocker(this);
            }
        }

        private void on_scene_clear()
        {
            _stopped = true;
        }

        internal void Start()
        {
            CoroutineTask.StartCoroutine(process(), LifeMode.SceneLife);
        }

        private IEnumerator process()
        {
            string path;
            if (!PrefabLoader.ParseFile(_file, out path, false)) {
                SceneManager.RemoveLocker(this);
                GlobalLogger.Error(string.Format("{0} lost", _file));
                yield break;
            }
            // Subscribed only after the file resolves, so the early exit above leaves no handler
            // behind; it is unsubscribed after playback.
            EntityManager.ClearCallback += on_scene_clear;
            var loader = AssetUtils.Load<UnityEngine.GameObject>(path, AssetLife.SceneLife);
            while (!loader.isDone) {
                yield return null;
            }
            var o = UnityEngine.Object.Instantiate(loader.asset);
            var ly = get_layer();
            game.mono.mono.SoloAudioListner_Dll.UnLockSound();
            o.transform.SetParent(ly.transform, false);
            var a = o.GetComponentInChildren<UnityEngine.Animation>();
            var button = o.GetComponentInChildren<game.ui.QuitButton_Dll>();
            if (button) button.onClick.AddListener(on_click);
            var len = _source.duration;
            // Uses unscaled time so a changed time scale does not stretch the lock. For example,
            // start at 10 s with duration 3: the locker is removed on the first frame after 13 s,
            // while the animation keeps playing.
            var due = UnityEngine.Time.unscaledTime + len;
            GameObjectUtils.SetActive(o, true);
            // The animation enumerator is stepped by hand inside this coroutine, so _stopped and
            // the lock deadline are checked once per frame.
            var e = wait_animation(a);
            while (e.MoveNext()) {
                if (_stopped) {
                    break;
                }
                if (UnityEngine.Time.unscaledTime > due) {
                    remove_locker();
                }
                yield return null;
            }
            EntityManager.ClearCallback -= on_scene_clear;
            remove_locker();
            UnityEngine.Object.DestroyImmediate(o);
        }

        private void remove_locker()
        {
            // Called every frame after the deadline and once more at the end; the flag makes sure
            // RemoveLocker runs only once.
            if (_removed) return;
            _removed = true;
            SceneManager.RemoveLocker(this);
        }

        private static IEnumerator wait_process(float duration)
        {
            var start = UnityEngine.Time.unscaledTime;
            while (UnityEngine.Time.unscaledTime - start < duration) {
                yield return null;
            }
        }

        private static IEnumerator wait_animation(UnityEngine.Animation a)
        {
            // A missing or destroyed Animation tests false, and a fixed five-second unscaled wait
            // is used instead.
            var e = a
                ? a.PlayProcess(UnityEngine.PlayMode.StopAll)
                : wait_process(5);
            while (e.MoveNext()) {
                yield return null;
            }
        }

        private void on_click()
        {
            // The playback loop sees this on its next step, breaks, and the instance is destroyed.
            _stopped = true;
            if (_source != null) {
                _source.onQuickComplete();
            }
        }

        private static game.ui.Layer get_layer()
        {
            return CanvasManager.uiGroup.GetLayerByName("Top");
        }

        #region Implementation of IControlBlocker

        public SceneSpecialMode sceneMode {
            get { return SceneSpecialMode.Episode; }
        }
        #endregion
    }
}
