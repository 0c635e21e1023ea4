/*
 * Plays one clip from a serialized clip array, chosen by index. It uses the AudioSource on this
 * object when there is one, and otherwise the shared UI source from CanvasManager. Setting the int
 * value field plays that index.
 */
using pure.ui;
using pure.utils.debug;
using UnityEngine;

namespace game.ui
{
    public abstract class AudioIndexer_Dll : MonoBehaviour, IUIElement,IValueField<int>
    {
        [SerializeField]
        AudioClip[] _clips = new AudioClip[0];
        private AudioSource _source;
        string IUIElement.name { get { return name; } }
        Transform IUIElement.transform { get { return transform; } }

        protected void OnEnable()
        {
            if (!_source)
            {
                _source = GetComponent<AudioSource>();
            }
        }

        public void Play(int idx)
        {
            // A null array or an index outside 0..Length-1 is logged and nothing plays; with three
            // clips only 0, 1 or 2 are accepted.
            if (_clips == null || idx < 0 || idx >= _clips.Length)
            {
                GlobalLogger.Error($"{name} name {idx} is out of range");
                return;
            }

            AudioSource source = _source ? _source : game.mediator.CanvasManager.uiAudioSource;
            if (source)
            {
                source.clip = _clips[idx];
                source.Play();
            }
        }

        void IValueField<int>.SetValue(int val)
        {
            Play(val);
        }

        int IValueField<int>.GetValue()
        {
            // Always -1, since the last played index is not stored.
            return -1;
        }
    }
}
