// Unity stand-in: video. There is no decoder: a prepared player has an empty picture of the screen's
// size and a length of 0 (a clip's own length otherwise). Prepare finishes on the next frame; Play (at once
// prepared if need be) shows the picture from time 0 and time advances with the frames; the frame after
// time passes length raises loopPointReached and stops, or starts again from 0 when looping.
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public sealed class VideoClip : Object
    {
        public double length { get; internal set; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public VideoSource source { get; set; }
        public string url { get; set; }
        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public double time { get; set; }
        public double length => source == VideoSource.VideoClip && clip != null ? clip.length : 0.0;
        public Texture texture { get; private set; }

        int m_Run;

        public void Prepare()
        {
            int run = m_Run;
            if (!isPrepared) PlayerLoopStandIn.NextFrame(() => { if (run == m_Run) Ready(); });
        }

        void Ready()
        {
            if (isPrepared) return;
            texture = new RenderTexture(Screen.width, Screen.height, 0);
            isPrepared = true;
        }

        public void Play()
        {
            Ready();
            if (isPlaying) return;
            isPlaying = true;
            time = 0.0;
            int run = ++m_Run;
            PlayerLoopStandIn.Poll(() => run != m_Run || Advance());
        }

        // polled at the start of each frame while playing; true when playing ended
        bool Advance()
        {
            if (time > length)
            {
                time = 0.0;
                isPlaying = isLooping;
                loopPointReached?.Invoke(this);
                return !isPlaying;
            }
            time += Time.deltaTime;
            return false;
        }

        public void Stop()
        {
            m_Run++;
            isPlaying = false;
            isPrepared = false;
            texture = null;
            time = 0.0;
        }
    }
}
