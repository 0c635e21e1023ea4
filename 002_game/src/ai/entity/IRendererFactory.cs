/*
 * Declares a factory that builds a model renderer from a GameObject, given a bool flag.
 */
using UnityEngine;

namespace game.ai.entity
{
    using pure.entity.interfaces;

	public interface IRendererFactory
	{
		IModelRenderer Create( GameObject go , bool clearObjectAsDisposed );
	}


}
