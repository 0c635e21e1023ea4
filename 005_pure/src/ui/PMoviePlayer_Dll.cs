/*
 * Plays a video from a URL onto a RawImage, and raises an event carrying the object's name half a
 * second after playback reaches its end. Play starts a coroutine that prepares the player, starts
 * it, and reveals the image only once a texture exists. Update then copies that texture to the
 * RawImage each frame while playing. Callers start and stop it through the bool value field, set
 * the URL through the string value field, and subscribe Lua functions to completion. The
 * loopPointReached handler is removed on stop, disable and after it fires, and re-added by Play.
 */
using System;
using System.Collections;
using pure.utils.events.simple;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using pure.assetdb;
using pure.refactor.attributes;
using pure.utils;
using UnityEngine.EventSystems;
using XLua;

namespace pure.ui
{
	[LuaCallCSharp]
	[RequireComponent(typeof(VideoPlayer), typeof(RawImage))]
	public abstract class PMoviePlayer_Dll : UIBehaviour, ILuaEvent, IEventInvoker, IUIElement, IValueField<bool>, IValueField<string>
	{
		[Asset(typeof(VideoClip), "mp4")]
		[SerializeField] string _url = string.Empty;


		[SerializeField] VideoPlayer _videoPlayer;
		[SerializeField] RawImage _rawImage;

		[BlackList]
		public AudioSource audioSource;

		[BlackList]
		public string file
		{
			get { return _url; }
			set { _url = value; }
		}

		/// <summary>
		/// Mirrors _rawImage.enabled so set_image_visible only writes to the component when the
		/// value changes.
		/// </summary>
		bool _visible = false;
		/// <summary>
		/// Last value given to the bool SetValue; reaching the end of the video does not reset it.
		/// </summary>
		bool _playing = false;

		void set_image_visible(bool value)
		{
			if (_visible != value)
			{
				_visible = value;
				_rawImage.enabled = value;
			}
		}

		#region unity evet
		protected override void Awake()
		{
			base.Awake();

			if (!_videoPlayer)
			{
				_videoPlayer = GetComponent<VideoPlayer>();
			}
			if (!_rawImage)
			{
				_rawImage = GetComponent<RawImage>();
			}

			// With looping off, loopPointReached fires once, at the end of the clip.
			_videoPlayer.isLooping = false;
			_videoPlayer.playOnAwake = false;

			// Seeding from the component first makes the following hide take effect when the
			// RawImage starts enabled.
			_visible = _rawImage.enabled;

			set_image_visible(false);
		}

		IEnumerator play_url()
		{
			set_image_visible(false);

			_videoPlayer.source = VideoSource.Url;
			var label = Asset_Video.URL(_url);
			_videoPlayer.url = label;
			_videoPlayer.Prepare();
			while (!_videoPlayer.isPrepared)
			{
				yield return null;
			}

			_videoPlayer.Play();
			// The image stays hidden until the player has produced a texture.
			while (!_videoPlayer.texture)
			{
				yield return null;
			}

			set_image_visible(true);
		}

		protected void Update()
		{
			if (!isActiveAndEnabled || !_videoPlayer || !_videoPlayer.isPlaying || !_videoPlayer.texture)
				return;

			_rawImage.texture = _videoPlayer.texture;
		}

		public void Play()
		{
			// Removing before adding keeps one subscription however often Play is called.
			_videoPlayer.loopPointReached -= on_complete;
			_videoPlayer.loopPointReached += on_complete;
			StartCoroutine(play_url());
		}

		private void on_complete(VideoPlayer player)
		{
			// The handler detaches itself, so each Play yields at most one completion event.
			_videoPlayer.loopPointReached -= on_complete;

			StartCoroutine(delay_invoke());
		}

		private IEnumerator delay_invoke()
		{
			yield return new WaitForSeconds(0.5f);
			_event.Invoke(this.name);
		}

		public void Stop()
		{
			_videoPlayer.loopPointReached -= on_complete;
			_videoPlayer.Stop();
		}
		#endregion

		#region IEventInvoker
		SimpleEvent<string> _event = new SimpleEvent<string>();

		public void RemoveAllListeners()
		{
			_event.RemoveAllListeners();
		}

		public void AddListener(LuaFunction call)
		{
			_event.AddListener(call.Cast<Action<string>>());
		}

		public void RemoveListener(LuaFunction call)
		{
			_event.RemoveListener(call.Cast<Action<string>>());
		}
		#endregion

		protected override void OnDisable()
		{
			_videoPlayer.loopPointReached -= on_complete;
			// Cancels a pending prepare wait or delayed completion event; the video player itself
			// is not stopped here.
			StopAllCoroutines();
			base.OnDisable();
		}

		#region IUIElement

		string IUIElement.name
		{
			get { return this.name; }
		}

		Transform IUIElement.transform
		{
			get { return this.transform; }
		}
		#endregion

		#region IValueField<bool>

		void IValueField<bool>.SetValue(bool val)
		{
			// Ends any earlier play_url or delayed event before starting again or stopping.
			StopAllCoroutines();
			if (val)
			{
				Play();
			}
			else
			{
				_videoPlayer.loopPointReached -= on_complete;
				_videoPlayer.Stop();
				set_image_visible(false);
			}
			_playing = val;
		}

		bool IValueField<bool>.GetValue()
		{
			return _playing;
		}
		#endregion

		#region IValueField<string>

		void IValueField<string>.SetValue(string val)
		{
			// Only stores the URL; it is loaded on the next Play.
			_url = val;
		}

		string IValueField<string>.GetValue()
		{
			return _url;
		}
		#endregion
	}

}
