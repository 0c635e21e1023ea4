/*
 * Setup applies the preset mode, visibility and interactivity to an entity only when
 * BridgeCallLua.CheckModule accepts moduleId; otherwise the entity is left unchanged.
 */
using game.ai.entity;
using game.lua;
using pure.refactor.attributes;
using UnityEngine;


namespace game.mono.data.npc {
    public abstract class NpcAwaker_Dll : MonoBehaviour {
		/// <summary>
		/// 模块开启后呈现的状态
		/// </summary>
		[Excel("Module", "开放模块")]
		public int moduleId = -1;
		public ActionMode mode = ActionMode.Idle;
        public bool visible = false;
        public bool interactive = false;

		public void Setup(IModelEntity en)
		{
			var ck = BridgeCallLua.CheckModule(moduleId);
			if(!ck)return;

            en.mode = mode;
	        en.visible = visible;
	        en.interactive = interactive;
        }
	}
}
