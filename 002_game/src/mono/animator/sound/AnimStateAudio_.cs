/*
 * Animator state behaviours that play sound through AnimAudioPlayer: one plays a fixed asset, the
 * other picks one asset from a weighted list. Each keeps its current player, exits it on state
 * exit and creates a new one on entry.
 */
using UnityEngine;
using pure.utils.mathTools;
using System.Diagnostics;
using pure.assetdb;
using pure.refactor.attributes;
using Debug = UnityEngine.Debug;

namespace game.mono.animator.sound
{
	//指定要播放的消息
	public abstract class AnimStateAudio_Dll : StateMachineBehaviour
	{
		public AssetPtr audioRef = new AssetPtr();
        public string sourceName;
        public float delay;
         public game.mono.animator.sound.PlayMaskMode mask = 0;

        AnimAudioPlayer _player;

         public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_player != null)
            {
                // Re-entering while the same asset is still playing keeps the current player
                // instead of restarting the sound.
                if (_player.asset == audioRef && !_player.isDone)
                {
                    return;
                }

                _player.Exit();
            }

            _player = new AnimAudioPlayer(animator, sourceName, audioRef, mask, delay);
            _player.Enter();
        }

         public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_player != null)
            {
                _player.Exit();
                _player = null;
            }
        }
    }

    [System.Serializable]
    public class AudioRefUnit
    {
        public AssetPtr asset = new AssetPtr();
        /// <summary>
        /// Weight used by select_asset; the weights are summed in order against a single random
        /// draw.
        /// </summary>
        public float possible = 1;
    }
    //指定要播放的消息(有可能性是多个可能的音频中选一个来播放)
    public abstract class AnimStateAudioGroup_Dll : StateMachineBehaviour
    {
        public string sourceName;
        public AudioRefUnit[] audioRef;
        public float delay;
        public PlayMaskMode mask = 0;


        AnimAudioPlayer _player;

        /// <summary>
        /// Cumulative weighted pick: with weights 0.3 and 0.5, a draw of 0.6 is past 0.3 but under
        /// 0.8, so the second asset is selected. A draw at or above the total returns null, and
        /// nothing plays.
        /// </summary>
        AssetPtr select_asset()
        {
            var rand = Random.value;
            float acc = 0;
            for (int i = 0; i < audioRef.Length; i++)
            {
                acc += audioRef[i].possible;
                if (rand < acc)
                {
                    return audioRef[i].asset;
                }
            }

            return null;
        }

         public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_player != null)
            {
                // Unlike the single-asset version, any unfinished player blocks a new pick,
                // whatever asset it is playing.
                if (!_player.isDone)
                {
                    return;
                }
                _player.Exit();
            }

            var asset = select_asset();
            if (asset == null) return;

            _player = new AnimAudioPlayer(animator, sourceName, asset, mask, delay);
            _player.Enter();
        }

         public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_player != null)
            {
                _player.Exit();
                _player = null;
            }
        }
    }
}
