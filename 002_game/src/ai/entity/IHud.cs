/*
 * Declares a HUD element with a float depth and a RectTransform.
 */
using UnityEngine;

namespace game.ai.entity
{
	
	public interface IHud
    {
	
		float depth { get;}
	
		RectTransform transform{ get;}

	}
	
}
