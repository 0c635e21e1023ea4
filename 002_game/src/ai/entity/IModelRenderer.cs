/*
 * Declares a renderer auxiliary that owns a model GameObject, finds components and bones in it,
 * reports whether it is rendering, and looks up child renderers by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game.ai.entity
{
    using pure.entity.interfaces;
    using pure.scene.asset;

    public interface IModelRenderer : IRenderable , IAuxiliary
	{
		
		GameObject model { get; }

		T GetComponentInChildren<T>();

        IList<T> GetComponentsInChildren<T>();

        FbxBone_Dll FindBone(string bone);

		bool rendering { get; }

		IChildRenderer GetChildByName (string name);

	}


}
