/*
 * Shows an icon chosen by a string id, loading it asynchronously either as a sprite into the
 * sibling IImage or as a frame collection into the sibling PMovieClip_Dll. Setting icon or
 * enabling the component resolves the id through IconUtils.TryGet and starts one load coroutine.
 * Any earlier coroutine is stopped first, so an older request cannot finish later and overwrite a
 * newer icon. An empty id or "NullIcon" clears both renderers instead. Disabling clears what is
 * shown, and destroying also stops the pending load.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;
using pure.refactor.attributes;
using pure.assetdb;

namespace pure.ui
{
    /// <summary>
    /// ui显示原型
    /// </summary> 
	
    [LuaCallCSharp]
    [RequireComponent(typeof(Graphic), typeof(IImage))]
    public abstract class PIcon_Dll : UIBehaviour, IUIElement, IValueField<String>
    {
        [SerializeField, Asset(typeof(Sprite), "")]
        private string _iconId;

        public string icon
        {
            get { return _iconId; }
            set
            {
                // Only a changed id triggers a reload; assigning the same id again does nothing.
                if (_iconId != value)
                {
                    _iconId = value;

                    load_image();
                }
            }
        }

        /// <summary>
        /// Handle of the running load_process, or null when no load is pending.
        /// </summary>
        private Coroutine _loadOperation;

        private PMovieClip_Dll _movie;

        private IImage _image;

        /// <summary>
        /// The components are cached once; _movie may be absent, and every later use checks it
        /// before touching it.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _movie = GetComponent<PMovieClip_Dll>();
            _image = GetComponent<IImage>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // In play mode with game mode active, a placeholder sprite named "NullIcon" is dropped
            // so it is not shown while the real icon loads.
            if (Application.isPlaying
                && AssetUtils.isGameMode
                && _image.sprite
                && _image.sprite.name == "NullIcon")
            {
                _image.sprite = null;
            }
            load_image();
        }

        private void load_image()
        {
            // Nothing starts while inactive; OnEnable calls this again, so an id set while
            // disabled is loaded on enable.
            if (!isActiveAndEnabled)
            {
                return;
            }

            remove_loader();


            String file;
            IconType type;
            if (tryget_icon(_iconId, out file, out type))
            {
                _loadOperation = StartCoroutine(load_process(file, type));
            }
            else
            {
                clear_renderer();
            }
        }

        private static bool tryget_icon(String icon, out String file, out IconType type)
        {
            // "NullIcon" is treated like an empty id: both return false, and load_image then
            // clears the renderers.
            if (icon == "NullIcon")
            {
                icon = String.Empty;
            }

            if (String.IsNullOrEmpty(icon))
            {
                file = String.Empty;
                type = IconType.Image;
                return false;
            }

            return IconUtils.TryGet(icon, out file, out type);
        }


        private IEnumerator load_process(String file, IconType type)
        {
            switch (type)
            {
                case IconType.Image:
                    {
                        if (_image == null)
                        {
                            yield break;
                        }
                        yield return null;
                        var loader = AssetUtils.Load<Sprite>(file, AssetLife.SceneLife);
                        // Polls once per frame until the asset loader reports done.
                        while (!loader.isDone)
                        {
                            yield return null;
                        }
                        // The component may have been disabled during the wait; in that case the
                        // loaded asset is not applied.
                        if (!IsActive())
                        {
                            yield break;
                        }
                        // Hides a movie left by an earlier Movie icon so only the new sprite
                        // shows.
                        if (_movie)
                        {
                            _movie.asset = null;
                            _movie.enabled = false;
                        }
                        _image.sprite = loader.asset;
                        _image.enabled = true;
                        break;
                    }
                case IconType.Movie:
                    {
                        if (_movie == null)
                        {
                            yield break;
                        }
                        yield return null;
                        var loader = AssetUtils.Load<ScriptableObject>(file, AssetLife.SceneLife);
                        while (!loader.isDone)
                        {
                            yield return null;
                        }
                        if (!IsActive())
                        {
                            yield break;
                        }
                        // The as cast yields null when the loaded ScriptableObject is of another
                        // type.
                        _movie.asset = loader.asset as SpriteCollection_Dll;
                        _movie.enabled = true;

                        if (_image != null)
                        {
                            // Re-enables the image, which clear_renderer may have disabled.
                            _image.enabled = true;
                        }
                        break;
                    }
                default:
                    // Any other IconType throws out of the coroutine.
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        private void remove_loader()
        {
            if (_loadOperation != null)
            {
                StopCoroutine(_loadOperation);
            }
            _loadOperation = null;
        }

        private void clear_renderer()
        {
            // _movie is tested with Unity's object truth check, while _image is compared with null
            // because it is held as an interface.
            if (_movie)
            {
                _movie.Stop();
                _movie.asset = null;
                _movie.enabled = false;
            }
            if (_image != null)
            {
                _image.sprite = null;
                _image.enabled = false;
            }
        }

        protected override void OnDisable()
        {
            // Only the renderers are cleared here; a load still running is not applied afterwards
            // because load_process checks IsActive before applying.
            clear_renderer();

            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            remove_loader();
            clear_renderer();
            base.OnDestroy();
        }

        #region IValueField

        void IValueField<String>.SetValue(String val)
        {
            icon = val;
        }

        String IValueField<String>.GetValue()
        {
            return _iconId;
        }

        String IUIElement.name { get { return base.name; } }
        Transform IUIElement.transform { get { return base.transform; } }

        #endregion
    }
}
