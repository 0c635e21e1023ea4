/*
 * Unity component that plays its AudioSource clip after a configurable delay, and stops the source
 * on disable when _playing is set.
 */
using UnityEngine;

namespace pure.scene.asset
{
    public abstract class FxAudio_Dll : MonoBehaviour
    {
        public AudioSource audioSource;
        public float delay = 0f;

        private bool _playing;

        public void Play()
        {
            if (audioSource && audioSource.clip)
            {
                // Starts the clip after the delay, given in seconds.
                audioSource.PlayDelayed(delay);
            }
        }

        protected void OnDisable()
        {
            if (_playing && audioSource)
                audioSource.Stop();
            _playing = false;
        }
    }
}
