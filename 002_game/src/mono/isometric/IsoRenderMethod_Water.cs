/*
 * Provides a water render component whose Render method has an empty body.
 */
using UnityEngine;

namespace game.mono.isometric {
	internal class IsoRenderMethod_Water : MonoBehaviour {

		internal void Render(Camera cam) {
		}

		public IsoRenderMethod_Water() {
		}
	}
}
