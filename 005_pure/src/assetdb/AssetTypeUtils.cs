/*
 * Maps a Unity object class to its asset type tag. ScriptableObject and Texture subclasses are
 * checked before an exact-type table lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace pure.assetdb
{
	public static class AssetTypeUtils
	{
		private static readonly Dictionary<Type, AssetType> unityObj2Types = new Dictionary<Type, AssetType>
		{
			{typeof(GameObject), AssetType.Prefab},
			{typeof(Sprite), AssetType.Sprite},
			{typeof(AnimationClip), AssetType.Animation},
			{typeof(AudioClip), AssetType.Audio},
			{typeof(Material), AssetType.Material},
			{typeof(Shader), AssetType.Shader},
			{typeof(Font), AssetType.Font},
			{typeof(Mesh), AssetType.Model},
			{typeof(Texture), AssetType.Texture},
            {typeof(ScriptableObject), AssetType.UnityAsset},
        };

		/// <summary>
		/// For example, Texture2D is a Texture subclass and gives Texture, GameObject matches the
		/// table and gives Prefab, and an unlisted type such as Component throws ArgumentException.
		/// </summary>
		public static AssetType GetType<T>() where T:Object
		{
			var t = typeof(T);
            if (t.IsSubclassOf(typeof(ScriptableObject)))
                return AssetType.UnityAsset;
            if(t.IsSubclassOf(typeof(Texture)))
                return AssetType.Texture;
			AssetType   type;
            if (unityObj2Types.TryGetValue(t, out type))
                return type;
			throw new ArgumentException(string.Format("<T> {0} is not supportable", t.Name));
		}
	}
}
