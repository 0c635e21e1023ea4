/*
 * Scales this object uniformly by the vertical gap to a target: below range.x it uses scalar.x,
 * above range.y it uses scalar.y, and between the two it interpolates linearly; e.g. a gap of 35
 * with the defaults gives 0.75.
 */
using UnityEngine;

namespace game.mono.isometric {
public abstract class IsonContentScalar_Dll : MonoBehaviour {

	public Transform target;
	public Vector2 range = new Vector2(20, 50);
	public Vector2 scalar = new Vector2(1, 0.5f);
	Transform _me;

	protected void Update() {
		if (!this.target) return;
		if (!this._me) this._me = this.transform;
		float y = this.target.position.y - this._me.position.y;
		float amount;
		if (y < this.range.x) amount = this.scalar.x;else
		if (y > this.range.y) amount = this.scalar.y;else {
			float v = (y - this.range.x) / (this.range.y - this.range.x);
			amount = Mathf.Lerp(this.scalar.x, this.scalar.y, v);
		}
		this._me.localScale = Vector3.one * amount;
	}
}
}
