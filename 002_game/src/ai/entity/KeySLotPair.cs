using UnityEngine;

namespace game.ai.entity
{
	/// <summary>
	/// A keyboard key and the fire slot it triggers.
	/// </summary>
	public struct KeySLotPair
	{
		public readonly KeyCode keycode;
		public readonly int slot;

		public KeySLotPair(KeyCode keycode, int slot)
		{
			this.keycode = keycode;
			this.slot = slot;
		}
	}
}
