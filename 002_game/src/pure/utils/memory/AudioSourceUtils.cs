using UnityEngine;

namespace pure.utils.memory
{
    /// <summary>
    /// Copies the play settings of one AudioSource onto another, so a source added at runtime
    /// plays like the one it was made from.
    /// </summary>
    public static class AudioSourceUtils
    {
        public static void CopyTo(this AudioSource src, AudioSource dst)
        {
            if (!src || !dst) return;
            dst.clip = src.clip;
            dst.volume = src.volume;
            dst.loop = src.loop;
            dst.playOnAwake = src.playOnAwake;
            dst.enabled = src.enabled;
        }
    }
}
