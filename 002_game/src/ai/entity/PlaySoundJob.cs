/*
 * Plays an audio asset on one of an entity's AudioSources. It picks the source by name, then runs
 * a coroutine on that source which waits for the load and plays the clip if one was loaded.
 */
using System.Collections;
using game.mono.data;
using pure.assetdb;
using pure.stateMachine.interfaces;
using pure.utils.task;
using UnityEngine;

namespace game.ai.entity
{
    internal struct PlaySoundJob
    {
        internal void Call(IModelEntity self, string srcName, string asset)
        {
            if (self == null) return;
            var score = get_audiosource(self, srcName);
            if (!score) return;

            // The coroutine runs on the chosen AudioSource's object.
            CoroutineTask.StartCoroutine(score, process(score, asset));
        }

        /// <summary>
        /// play asset audiocore on unity object.
        /// </summary>
        private static IEnumerator process(AudioSource src, string asset)
        {
            var loader = AssetUtils.Load<AudioClip>(asset, AssetLife.SceneLife);
            while (!loader.isDone) yield return null;
            var clip = loader.asset;
            if (clip)
            {
                src.clip = clip;
                src.Play();
            }
        }

        /// <summary>
        /// fetch an audiocore with the MATCH! name contains in self.
        /// </summary>
        private static AudioSource get_audiosource(ISceneObject self, string name)
        {
            var all = self.GetComponentsInChildren<AudioSource>();
            // With no AudioSource under the entity, nothing plays.
            if (all.Count == 0) return null;
            for (var cur = 0; cur < all.Count; ++cur)
            {
                if (all[cur].name == name)
                {
                    return all[cur];
                }
            }

            // Without an exact name match, the first AudioSource found is used.
            return all[0];
        }
    }
}
