/*
 * Plays a pooled effect prefab inside a hidden container child for a set time. Awake builds the
 * container and OnEnable can autoplay. Play moves the component to a given object's position and
 * starts play_fx, and OnDisable returns the live effect to the pool and stops coroutines.
 */
using System.Collections; 
using pure.refactor.attributes;
using pure.ui;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.ui
{
    [ExecuteInEditMode]
    public abstract class UIEffect_Dll : UIBehaviour,IUIEffect
    {
        public GameObject prefab;

        /// <summary>
        /// Seconds of unscaled time before the effect ends; zero or less keeps it until the
        /// component is disabled.
        /// </summary>
        public float duration=1f;

        public bool playOnAwake;

        public bool disableOnComplete;
        
        private GameObject _fx;

        [SerializeField] private RectTransform _container;

        protected override void Awake()
        {
            init_effect_container();
            playing = false;
        }

        /// <summary>
        /// The container is hidden in the hierarchy and made the first sibling, so it renders
        /// behind the other children.
        /// </summary>
        private void init_effect_container()
        {
            if (!_container)
            {
                _container = UIUtiltiy.GetUIContainer(HideFlags.HideInHierarchy);
                _container.SetParent(transform,false);
                _container.SetSiblingIndex(0);
            }
        }
        

        protected override void OnEnable()
        {
            playing = false;
            if (playOnAwake)
            {
                Play();
            }
        }

        public void Play()
        {
            Play(null);
        }

        public bool playing
        {
            get; 
            private set; 
        }

        /// <summary>
        /// Ignored when inactive, disabled or without a prefab. pos may be a SelectableItemBase or
        /// any Component whose position is copied; anything else, including null, keeps the current
        /// position.
        /// </summary>
        public void Play(object pos)
        {
            if (!isActiveAndEnabled) return;
            
            if (!prefab)
                return;

            if (pos is SelectableItemBase)
            {
                transform.position = ((SelectableItemBase) pos).GetTransform().position;
            }
            else if (pos is Component)
            {
                transform.position = ((Component) pos).transform.position;
            }
            
            playing = true;
            StartCoroutine(play_fx());
        }
        
        private IEnumerator play_fx()
        {
            var fx = _fx = GameObjectPool.Get(prefab,LifeMode.SceneLife);
            _fx.transform.SetParent(_container,false);
            _fx.transform.localPosition = Vector3.zero;
            _fx.SetActive(true); 
            
            
            var start = Time.unscaledTime;
            while (true)
            {
                if (duration > 0)
                {
                    var now = Time.unscaledTime;
                    if (now - start > duration)
                        break;
                }
                yield return null;
            }

            GameObjectPool.Back(fx);
            // _fx is cleared only if no later Play has replaced it, so the newer effect stays
            // tracked.
            if (_fx == fx) _fx = null;

            playing = false;

            if (disableOnComplete)
            {
                GameObjectUtils.SetActive(gameObject, false);
            }
        }

        /// <summary>
        /// Returns the tracked effect, then stops play_fx so it cannot hand the same object back a
        /// second time.
        /// </summary>
        protected override void OnDisable()
        {
            if (_fx)
            {
                GameObjectPool.Back(_fx);
                _fx = null;
            }
            StopAllCoroutines();

            base.OnDisable();
        }
    }
}
