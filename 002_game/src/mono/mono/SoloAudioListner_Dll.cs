/*
 * Applies the one-active-target rule to audio listeners. Static calls pause all audio and disable
 * every listener, and then undo it.
 */
using UnityEngine;

namespace game.mono.mono
{
    internal class InternalSoloAudio : SoloAudioListner_Dll
    {
        /// <summary>
        /// Registers after assigning the ear, since OnEnable skips registration while the target is
        /// missing.
        /// </summary>
        internal void SetEar(AudioListener a)
        {
            ear = a;
            Registe();
        }
    }

    /// <summary>
    /// 保证场景里只存在一个声音接受器
    /// </summary>
    public abstract class SoloAudioListner_Dll : SoloComponent<AudioListener>
    {
        [SerializeField] public AudioListener ear;

        public static void LockSound()
        {
            AudioListener.pause = true;
            Lock();
        }

        public static void UnLockSound()
        {
            UnLock();
            AudioListener.pause = false;
        }

        protected override AudioListener target {
            get { return ear; }
        }
    }
}
