/*
 * Plays a Spine animation inside a UI element by taking an instance of the prefab from
 * GameObjectPool and parenting it under a container child created in Awake. Play moves the
 * element, releases any earlier instance and starts a coroutine that sets up the SkeletonGraphic
 * and runs the optional loop time limit. The Complete handler, the coroutine and OnDisable share
 * _fx and _sg, and each one that releases the instance clears _fx. "Start" and "End" string events
 * reach Lua listeners, and the value fields let Lua set the animation name, looping and duration
 * before calling Play.
 */
using System;
using System.Collections;
using game.ui;
using pure.ui;
using UnityEngine;
using UnityEngine.Serialization;
using pure.utils.events.simple;
using pure.utils.memory;
using Spine.Unity;
using UnityEngine.UI;
using XLua;

namespace dl.UI
{
    [ExecuteAlways]
    public class UISpine : MonoBehaviour, IUIElement,IValueField<string>,IValueField<bool>,IValueField<float>,ILuaEvent,IEventInvoker
    {
        /// <summary>
        /// 使用的动画
        /// </summary>
        public GameObject prefab;
        
        [FormerlySerializedAs("loop")]
        public bool isLoop = false;
        
        /// <summary>
        /// 持续时间
        /// </summary>
        public float duration = 0;
        
        public bool playOnAwake = false;
        public bool disableOnComplete = false;
        
        [SerializeField]
        private RectTransform _container;
        private GameObject _fx;
        public string animName;
        private int cnt=0;
        private SkeletonGraphic _sg;
        private void Awake()
        {
            // With ExecuteAlways this also runs in edit mode, so the container is set up there as
            // well.
            init_effect_container();
        }
        void OnEnable()
        {
            // This runs on every enable, not only the first, so re-showing the element replays it.
            if (!playOnAwake) {return;}
            Play();
        }

        private void init_effect_container()
        {
            // A serialized container is reused, so a second one is not added.
            if (_container)
            {
                return;
            }

            // The flags passed here ask for a container that is left out of saved scenes and
            // builds.
            _container = UIUtiltiy.GetUIContainer(HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild);
            _container.SetParent(transform, false);
            // Sibling index 0 puts the animation behind the element's other children.
            _container.SetSiblingIndex(0);
        }
        public void Play()
        {
            Play(null);
        }
        public void Play(object pos)
        {
            // Coroutines cannot start on an inactive object, so Play does nothing until the
            // element is active, enabled and has a prefab.
            if (!isActiveAndEnabled || !prefab)
            {
                return;
            }
            
            // With a null or any other pos, the element stays where it is.
            if (pos is SelectableItemBase)
            {
                transform.position = ((SelectableItemBase) pos).GetTransform().position;
            }
            else if (pos is Component)
            {
                transform.position = ((Component) pos).transform.position;
            }

            // An instance still held from an earlier Play goes back first, and that Play's time
            // limit stops so it does not act on the new instance: the same release as OnDisable.
            OnDisable();
            StartCoroutine(play_spine());
        }
        void animationCompelete(Spine.TrackEntry track){
            
            cnt++;
            // For a looping animation, Spine raises Complete at the end of each cycle, so "End"
            // fires once per cycle.
            _events.Invoke("End");
            if (!isLoop)
            {
                // Setting the empty animation with the track's mix duration fades the track out
                // rather than cutting it.
                _sg.AnimationState.SetEmptyAnimation(track.TrackIndex,track.MixDuration);
                _sg.AnimationState.Complete -= animationCompelete;
                if (disableOnComplete)
                {
                    GameObjectPool.Back(_fx);
                    _fx = null;
                    GameObjectUtils.SetActive(gameObject, false);
                }
            }
        }
        IEnumerator play_spine()
        {
            _fx = GameObjectPool.Get(prefab,LifeMode.LongLife);
            _fx.transform.SetParent(_container, false);
            _fx.transform.localPosition = Vector3.zero;
            _sg = _fx.GetComponent<SkeletonGraphic>();
            if (!_sg)
            {
                yield break;
            }

            _fx.SetActive(true);
            // A pooled instance may come back frozen by an earlier time limit.
            _sg.timeScale = 1f;
            // Removing the handler before adding it keeps one subscription even if this instance
            // already had one.
            _sg.AnimationState.Complete -= animationCompelete;
            _sg.AnimationState.Complete += animationCompelete;

            _events.Invoke("Start");
            // Track 0 holds the animation, and a name that was never set is passed as it stands.
            _sg.AnimationState.SetAnimation(0, animName, isLoop);
            if (isLoop && duration > 0)
            {
                // 循环
                var start = Time.unscaledTime;
                // Unscaled time keeps the limit in real seconds regardless of Time.timeScale. With
                // duration 2, the wait ends on the first frame that is more than 2 seconds after
                // start.
                while (Time.unscaledTime - start <= duration)
                {
                    yield return null;
                }

                // The timed stop raises no "End". Freezing timeScale holds the last frame shown,
                // and play_spine resets it on the next play.
                _sg.AnimationState.Complete -= animationCompelete;
                _sg.timeScale = 0f;
                if (disableOnComplete)
                {
                    GameObjectPool.Back(_fx);
                    _fx = null;
                    GameObjectUtils.SetActive(gameObject, false);
                }
            }
        }
        protected void OnDisable()
        {
            // Returns the instance to the pool without this element's Complete handler.
            // StopAllCoroutines also cancels any running time limit.
            if (_fx)
            {
                if (_sg) _sg.AnimationState.Complete -= animationCompelete;
                GameObjectPool.Back(_fx);
                _fx = null;
            }
            _sg = null;
            StopAllCoroutines();
        }

        #region IUIElement

        string IUIElement.name => base.name;
        Transform IUIElement.transform => base.transform;

        #endregion

        #region IStringField

        /// <summary>
        /// The string, bool and float values are only read by play_spine, so changes show on the
        /// next Play.
        /// </summary>
        public void SetValue(string val)
        {
            animName = val;
        }
        public string GetValue()
        {
            return animName;
        }
        public void SetValue(bool val)
        {
            
            isLoop = val;
        }
        bool IValueField<bool>.GetValue()
        {
            return isLoop;
        }
        
        public void SetValue(float val)
        {
            
            duration = val;
        }
        float IValueField<float>.GetValue()
        {
            return duration;
        }

        #endregion
      

        private  SimpleEvent<string> _events=new SimpleEvent<string>();
        public void RemoveAllListeners()
        {
            _events.RemoveAllListeners();
        }

        public void AddListener(LuaFunction call)
        {
              // The Lua function is wrapped as Action<string> and receives "Start" or "End".
              _events.AddListener(call.Cast<Action<string>>());
        }

        public void RemoveListener(LuaFunction call)
        {
              _events.RemoveListener(call.Cast<Action<string>>());
        }
    }
  
}
