// Stand-in for Spine's AnimationState and TrackEntry: tracks of named animations that play over
// time and raise Complete. No skeleton data is read, so every animation lasts 0 seconds: a track
// completes on the first update after it is set, a looping one on every update that advances time.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public bool Loop { get; internal set; }
        public float MixDuration { get; internal set; }
        internal bool completed;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry {TrackIndex = trackIndex, Loop = loop};
            _tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Mixes the track out to the empty animation over mixDuration.</summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            var entry = SetAnimation(trackIndex, "<empty>", false);
            entry.MixDuration = mixDuration;
            return entry;
        }

        public void Update(float delta)
        {
            foreach (var entry in new List<TrackEntry>(_tracks.Values))
            {
                if (entry.Loop ? delta <= 0f : entry.completed)
                    continue;
                entry.completed = true;
                Complete?.Invoke(entry);
            }
        }
    }
}
