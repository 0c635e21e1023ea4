/*
 * Label component whose Lua file is set to monsterlabel_hp on construction.
 */
using game.ai.entity;
using UnityEngine;

namespace dl.mono.ui.hud
{
	public sealed class LabelLua : LabelLua_Dll
	{
		public LabelLua()
		{
			luaFile = "monsterlabel_hp";
		}
	}
}
