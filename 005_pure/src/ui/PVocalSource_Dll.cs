/*
 * Plays a language-dependent audio clip on the serialized AudioSource. Setting source, calling
 * SetValue or enabling the component calls load. load stops any running coroutine and the current
 * audio, then starts load_process if the component is active and an id is set. load_process
 * resolves the id with UILangManager.FindAudio, loads the clip with scene lifetime and plays it.
 * Disable and destroy stop both the coroutine and the audio.
 */
using System;
using System.Collections;
using pure.assetdb;
using pure.lang;
using pure.refactor.attributes;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;

namespace pure.ui
{
    [RequireComponent(typeof(AudioSource))]
    public abstract class PVocalSource_Dll : UIBehaviour, IUIElement, IValueField<string>
    {
        [SerializeField]
        [Asset("mp3")]
        private string _source;

        public string source
        {
            get { return _source; }
            set
            {
                // Only a different id reloads; setting the same id does not replay.
                if (_source != value)
                {
                    _source = value;
                    load();
                }
            }
        }

        private Coroutine _process;
        [SerializeField] private AudioSource _audio;

        protected override void OnEnable()
        {
            base.OnEnable();
            load();
        }

        private void load()
        {
            // The coroutine and audio are stopped before the active check, so any change silences
            // the current clip. While inactive, the new id is only stored until OnEnable.
            clear_process();
            stop_audio();
            if (!isActiveAndEnabled)
                return;
            if (!string.IsNullOrEmpty(_source))
            {
                _process = StartCoroutine(load_process());
            }
        }


        IEnumerator load_process()
        {
            // _audio is a serialized reference, so it must be assigned even though
            // RequireComponent guarantees an AudioSource exists.
            if (!_audio)
            {
                GlobalLogger.Error("{0} has no AudioListener".f(name));
                yield break;
            }
            string abuPath;
            // An id with no audio entry stops playback and ends without logging.
            if (!UILangManager.FindAudio(_source, out abuPath))
            {
                stop_audio();
                _process = null;
                yield break;
            }
            var loader = AssetUtils.Load<AudioClip>(abuPath, AssetLife.SceneLife);
            // The wait loop has no activity check, because OnDisable and OnDestroy stop this
            // coroutine explicitly.
            while (!loader.isDone)
            {
                yield return null;
            }
            if (!IsActive())
                yield break;
            var clip = loader.asset;
            // A missing clip clears and stops the source and logs the failure.
            if (clip)
            {
                _audio.clip = clip;
                _audio.Play();
            }
            else
            {
                _audio.clip = null;
                _audio.Stop();
                GlobalLogger.Error("{0} play {1} failed".f(name, _source));
            }
        }

        private void clear_process()
        {
            if (_process != null)
                StopCoroutine(_process);
            _process = null;
        }

        private void stop_audio()
        {
            if (_audio)
            {
                _audio.Stop();
                _audio.clip = null;
            }
        }

        protected override void OnDisable()
        {
            clear_process();
            stop_audio();
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            clear_process();
            stop_audio();
            base.OnDestroy();
        }

        /*  UI Element  */

        string IUIElement.name
        {
            get { return this.name; }
        }

        Transform IUIElement.transform
        {
            get { return this.transform; }
        }

        void IValueField<String>.SetValue(string val)
        {
            // Goes through the source setter, so the change check and reload apply.
            source = val;
        }

        string IValueField<String>.GetValue()
        {
            return _source;
        }

        /*  /UIElement  */
    }
}
