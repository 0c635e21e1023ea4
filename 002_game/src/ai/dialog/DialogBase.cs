/*
 * Dialog tree nodes that turn themselves into Lua tables: a group writes its own fields plus a
 * one-based array of its children's tables, while button and content nodes produce command tables
 * tagged by a cmd field.
 */
using pure.database.structure.tree;
using XLua;

namespace game.ai.dialog {
	public abstract class DialogBase : GenericTreeArray<DialogBase> {

		public abstract LuaTable ToLua();

		public bool enabled = true;
	}

	public sealed class Dialog_Button : DialogBase {
		public scenetree.SpeakPhase phase;
		public string style;

		public override LuaTable ToLua() {

			// A button with a style set yields no table, and a parent group then leaves it out of
			// its children.
			if (!string.IsNullOrEmpty(style)) {
				return null;
			}

			var dic = pure.lua.LuaManager.NewTable();
			dic.Set("phase", (int)phase);
			dic.Set("style", style);
			dic.Set("cmd", "button");
			return dic;
		}
	}

	public sealed class Dialog_Group : DialogBase {

		public int langKey;
		public int nodeType;
		public float weight;

		override public LuaTable ToLua() {
			var dic = pure.lua.LuaManager.NewTable();
			dic.Set("langKey", langKey);
			dic.Set("nodeType", nodeType);
			dic.Set("weight", weight);
			var ls = pure.lua.LuaManager.NewTable();
			// j counts only non-null children so the Lua array has no holes; children giving
			// table, null, table fill slots 1 and 2.
			int j = 1;
			for (int i = 0; i < numChildren; i++) {
				var it = GetChildAt(i).ToLua();
				if (it != null) {
					ls.Set(j, it);
					++j;
				}
			}
			dic.Set("children", ls);
			return dic;
		}
	}


	public sealed class Dialog_Content : DialogBase {
		public int langKey;
		public string audio;
		public int heroId;
		public bool drawIcon;
		public string icon;
		public string nameIcon;
		public bool forHost;

		public override LuaTable ToLua() {
			var dic = pure.lua.LuaManager.NewTable();
			dic.Set("cmd", "content");
			dic.Set("langKey", langKey);
			dic.Set("forHost", forHost);

			// Optional strings are set only when non-empty, so Lua sees nil instead of an empty
			// string.
			if (!string.IsNullOrEmpty(icon))		dic.Set("icon", icon);
			if (!string.IsNullOrEmpty(nameIcon))	dic.Set("nameIcon", nameIcon);
			

			// -1 means no hero and leaves heroId unset.
			if (heroId != -1) {
				dic.Set("heroId", heroId);
			}

			if (!string.IsNullOrEmpty(audio)) {
				// Only the file name part of the audio path is sent.
				dic.Set("audio", pure.utils.fileTools.FileTools.GetFileName(audio));
			}
			return dic;
		}
	}
}
