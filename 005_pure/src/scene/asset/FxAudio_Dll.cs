using UnityEngine;

namespace pure.scene.asset
{
    /// <summary>
    /// Base for an effect sound that starts after a configurable delay.
    /// </summary>
    public abstract class FxAudio_Dll : MonoBehaviour
    {
        public AudioSource audioSource;
        public float delay = 0f;

        private bool _playing;

        public void Play()
        {
            if (audioSource && audioSource.clip)
            {
                // Converts the delay from seconds to samples of the clip: 0.5 s at 44100 Hz gives
                // 22050.
                var delaySample = (ulong) (delay * audioSource.clip.frequency);
                audioSource.Play(delaySample);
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
