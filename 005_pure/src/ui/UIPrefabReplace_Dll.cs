/*
 * Shows one prefab from skinList, chosen by skinIndex, as a child instance named "content", also
 * in edit mode. A _dirty flag gates draw, so Awake and OnEnable rebuild only after creation or an
 * index change. Each rebuild hands the old instance back to GameObjectPool and destroys it. It
 * then takes a new instance from the pool for the chosen prefab, parents it without keeping its
 * world position, zeroes its anchored position and activates it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using pure.utils.debug;
using pure.utils.memory;

namespace pure.ui {
	[ExecuteInEditMode]
	[RequireComponent(typeof(RectTransform))]
	public abstract class UIPrefabReplace_Dll : UIBehaviour,IUIElement,IValueField<int>
	{
		[SerializeField]
		private int _skinIndex = 0;
		public GameObject[] skinList;

		private GameObject _instance;

		public int skinIndex {
			get {
				return _skinIndex;
			}
			set {
				if (_skinIndex != value) {
					_dirty = true;
					_skinIndex = value;
					draw ();
				}
			}
		}

		protected override void Awake ()
		{
			draw ();
		}

		protected override void OnEnable ()
		{
			draw ();
		}

		GameObject current {
			get {
				if (null == skinList) {
					return null;
				}
				// An out-of-range index yields null, e.g. index 3 with three skins, as does a
				// missing list.
				if (_skinIndex < 0 || _skinIndex >= skinList.Length) {
					return null;
				}

				return skinList [_skinIndex];
			}
		}

		private bool _dirty = true;

		private void draw(){
			if (!_dirty) {
				return;
			}
			// The flag is cleared before the work, so a missing skin is warned about once and not
			// retried until skinIndex changes.
			_dirty = false;

			if (_instance) {
				GameObjectPool.Back (_instance);
				DestroyImmediate (_instance);
			}
				
			var tgt = current;

			if (null == tgt) {
				GlobalLogger.Warn (string.Format ("[{1}]{0}.skin is null", this ,GameObjectUtils.GetFullPath (transform  )  ));
				return;
			}

			_instance = GameObjectPool.Get (tgt,LifeMode.SceneLife);
			// These flags keep the generated child out of saved scenes and builds, so only the
			// chosen prefab reference is persisted.
			_instance.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
			_instance.transform.SetParent (transform, false);
			_instance.name = "content";
			_instance.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
			GameObjectUtils.SetActive (_instance, true);
		}

		#region IValueField

		void IValueField<int>.SetValue (int val)
		{
			skinIndex=val;
		}

		int IValueField<int>.GetValue ()
		{
			return _skinIndex;
		}

		#endregion


		#region IElement

		string IUIElement.name {
			get {
				return name;
			}
		}

		Transform IUIElement.transform {
			get {
				return transform;
			}
		}

		#endregion
	}
}
