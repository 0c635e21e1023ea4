/*
 * Sets the application target frame rate from the FrameRate key of the stored config, defaulting
 * to 60. The coroutine ends right after setting it.
 */
using System.Collections;

using pure.behavior;
using pure.native;
using pure.stateMachine.machine;
using pure.utils.json;

using UnityEngine;

namespace game.entry {
	public sealed class LoginAct_InitScreen : CpxLoginAction {
		protected override void OnStart(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
			GetContext<pure.stateMachine.machine.RpxProgress>(input).Start(process());
		}
		protected override BehaviorStatus OnUpdate(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
			return GetContext<pure.stateMachine.machine.RpxProgress>(input).MoveNext();
		}
        ///change FPS
        private static IEnumerator process() {
			//default value
			JsonNode jo = NativeManager.configInfo;
			int fr = 60;
			if (jo.ContainsKey("FrameRate")) {
				fr = (int)jo["FrameRate"];
			}

			Application.targetFrameRate = fr;
			yield break;
		}
        #region resolution
        /// <summary>
        /// Computes a height that matches the device aspect ratio for a width of 1280, switches to
        /// that fullscreen resolution, and waits until Screen.width reports it. A 1920x1080 device
        /// gives aspect 0.5625, so the result is 1280x720. A configured ScreenWidth below 320
        /// leaves the resolution unchanged.
        /// </summary>
        private static IEnumerator adjust(JsonNode jo) {
			//default value
			int tw = jo.ContainsKey("ScreenWidth") ? (int)jo["ScreenWidth"] : 1280;
			if (tw < 320) {
				yield break;
			}

			tw = 1280;

			var solution = Screen.currentResolution;
			int sw = solution.width;
			int sh = solution.height;
			float aspect = (float)sh / (float)sw;
			int th = (int)(tw * aspect);

			Screen.SetResolution(tw, th, true);

			while (Screen.width != tw) {
				yield return null;
			}
			yield break;
		}
        #endregion
    }
}
