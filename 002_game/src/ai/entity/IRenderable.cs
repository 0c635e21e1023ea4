/*
 * Declares anything that has visibility and a settable ColorMatrix color transform.
 */
using pure.utils.color;
using UnityEngine;

namespace game.ai.entity
{

	public interface IRenderable
	{

		bool visible{ get; set; }

		ColorMatrix colorTransform { get; set; }

	}

}
