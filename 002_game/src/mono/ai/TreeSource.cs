/*
 * Base for tree sources: Awake records the GameObject and component instance ids that loaders
 * stamp onto trees, and the sealed OnSceneStart calls GetControl once to load the tree early.
 */
using UnityEngine;
using pure.behavior;
using pure.database.structure.tree;

namespace game.mono.ai
{
	public abstract class TreeSource<T> : game.mono.mono.AwakableMono
		where T : TreeCore
	{
		public abstract T GetControl();
		public int gameObjectInstanceId { get; private set; }
		public int selfInstanceId { get; private set; }
		protected void Awake()
		{
			gameObjectInstanceId = gameObject.GetInstanceID();
			selfInstanceId = GetInstanceID();
		}

		public sealed override void OnSceneStart()
		{
			GetControl();
		}
	}
}
