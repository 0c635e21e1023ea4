/*
 * Shows a prefab, named by a string, inside an RTSpaceCore render space and lets the player spin
 * it about the Y axis by dragging. Setting the prefab or enabling the component starts a coroutine
 * that resolves and loads the asset, waits until the space exists, takes an instance from
 * GameObjectPool and parents it under that space. On disable or destroy the coroutine is stopped
 * and the instance goes back to the pool. When a PortraitSkill_Dll animation on the instance
 * completes, the component's name is sent to listeners added from C# or Lua.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.utils.events.simple;
using pure.ui;
using pure.assetdb;
using pure.utils.debug;
using pure.refactor.attributes;
using System.Collections;
using game.ui;
using pure.scene.asset;
using pure.lang;
using XLua;

namespace game.ui
{
	public abstract class RTEffect_Dll :UIBehaviour,IUIElement,IValueField<string>,
		IPointerDownHandler,IDragHandler,IUIComplete,IEventDispatcher<string>,ILuaEvent
	{
		#region "数据"

		[SerializeField]
		[AssetAttribute(typeof(GameObject))]
		private string _prefab;

		[SerializeField]
		RTSpaceCore _image;

		/// <summary>
		/// 是否自动播放技能动画
		/// </summary>
        [PropertyDescriptor("自动播放技能")]
		public bool autoSkill;
		#endregion

		#region "呈现"
		/// <summary>
		/// The running load coroutine, kept so that a new load or a disable can stop it first.
		/// </summary>
		private Coroutine _proc;
		SimpleEvent<string> _event = new SimpleEvent<string>();
		private GameObject _effect;
		#endregion


		#region 拖动

		public float startOrient;
		public bool draggable;
		public float dragSpeed;
		RectTransform _rectTransform;
		Vector2 _pressPos;
		Camera _canvasCamera;
		/// <summary>
		/// Current Y rotation in degrees; reset from startOrient on enable and changed by each drag
		/// step.
		/// </summary>
		private float _orient;
		#endregion



		public string prefab
		{
			get { return _prefab; }
			set
			{
				if (_prefab != value)
				{
					_prefab = value;
					// Reloads only when the value actually changes.
					start_load();
				}
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (_image == null) _image = GetComponent<RTSpaceCore>();
			if (!_rectTransform) _rectTransform = GetComponent<RectTransform>();
			_orient = startOrient;

			start_load();
		}

		private void start_load()
		{
			// Coroutines cannot start on an inactive object; OnEnable calls this again later.
			if (!isActiveAndEnabled) return;

			// Stops any earlier load so two coroutines never both place an instance.
			remove_loader();

			/// 展示角色
			if (!string.IsNullOrEmpty(_prefab))
			{
				_proc = StartCoroutine(load_process());
			}
			else
			{
				_image.enabled = false;
			}
		}
		IEnumerator load_process()
		{
			var url = _prefab;

			// ParseFile resolves the stored name into the loader path; on failure the image is
			// hidden and nothing is placed.
			if (!PrefabLoader.ParseFile(_prefab, out url))
			{
				string err = string.Format("{0} not find prefab image  at {1} ", GameObjectUtils.GetFullPath(transform), url);
				GlobalLogger.Error(err);
				_image.enabled = false;
				yield break;
			}
			_image.enabled = true;
			var loader = new PrefabLoader();
			var e = loader.Load(url,AssetLife.SceneLife);
			while(e.MoveNext()) yield return null;
			if (!loader.prefab) yield break;

			// The load took frames, so the component may have been disabled in the meantime.
			if (!isActiveAndEnabled) yield break;

			// RTSpaceCore creates its space on its own schedule, so this waits one frame at a time
			// until it exists.
			while (!_image.space)
			{
				yield return null;
			}

			// Returns any earlier instance only now, just before the new one replaces it.
			clear_renderer();

			var go = loader.prefab;
			_effect = GameObjectPool.Get(go, LifeMode.LongLife);
			_effect.transform.SetParent(_image.space, false);
			if (draggable)
			{
				// A draggable view starts from the prefab's own Y rotation, and that value also
				// replaces startOrient for the next enable.
				_orient = startOrient = go.transform.rotation.eulerAngles.y;
				_effect.transform.eulerAngles = new Vector3(0, _orient, 0);
			}
			else
			{
				_effect.transform.eulerAngles = new Vector3(0, startOrient, 0);
			}
			GameObjectUtils.SetActive(_effect, true);

			var fx = _effect.GetComponent<FxBulletPrefab_Dll>();
			if (fx) fx.Play();
			// Hands the instance's camera settings, if it has any, to the render space.
			_image.cameraSetting = _effect.GetComponent<PortraitSetting_Dll>();
			_image.enabled = true;
			if(autoSkill)
			{
				PlayFx();
			}
		}

		private void remove_loader()
		{
			if (_proc != null) StopCoroutine(_proc);
			_proc = null;
		}

		/// <summary>
		/// Clears _effect first so the field is empty even on an early return; the object goes back
		/// to the pool only while it is still a child of the space.
		/// </summary>
		private void clear_renderer()
		{
			var go = _effect;
			_effect = null;
			if (!_image || go == null) return;
			if (go.transform.parent == _image.space)
			{
				GameObjectPool.Back(go);
			}
		}

		protected override void OnDisable()
		{
			// Drops the cached camera so it is looked up again after the object may have moved
			// under a different canvas.
			_canvasCamera = null;
			clear_renderer();
			remove_loader();
			base.OnDisable();
		}

		protected override void OnDestroy()
		{
			remove_loader();
			clear_renderer();
			base.OnDestroy();
		}




		void IValueField<string>.SetValue(string val)
		{
			prefab = val;
		}

		string IValueField<string>.GetValue()
		{
			return _prefab;
		}

		public void PlayFx()
		{
			if (!_effect) return;
			var sk = _effect.GetComponentInChildren<PortraitSkill_Dll>();
			if(sk)
			{
				// The listener fires _event once and then removes every listener on the skill's
				// onComplete, not only itself.
				sk.onComplete.AddListener(()=> 
				{
					_event.Invoke(name);
					sk.onComplete.RemoveAllListeners();
				});
				sk.Play();
			}
		}
		public void StopFx()
		{
			if (!_effect) return;
			var sk = _effect.GetComponentInChildren<PortraitSkill_Dll>();
			// Removing the listeners after stopping means an interrupted skill never sends the
			// completion event.
			if (sk)
			{
				sk.StopAction();
				sk.onComplete.RemoveAllListeners();
			}
		}
		public void ClearFx()
		{
			if (!_effect) return;
			var sk = _effect.GetComponentInChildren<PortraitSkill_Dll>();
			if (sk)
			{
				sk.Dispose();
			}
		}
		/// <summary>
		/// 确保找到了父容器画布的画布标记
		/// </summary>
		private void ensure_camera()
		{
			if (!_canvasCamera)
			{
				var canvas = GetComponentInParent<Canvas>();
				// Only the first press looks the camera up; OnDrag reuses the cached value.
				_canvasCamera = canvas.worldCamera;
			}
		}

		#region "点击拖动角色实现"
		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
			if (!draggable) return;
			ensure_camera();
			// Stores the press point in the rect's local space as the start of the drag.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, eventData.position, _canvasCamera,out _pressPos);
		}
		void IDragHandler.OnDrag(PointerEventData eventData)
		{
			if (!draggable) return;
			Vector2 _p;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, eventData.position, _canvasCamera, out _p);
			// The offset is previous x minus current x, so dragging right lowers the angle: from x
			// 100 to 110 with dragSpeed 2 subtracts 20 degrees.
			var offx = _pressPos.x - _p.x;
			_orient += offx * dragSpeed ;
			// Each step measures from the previous event, so the rotation builds up in small
			// increments.
			_pressPos = _p;
			if(_effect)
			{
				_effect.transform.eulerAngles = new Vector3(0, _orient, 0);
			}
		}
		#endregion

		public void RemoveAllListeners()
		{
			_event.RemoveAllListeners();
		}

		void ILuaEvent.AddListener(LuaFunction call)
		{
			// The Lua function is cast to the same delegate type used by the C# listeners.
			_event.AddListener(call.Cast<System.Action<string>>());
		}

		void ILuaEvent.RemoveListener(LuaFunction call)
		{
			_event.RemoveListener(call.Cast<System.Action<string>>());
		}

		public void AddListener(System.Action<string> action)
		{
			_event.AddListener(action);
		}

		public void RemoveListener(System.Action<string> action)
		{
			_event.RemoveListener(action);
		}
	}
}
