/*
 * Turns a map click into a move order: while enabled it listens to the assigned clicker, and each
 * click clears the host's current task and then sends the host to the clicked world position.
 */
using pure.ticker;
using game.ai.machine.action.htask;
using UnityEngine;
using UnityEngine.EventSystems;
using game.physic;

namespace game.ui {
	[RequireComponent(typeof(RectTransform))]
	public abstract class MapClickGoto_Dll : UIBehaviour, IMapControl, ITicker {
		public MapClicker_Dll clicker;

		void ITicker.Tick(double now) {

		}

		Vector2 IMapControl.offset { get; set; }

		void IMapControl.OnSceneChange() {

		}

		protected override void OnEnable() {
			// This is paired with the removal in OnDisable, so the static handler is registered
			// only while this component is enabled.
			if(clicker) clicker.AddListener(on_click);
		}

		protected override void OnDisable() {
			if(clicker) clicker.RemoveListener(on_click);
		}

		private static void on_click(string n, Vector3 v) {
			HostTaskManager.ClearTask();
			HostTaskManager.GotoPosition(v);
		}
	}
}
