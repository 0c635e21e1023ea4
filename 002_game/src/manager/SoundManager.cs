/*
 * Plays a named UI sound through UIManager's audio source: a coroutine resolves the name to an
 * audio asset file, loads it asynchronously and plays the clip once loading ends.
 */
using System.Collections;
using pure.assetdb;
using pure.lua;
using pure.ui;
using pure.utils.fileTools;
using pure.utils.task;
using UnityEngine;

namespace game.manager
{
    [XLua.LuaCallCSharp]
    [LuaNameSpace]
    public static class SoundManager
    {
        [LuaNameSpace]
        public static void PlaySound(string snd)
        {
            var v = UIManager.uiAudioSource;
            if (!v || !v.isActiveAndEnabled) return;
            CoroutineTask.StartCoroutine(do_playsound(snd));
        }

        private static IEnumerator do_playsound(string snd)
        {
            string file;
            // An unknown name or a file the asset database lacks ends the coroutine silently.
            if (!FileNameToPath.Find<Asset_Audio>(snd, out file))
            {
                yield break;
            }
            if (!AssetUtils.Contains<AudioClip>(file))
            {
                yield break;
            }
            var src = UIManager.uiAudioSource;
            // The source is checked again right before loading starts.
            if (!src || !src.isActiveAndEnabled) yield break;
            var loader = AssetUtils.Load<AudioClip>(file);
            while (!loader.isDone) yield return null;
            var clip = loader.asset;
            // A clip that failed to load plays nothing; a loaded one replaces whatever the source
            // was playing.
            if (clip)
            {
                src.clip = clip;
                src.Play();
            }
        }
    }
}
