/*
 * Turns the button into a radio option by handing its PToggleGroup_Dll to the first PToggle_Dll
 * child. The group is held here and copied to whichever toggle is bound. Unbinding sets the old
 * toggle's group to null; this happens before each restyle, on disable and on destroy.
 */
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using pure.utils.debug;

namespace pure.ui {
	public abstract class UIRadioButton_Dll:UIButtonCore
	{
		[SerializeField]
		private PToggleGroup_Dll _group;

		private PToggle_Dll _trigger;

		public PToggleGroup_Dll group {
			get {
				return _group;
			}
			set {
				if (_group != value) {
					_group = value;
					if (_trigger) {
						_trigger.group = _group;
					}
				}
			}
		}

		public bool isOn {
			get {
				// Reads false while no toggle is bound.
				return _trigger && _trigger.isOn;
			}
		}

		protected override void DrawStyle ()
		{
			SetToggleTrigger (null);
			base.DrawStyle ();

			SetToggleTrigger (GetComponentInChildren<PToggle_Dll> ());
		}

		void SetToggleTrigger(PToggle_Dll value){
			if (null != _trigger) {
				_trigger.group = null;
			}

			_trigger = value;
			if (null != _trigger) {
				_trigger.group = group;
			}
		}

        protected override void OnDisable()
        {
            SetToggleTrigger(null);
			base.OnDisable ();
		}

		protected override void OnDestroy ()
		{
			SetToggleTrigger (null);
			base.OnDestroy ();
		}

	}

}
