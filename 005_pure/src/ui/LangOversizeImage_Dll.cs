/*
 * Loads a language-specific OversizeSprite_Dll by icon ID and hands it to the OversizeImage_Dll on
 * the same object. The ID comes from the icon setter, from SetValue, or at Awake from the file
 * name of the image asset pointer. Every change or enable stops any running load and starts a new
 * one. The load resolves the ID to a URL through UILangManager and polls the asset loader each
 * frame. On success it assigns the sprites and enables the renderer; a missing ID, URL or asset
 * leaves the renderer disabled.
 */
using System;
using System.Collections;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.memory;
using pure.assetdb;
using pure.refactor.attributes;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.lang;


namespace pure.ui
{
    /// <summary>
    /// 多语言立绘
    /// </summary>
    [RequireComponent(typeof(OversizeImage_Dll))]
    public abstract class LangOversizeImage_Dll : UIBehaviour, IUIElement, IValueField<string>
    {
        public enum Source
        {
            /// <summary>
            /// 静态资源
            /// </summary>
            Static = 0,
            
            /// <summary>
            /// 动态资源
            /// </summary>
            Dynamic = 1,
        }

        [NonSerialized] private string _iconId;
        public Source source;
        [AssetPtr(typeof(OversizeSprite_Dll))] public AssetPtr image = new AssetPtr();
        
        private Coroutine _proc;
        private OversizeImage_Dll _renderer;
        

        /// <summary>
        /// 动态加载的icon
        /// </summary>
        public string icon
        {
            get { return _iconId; }
            set
            {
                // Only a different value restarts loading; setting the same ID again is ignored.
                if (_iconId != value)
                {
                    _iconId = value;
                    start_load();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            
            // A value set before Awake takes priority over the one from the asset pointer.
            if (!string.IsNullOrEmpty(_iconId))
            {
                return;
            }
            if (image != null && !string.IsNullOrEmpty(image.file))
            {
                _iconId = FileTools.GetFileName(image.file);
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();

            if (_renderer == null)
            {
                _renderer = GetComponent<OversizeImage_Dll>();
            }

            start_load();
        }
        
        
        private void start_load()
        {
            // While the component is inactive, the ID is only stored; OnEnable runs the load
            // later.
            if (!isActiveAndEnabled)
            {
                return;
            }

            remove_loader();
            if (!string.IsNullOrEmpty(_iconId))
            {
                _proc = StartCoroutine(load_process());
                return;
            }
            
            // An empty ID hides the renderer rather than leaving the previous sprite visible.
            if (_renderer != null)
            {
                _renderer.enabled = false;
            }
            else
            {
                Debug.LogError($"{GameObjectUtils.GetFullPath(transform)} has no renderer ", this.gameObject);
            }

        }

        private IEnumerator load_process()
        {
            if (!isActiveAndEnabled)
            {
                yield break;
            }

            if (!pure.lang.UILangManager.FindOversize(_iconId, out var url))
            {
                GlobalLogger.Error($"{GameObjectUtils.GetFullPath(transform)} not find lang image  at {_iconId} ", this.gameObject);
                _renderer.enabled = false;
                yield break;
            }
            
            if (_renderer == null)
            {
                yield break;
            }
            
            // Loaded with scene lifetime, so the asset stays tied to the current scene.
            IAssetLoader<ScriptableObject> loader = AssetUtils.Load<ScriptableObject>(url, AssetLife.SceneLife);
            
            
            // Polled once per frame. Disabling a behaviour does not stop its coroutines, so these
            // checks abandon the load and leave the renderer as OnDisable cleared it.
            while (!loader.isDone)
            {
                if (!isActiveAndEnabled)
                {
                    yield break;
                }
                yield return null;
            }
            
            if (!isActiveAndEnabled)
            {
                yield break;
            }
            // Anything other than an OversizeSprite_Dll, including a failed load, counts as not
            // loaded.
            var spr = loader.asset as OversizeSprite_Dll;
            if (spr)
            {
                _renderer.sprites = spr;
                _renderer.enabled = true;
            }
            else
            {
                _renderer.enabled = false;
                Debug.LogError($"{url} not loaded");
            }
        }

        private void remove_loader()
        {
            if (_proc != null) StopCoroutine(_proc);
            _proc = null;
        }

        private void clear_renderer()
        {
            if (_renderer != null)
            {
                _renderer.enabled = false;
                _renderer.sprites = null;
            }
        }

        protected override void OnDisable()
        {
            clear_renderer();
            
            base.OnDisable();
        }
        
        protected override void OnDestroy()
        {
            remove_loader();
            clear_renderer();
            
            base.OnDestroy();
        }

        /// <summary>
        /// These explicit members forward to the component's own name and transform.
        /// </summary>
        string IUIElement.name => base.name;
        Transform IUIElement.transform => base.transform;
        
        /// <summary>
        /// Goes through the icon setter, so an equal value does not trigger a reload.
        /// </summary>
        public void SetValue(string val)
        {
            icon = val;
        }

        public string GetValue()
        {
            return _iconId;
        }
    }    
}
