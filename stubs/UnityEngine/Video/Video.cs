// Unity stand-in: video. There is no decoder: a prepared player has an empty picture of the screen's
// size and a length of 0, so playing reaches the end at once (raising loopPointReached).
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

        public void Prepare()
        {
            if (isPrepared) return;
            texture = new RenderTexture(Screen.width, Screen.height, 0);
            isPrepared = true;
        }

        public void Play()
        {
            Prepare();
            time = 0.0;
            isPlaying = isLooping;
            loopPointReached?.Invoke(this);
        }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
            texture = null;
            time = 0.0;
        }
    }
}
