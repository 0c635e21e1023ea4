/*
 * Plays a UI sound. A source's clip goes through the shared uiAudioSource when one is assigned,
 * and through the source itself otherwise; null sources and sources without a clip are ignored.
 */
using pure.database.structure;
using pure.utils.debug;
using pure.utils.memory;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XLua;
using Object = UnityEngine.Object;

namespace pure.ui
{
    public static class UIManager
    {
        public static AudioSource uiAudioSource;
        public static void PlaySound(AudioSource src)
        {
            if(!src || !src.clip)
            {
                return;
            }

            // Swapping the clip on the shared source replaces whatever it was playing.
            if(uiAudioSource)
            {
                (uiAudioSource).clip = src.clip;
                (uiAudioSource).Play();
            }
            else
            {
                (src).Play();
            }
        }
    }
}
