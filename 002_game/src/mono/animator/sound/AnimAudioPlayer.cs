/*
 * Plays one audio clip for an animator state, driven as a ticker on the scene-life main-thread
 * heap. Enter picks an AudioSource and registers; each Tick advances the play coroutine one step
 * and unregisters when it ends. The clip loads asynchronously, then plays on an existing source or
 * on a freshly added temporary source that is destroyed once the clip has had time to finish; Exit
 * stops playback only when StopAtEnd is set.
 */
using pure.assetdb;
using pure.ticker;
using pure.utils.debug;
using pure.utils.mathTools;
using UnityEngine;
using pure.utils.memory;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace game.mono.animator.sound
{
	//创建新源播放
	internal class AnimAudioPlayer : ITicker
	{
		static TickerHeap ticker => GameTicker.mainThreadSceneLife;

		Animator _animator;

		AudioSource _src;
		readonly string _source;
		readonly AssetPtr _asset;
		readonly PlayMaskMode _mask;
		readonly float _delay;

		IEnumerator _process;
		AudioClip _clip;


		public bool isDone { get; private set; }
		const string TEMP_SOURCE = "__TEMP_AUDIO_SOURCE__";

		bool newSource => (_mask & PlayMaskMode.NewSource) != 0;

		public AssetPtr asset => _asset;

		public AnimAudioPlayer(Animator anim, string src, AssetPtr asset, PlayMaskMode mask, float delay)
		{
			_animator = anim;
			_source = src;
			_asset = asset;
			_mask = mask;
			_delay = delay;
		}


		internal void Enter()
		{
			_src = find_source();
			// When no source is found, nothing is registered, so isDone stays false.
			if (!_src) return;

			_process = play();
			ticker.Add(this);
		}

		public void Tick(double now)
		{
			if (_process != null)
			{
				if (!_process.MoveNext())
				{
					_process = null;
				}
			}

			if (_process == null)
			{
				ticker.Remove(this);
			}
		}


		IEnumerator play()
		{
			var from = load();
			while (from.MoveNext()) yield return null;

			if (!_clip)
			{
				if (newSource)
				{
					isDone = true;
					Object.DestroyImmediate(_src);
				}
				yield break;
			}

			_src.clip = _clip;
			_src.loop = (_mask & PlayMaskMode.Loop) != 0;
			_src.PlayDelayed(_delay);

			// On a shared source the player is done once playback starts; the source keeps playing
			// without further tracking.
			if (!newSource)
			{
				isDone = true;
				yield break;
			}
			//------------------
			var due = Time.unscaledTime + _clip.length + _delay;
			while (true)
			{
				if (!_src)
				{
					break;
				}

				if (Time.unscaledTime > due)
				{
					break;
				}

				yield return null;
			}


			Object.DestroyImmediate(_src);
			ticker.Remove(this);
			isDone = true;
		}



		IEnumerator load()
		{
			var file = (string)_asset;
			if (string.IsNullOrEmpty(file))
			{
				GlobalLogger.Error($"{_animator} sound is empty");
				yield break;
			}

			var loader = AssetUtils.Load<AudioClip>(file, AssetLife.Scene);
			while (!loader.isDone) yield return null;

			_clip = loader.asset;
			if (!_clip)
			{
				GlobalLogger.Error($"{_animator} sound load error at {file}");
			}
		}

		internal void Exit()
		{//用循环播放且不销毁源时, 状态切换生命已结束
			// Without StopAtEnd the sound outlives the state, and the player stays registered
			// until its coroutine finishes.
			if ((_mask & PlayMaskMode.StopAtEnd) == 0) return;

			isDone = true;
			_process = null;
			ticker.Remove(this);
			if (_src)
			{
				if (newSource)
				{
					Object.Destroy(_src, 0.05f); //解决由于创建后立即销毁导致声音不播放
				}
				else if (_src.clip == _clip)
				{
					_src.Stop();
					_src.clip = null;
				}
			}
			_src = null;
		}


		AudioSource find_source()
		{
			var go = _animator.gameObject;
			if (newSource)
			{
				// Temporary sources live on one reused child object; each call adds another
				// AudioSource there and passes it to CopyTo from the root AudioSource when one
				// exists.
				var tr = go.transform.Find(TEMP_SOURCE);
				if (!tr)
				{
					var gameObject = new GameObject(TEMP_SOURCE);
					tr = gameObject.transform;
					tr.SetParent(go.transform);
					tr.localPosition = Vector3.zero;
					tr.localRotation = Quaternion.identity;
					tr.localScale = Vector3.zero;
				}

				var copy = tr.gameObject.AddComponent<AudioSource>();
				var src = go.GetComponent<AudioSource>();
				if (src)
				{
					src.CopyTo(copy);
				}

				return copy;
			}

			if (string.IsNullOrEmpty(_source))
			{
				return go.GetComponent<AudioSource>();
			}

			// Named lookup searches the animator's hierarchy, skips temporary sources and takes
			// the first match, or null if none matches.
			using (var raList = new RecycleListVO<AudioSource>())
			{
				var srcs = raList.list;
				go.GetComponentsInChildren(srcs);
				AudioSource src = null;
				for (int i = 0; i < srcs.Count; i++)
				{
					var x = srcs[i];
					if (x.name == TEMP_SOURCE) continue;
					if (string.IsNullOrEmpty(_source) || x.name == _source)
					{
						src = x;
						break;
					}
				}

				return src;
			}
		}
	}
}
