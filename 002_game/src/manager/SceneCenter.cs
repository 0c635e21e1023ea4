/*
 * Holds static scene references such as the main camera, camera controller, follow target, slot
 * root and shadow projector, and on each Update it lets the camera controller follow. ClientMust
 * decides whether the followed entity's movement has to be judged on the client: it does when host
 * tasks are pending, when a special scene mode is active, or when the current target is a
 * selected, interactable non-NPC.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.ai.firefx.interfaces;
using game.ai.machine.action.htask;
using game.ai.runner;
using game.mono.data;
using game.mono.manager;
using game.mono.mono;
using game.mono.screen;
using game.mono.shadow;
using game.physic;
using pure.entity.interfaces;
using pure.stateMachine.core;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.input;
using pure.utils.mathTools;
using UnityEngine;

namespace game.manager
{
	/// <summary>
	/// 场景管理
	/// </summary>
	public static class SceneCenter
	{
		public static ShadowProjector_Dll shadowProjector;

		public static UnityEngine.Camera mainCamera;

		/// <summary>
		/// 相机控制器
		/// </summary>
		public static game.cam.ICameraControl camCtrl;
		/// <summary>
		/// 动态障碍物
		/// </summary>
		public static IAoi aoi;

		/// <summary>
		/// 跟随的目标
		/// </summary>
		public static IMovable followTarget;

		/// <summary>
		/// 槽
		/// </summary>
		public static PlaceRoot_Dll root;

        public static System.Collections.Generic.HashSet<ISceneDebugGUI> sceneDebugRenders = new System.Collections.Generic.HashSet<ISceneDebugGUI>();
        /// <summary>
        /// Unity's bool check on root gives null for a root that is missing or destroyed.
        /// </summary>
        public static Transform rootTransform => root ? root.transform : null;

        /// <summary>
        /// 噪点扭曲风格
        /// </summary>
        public static PostFx_DistortCollect_Dll distionGroup;

        public static Quaternion cameraRotate;

        public static void Update()
		{
			if (camCtrl != null) camCtrl.UpdateFollow();
		}

		/// <summary>
		/// 有交互对象
		/// </summary>
		private static bool has_interactive_target(IModelEntity self)
		{
			// Only an active current target in the ExecuteSelected or IdleSelected mode counts.
			var tgt = self.targets.Get(TargetType.Current);
			if (tgt == null || tgt.active == false) return false;
			if (tgt.mode != ActionMode.ExecuteSelected && tgt.mode != ActionMode.IdleSelected) return false;
			//2检测对象是什么
			Aux_Npc auxnpc;
			if ((auxnpc = tgt.data as Aux_Npc) == null) return false;
			// Aux_Npc data with the Npc flag bit set is rejected, so only other NPC types count as
			// interactive.
			if ((auxnpc.type & NpcType.Npc) != 0) return false;
			return true;
		}

		/// <summary>
		/// 客户端必须进行判断，而服务端无法判断用户的感受
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		public static bool ClientMust(IModelEntity entity)
		{
			// Any entity other than followTarget returns false at once.
			if (entity != followTarget) return false;
			//1 特殊任务
			if (!HostTaskManager.IsEmpty()) return true;
			//2.组队 副本等诱发的特殊 运动
			if (SceneManager.specialMode != SceneSpecialMode.None) return true;
			//2.1 很近的交互物体
			var hasInteractive = has_interactive_target(entity);
			if (hasInteractive) return true;
			return false;
		}
	}
}
