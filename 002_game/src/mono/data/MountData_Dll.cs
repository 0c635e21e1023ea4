/*
 * Holds the mount actions of an object that also needs PhysicData_Dll; TryGet scans them in order
 * and returns the first whose mode matches.
 */
using UnityEngine;


namespace game.mono.data {
    [RequireComponent(typeof(PhysicData_Dll))]
    public abstract class MountData_Dll:MonoBehaviour {
		public SourceMount[] actions = new SourceMount[0];
		public float delayOff = 0f;

		public bool TryGet(MountAction type, out SourceMount act)
		{
			// act stays null when no entry matches.
			act = null;
			for (int i = 0; i < actions.Length; i++)
			{
				if (actions[i].mode==type)
				{
					act = actions[i];
					return true;
				}
			}
			return false;
		}
	}
}
