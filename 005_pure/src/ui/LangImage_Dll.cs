/*
 * Shows a sprite picked by a language-dependent id on the IImage renderer of the same object. The
 * id is set through icon or SetValue. At Awake, if no id is set yet, it is taken from the
 * serialized image pointer. Each id change and each OnEnable calls start_load, which stops any
 * running load and starts load_process. That coroutine resolves the id to a path with
 * UILangManager.FindSprite, loads the sprite with scene lifetime and assigns it. OnDisable and
 * OnDestroy blank the renderer, and OnDestroy also stops the coroutine.
 */
using System;
using System.Collections;
using pure.assetdb;
using pure.lang;
using pure.refactor.attributes;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace pure.ui
{
	/// <summary>
	/// 根据多语言设置设置显示区域
	/// </summary>
	[XLua.LuaCallCSharp]
	[RequireComponent(typeof (Graphic), typeof (IImage))]
	public abstract class LangImage_Dll : UIBehaviour, IUIElement, IValueField<String>
	{
		public enum Source
		{
			Static,
			Dynamic
		}

		[NonSerialized] private String     _iconId;
		[pure.refactor.attributes.AssetPtr(typeof (Sprite))]
		public AssetPtr                           image = new AssetPtr();
		public Source           source;
		private Coroutine       _proc;
		private IImage _renderer;

		public String icon
		{
			get { return _iconId; }
			set
			{
				// Reloads only when the id actually changes, so assigning the current id again
				// does not restart loading.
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
			// An id already set before Awake wins; otherwise the id is image.file passed through
			// GetFileName.
			if (!string.IsNullOrEmpty(_iconId)) return;
			if (image != null && !string.IsNullOrEmpty(image.file))
				_iconId = image.file.GetFileName();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// The renderer is cached on first enable because start_load and load_process rely on
			// it.
			if (_renderer == null)
				_renderer = this.GetComponent<IImage>();
			start_load();
		}

		private void start_load()
		{
			// While inactive, a new id is only stored; the next OnEnable calls start_load again
			// and loads it.
			if (!isActiveAndEnabled)
				return;
			remove_loader();
			if (!string.IsNullOrEmpty(_iconId))
			{
				_proc = StartCoroutine(load_process());
			}
			else if (_renderer!=null)
			{
				// An empty or null id hides the renderer instead of loading.
				_renderer.enabled = false;
			}
			else
				Debug.LogError("{0} has no renderer ".f(transform.GetFullPath()),this.gameObject);
		}

		private IEnumerator load_process()
		{
			if (!isActiveAndEnabled) yield break;
			string path;
			if (!UILangManager.FindSprite(_iconId, out path))
			{
				GlobalLogger.Error("{0} not find lang image  at {1} ".f(transform.GetFullPath(), _iconId),this.gameObject);
				_renderer.enabled = false;
				yield break;
			}
			if (_renderer==null)
				yield break;
			var loader = AssetUtils.Load<Sprite>(path, AssetLife.SceneLife);
			// A coroutine keeps running when only the component is disabled, so activity is
			// rechecked every frame and after loading to avoid writing to the renderer afterwards.
			while (!loader.isDone)
			{
				if (!isActiveAndEnabled)
					yield break;
				yield return null;
			}
			if (!isActiveAndEnabled) yield break;
			_renderer.sprite = loader.asset;
			_renderer.enabled = true;
			if (!loader.asset)
				Debug.LogError("{0} not loaded".f(path));
		}

		private void remove_loader()
		{
			if (_proc != null)
				StopCoroutine(_proc);
			_proc = null;
		}


		/// <summary>
		/// 清除所有图片，以及加载协程
		/// </summary>
		private void clear_renderer()
		{
			if (_renderer != null)
			{
				_renderer.enabled = false;
				_renderer.sprite = null;
			}
		}

		protected override void OnDisable()
		{
			// _proc is not stopped here; the isActiveAndEnabled checks in load_process end it.
			clear_renderer();
			base.OnDisable();
		}

		protected override void OnDestroy()
		{
			remove_loader();
			clear_renderer();
			base.OnDestroy();
		}


		public void SetValue(string val)
		{
			// Goes through the icon setter so the same change check and reload apply.
			icon = val;
		}

		string IUIElement.name
		{
			get { return this.name; }
		}

		Transform IUIElement.transform
		{
			get { return this.transform; }
		}

		public string GetValue()
		{
			return _iconId;
		}
	}
}
