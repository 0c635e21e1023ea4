/*
 * Plays a frame animation on a UI Graphic from a SpriteCollection_Dll, raising Loop and Complete
 * events through a SimpleEvent. Play starts a coroutine that works out the frame from time elapsed
 * since it started, not from how many ticks have passed, and pushes each changed frame through
 * set_index into the Graphic when that Graphic is an Image. Playback state lives in _frameIndex,
 * _count, _runner and _currFrame, and do_disable resets it whenever the component stops, is
 * disabled or is destroyed.
 */
using pure.utils;
using pure.utils.events;
using pure.utils.events.simple;
using pure.utils.memory;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;
namespace pure.ui
{
   [RequireComponent(typeof(Graphic))]
   [LuaCallCSharp]
   public abstract class PMovieClip_Dll : UIBehaviour, IEventDispatcher<MovieEvent>, IEventInvoker,
      IValueField<int>, IUIEffect
   {
      [SerializeField] private SpriteCollection_Dll _asset;
      public SpriteCollection_Dll asset
      {
         get
         {
            return _asset;
         }
         set
         {
            if (_asset != value)
            {
               _asset = value;
               // Interval and frame count are refreshed before the index is reset; the shown
               // sprite stays as it was until the next set_index.
               update_asset();
               _frameIndex = 0;
            }
         }
      }
      private Graphic _graphic;
      [SerializeField] private int _frameIndex;
      public bool autoPlay;
      public bool autoHide = true;
      private int _count;
      private float _interval = 1;
      private int _totalFrame;
      [System.NonSerialized] private Coroutine _runner;
      public int maxLoops = -1;
      private SimpleEvent<MovieEvent> _events = new SimpleEvent<MovieEvent>();
      private SpriteInfo _currFrame;
      public int frameIndex
      {
         get
         {
            return _frameIndex;
         }
         set
         {
            if (_frameIndex != value)
            {
               _frameIndex = value;
               // An out-of-range value is still stored here even though set_index ignores it;
               // during playback the coroutine overwrites it on its next tick.
               set_index(_frameIndex);
            }
         }
      }
      public bool playing { get; private set; }

      protected override void OnEnable()
      {
         if (_graphic == null)
         {
            _graphic = GetComponent<Graphic>();
         }
         update_asset();
         if (!_asset)
            return;
         if (autoPlay)
         {
            Play();
         }
         else
         {
            set_index(0);
            _frameIndex = 0;
         }
      }

      private void update_asset()
      {
         if (_asset)
         {
            // The frame rate is clamped to at least 3: a rate of 12 gives 1/12 ≈ 0.083 s per
            // frame, and a rate of 1 gives 1/3 s.
            _interval = 1f / Mathf.Max(3, asset.frameRate);
            _totalFrame = asset.sprites.Length;
         }
         else
         {
            _interval = 1;
            _totalFrame = 0;
         }
      }
      private void set_index(int val)
      {
         if (!asset)
         {
            return;
         }

         SpriteInfo[] sprites = asset.sprites;
         if (val >= 0 && val < sprites.Length)
         {
            SpriteInfo info = sprites[val];
            // Caching the current SpriteInfo skips reassigning the same sprite; do_disable clears
            // it so the next call always assigns.
            if (info != _currFrame)
            {
               _currFrame = info;
               Image img = _graphic as Image;
               if (img != null)
               {
                  img.sprite = _currFrame.sprite;
               }
            }
         }
      }

      public void Play()
      {
         // Does nothing outside play mode, while inactive or without an asset; otherwise it
         // restarts from frame 0 and replaces any running coroutine.
         if (!IsActive() || !Application.isPlaying || !asset)
            return;

         playing = true;
         _count = 0;
         if (_runner != null)
         {
            StopCoroutine(_runner);
         }
         set_index(0);
         _runner = StartCoroutine(on_enter_frame());
      }

      private IEnumerator on_enter_frame()
      {
         float startTime = Time.time;
         _frameIndex = 0;
         if (!_asset)
            yield break;

         int loopIndex = 0;
         while (maxLoops == -1 || loopIndex < maxLoops)
         {
            yield return null;
            float elapsed = Time.time - startTime;
            // Example with 10 frames at 0.1 s: elapsed 2.35 gives loopIndex 2 and frame (int)23.5
            // % 10 = 3. Because frames come from time, a slow tick skips frames. A maxLoops of -1
            // loops forever; 1 ends once a full cycle has elapsed.
            loopIndex = (int)(elapsed / (_interval * _totalFrame));
            int index = _totalFrame == 0 ? 0 : (int)(elapsed / _interval) % _totalFrame;
            if (index != _frameIndex)
            {
               _frameIndex = index;
               set_index(_frameIndex);
            }

            if (loopIndex != _count)
            {
               _count = loopIndex;
               _events.Invoke(MovieEvent.Loop);
            }
         }

         set_index(_totalFrame - 1);
         _events.Invoke(MovieEvent.Complete);
         // Cleared first so do_disable does not stop the coroutine that is running this code.
         _runner = null;
         if (autoHide)
         {
            Stop();
         }
         else
         {
            // Without autoHide the last frame stays visible and only the playback state is reset.
            do_disable();
         }
      }

      private void do_disable()
      {
         playing = false;
         if (_runner != null)
         {
            StopCoroutine(_runner);
         }
         _runner = null;
         _count = 0;
         _frameIndex = 0;
         _currFrame = null;
      }

      public void Stop()
      {
         do_disable();

         GameObjectUtils.SetActive(gameObject, false);
      }

      public void AddListener(System.Action<MovieEvent> action)
      {
         _events.AddListener(action);
      }
      public void RemoveListener(System.Action<MovieEvent> action)
      {
         _events.RemoveListener(action);
      }

      public void RemoveAllListeners()
      {
         _events.RemoveAllListeners();
      }
      #region 清理

      protected override void OnDisable()
      {
         do_disable();
         base.OnDisable();
      }
      protected override void OnDestroy()
      {
         do_disable();
         RemoveAllListeners();
         base.OnDestroy();
      }

      #endregion

      void IValueField<int>.SetValue(int val)
      {
         frameIndex = val;
      }
      int IValueField<int>.GetValue()
      {
         return _frameIndex;
      }
   }
}
