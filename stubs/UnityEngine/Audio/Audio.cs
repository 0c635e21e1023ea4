// Unity stand-in: audio. Nothing is heard: a source "plays" its clip for the clip's length of time.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int frequency { get; internal set; } = 44100;
    }

    public sealed class AudioSource : Behaviour
    {
        float m_StartedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => m_StartedAt >= 0f && clip != null && Time.time >= m_StartedAt && (loop || Time.time < m_StartedAt + clip.length);

        public void Play() => m_StartedAt = Time.time;
        public void PlayDelayed(float delay) => m_StartedAt = Time.time + delay;
        // delay in samples of the clip's frequency
        public void Play(ulong delay) => PlayDelayed(clip != null && clip.frequency > 0 ? delay / (float)clip.frequency : 0f);
        public void Stop() => m_StartedAt = -1f;
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }
}
