/*
 * Declares a provider that hands out one label decorator.
 */
using UnityEngine;

namespace game.ai.entity
{
	
	public interface ILabelDecoSource
    {
	
		ILabelDeco GetDeco();
	
	}
	
}
