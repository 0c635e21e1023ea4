/*
 * Registers a fixed set of action, condition and built-in state-machine types with
 * CpxMachineFactory, once per successful run. Each action or condition gets an integer key, a
 * lambda that builds a new instance, and a static reader that fills that instance's fields from a
 * byte stream. Init guards the work with a static flag and calls __reg__, which runs the action,
 * condition and built-in lists in that order. Every reader takes an IByteReader ba, a string list
 * sp and the CpxCore to fill, casts cpx to its concrete type and assigns fields in a fixed
 * sequence. Ints, floats, bools and enums come straight from ba; strings and string arrays come
 * through ByteArrayTools together with sp.
 */
using System.Collections.Generic;
using UnityEngine;
using pure.stateMachine.machine;
using pure.stateMachine.builtin;
using pure.refactor.serialize;
using pure;
namespace registerWrap
{
	public partial class MachineWrap
	{
		/// <summary>
		/// Shared static flag recording that registration has finished. Only Init reads or writes
		/// it. It is set after the registration lists return, so it means "completed", not
		/// "started".
		/// </summary>
		private static bool register;
		
		/// <summary>
		/// Init can be called more than once. For example, Init(); Init(); runs __reg__ a single
		/// time, because the second call finds register already true and only assigns true again.
		/// </summary>
		public static void Init()
		{
			// Skips all registration when an earlier call already completed it.
			if (!register)
			{
				// The registration methods are instance methods, so a temporary MachineWrap is
				// created only to call them and is not kept. The lambdas passed on capture nothing
				// from it, and the readers are static methods, so nothing registered depends on
				// this object.
				new MachineWrap().__reg__();
			}
			// This is assigned only after __reg__ returns. If any Register call throws, register
			// stays false, and the next Init starts the lists again from the top.
			register = true;
		}
		
		/// <summary>
		/// Runs the action list, then the condition list, then the built-in list. Each list is a
		/// flat run of Register calls with no branching, so either all of them execute or an
		/// exception stops the remaining ones.
		/// </summary>
		private void __reg__()
		{
			// Actions first; their readers all begin with priority, which the condition readers in
			// this class do not read.
			__reg_action__();
			__reg_condition__();
			__reg_builtin__();
		}

		/// <summary>
		/// Each line pairs one integer key with a lambda that returns a fresh instance on every
		/// call, plus the static reader for that type. A reader casts cpx to its own concrete type
		/// on its first line. If it is handed an instance of another type, it throws
		/// InvalidCastException before reading anything.
		/// </summary>
		private void __reg_action__()
		{
			// Worked pairing: key -1017846029 goes with () => new LoginAct_BgLoadAsset() and with
			// __loginact_bgloadasset_reader__. That reader takes an int, a bool and a string, in
			// that order, for each such instance.
			CpxMachineFactory.Register(-1017846029, () => new game.entry.LoginAct_BgLoadAsset(), __loginact_bgloadasset_reader__);
			// LoginAct_CopyBundle's reader takes six values instead of three. Its records carry
			// luaFile, panel and keep between priority and useReplace.
			CpxMachineFactory.Register(-193468791, () => new game.entry.LoginAct_CopyBundle(), __loginact_copybundle_reader__);
			CpxMachineFactory.Register(502817594, () => new game.entry.LoginAct_LoadBundleFiles(), __loginact_loadbundlefiles_reader__);
			CpxMachineFactory.Register(27120271, () => new game.entry.LoginAct_ForceReInstall(), __loginact_forcereinstall_reader__);
			CpxMachineFactory.Register(-1678846449, () => new game.entry.LoginAct_EnterLogoHide(), __loginact_enterlogohide_reader__);
			CpxMachineFactory.Register(1725700788, () => new game.entry.LoginAct_EnterLogoShow(), __loginact_enterlogoshow_reader__);
			CpxMachineFactory.Register(-438887833, () => new game.entry.LoginAct_PreloadHide(), __loginact_preloadhide_reader__);
			CpxMachineFactory.Register(-1245395878, () => new game.entry.LoginAct_PreloadShow(), __loginact_preloadshow_reader__);
			CpxMachineFactory.Register(1307323609, () => new game.entry.LoginAct_BindWrap(), __loginact_bindwrap_reader__);
			CpxMachineFactory.Register(-320568252, () => new game.entry.LoginAct_InitConfigure(), __loginact_initconfigure_reader__);
			CpxMachineFactory.Register(2003981722, () => new game.entry.LoginAct_InitData(), __loginact_initdata_reader__);
			CpxMachineFactory.Register(1659851185, () => new game.entry.LoginAct_InitDiagram(), __loginact_initdiagram_reader__);
			CpxMachineFactory.Register(-810769450, () => new game.entry.LoginAct_InitLua(), __loginact_initlua_reader__);
			CpxMachineFactory.Register(830285093, () => new game.entry.LoginAct_InitMachine(), __loginact_initmachine_reader__);
			CpxMachineFactory.Register(1273893231, () => new game.entry.LoginAct_InitMainUI(), __loginact_initmainui_reader__);
			CpxMachineFactory.Register(-746597931, () => new game.entry.LoginAct_InitMediator(), __loginact_initmediator_reader__);
			CpxMachineFactory.Register(1447775182, () => new game.entry.LoginAct_InitScreen(), __loginact_initscreen_reader__);
			CpxMachineFactory.Register(1451885383, () => new game.entry.LoginAct_InitShader(), __loginact_initshader_reader__);
			CpxMachineFactory.Register(-1753899505, () => new game.entry.LoginAct_InitStyle(), __loginact_initstyle_reader__);
			CpxMachineFactory.Register(636186496, () => new game.entry.LoginAct_InitTree(), __loginact_inittree_reader__);
			CpxMachineFactory.Register(635932112, () => new game.entry.LoginAct_InitLang(), __loginact_initlang_reader__);
			CpxMachineFactory.Register(949252084, () => new game.entry.LoginAct_InitSensitive(), __loginact_initsensitive_reader__);
			CpxMachineFactory.Register(-1143942714, () => new game.entry.LoginAct_GetConfig(), __loginact_getconfig_reader__);
			CpxMachineFactory.Register(-109988208, () => new game.entry.LoginAct_LoadPatch(), __loginact_loadpatch_reader__);
			CpxMachineFactory.Register(1872515051, () => new game.entry.LoginAct_LoadVersion(), __loginact_loadversion_reader__);
			CpxMachineFactory.Register(1668443016, () => new game.entry.LoginAct_CallLua(), __loginact_calllua_reader__);
			CpxMachineFactory.Register(-1520153431, () => new game.entry.LoginAct_OpenView(), __loginact_openview_reader__);
			CpxMachineFactory.Register(620429825, () => new game.entry.LoginAct_SdkLogin(), __loginact_sdklogin_reader__);
			CpxMachineFactory.Register(1684512488, () => new game.entry.LoginAct_StartLua(), __loginact_startlua_reader__);
			// Scene action types from game.entity.scene use the same three-argument form. Each
			// call of the lambda returns a distinct object, so two instances built through this
			// factory entry never share fields.
			CpxMachineFactory.Register(924813944, () => new game.entity.scene.SceneAct_ClearMemory(), __sceneact_clearmemory_reader__);
			CpxMachineFactory.Register(-2004284999, () => new game.entity.scene.SceneAct_PurgeAssetBundle(), __sceneact_purgeassetbundle_reader__);
			CpxMachineFactory.Register(-735836399, () => new game.entity.scene.SceneAct_UnloadUnusedAsset(), __sceneact_unloadunusedasset_reader__);
			CpxMachineFactory.Register(-1395610344, () => new game.entity.scene.SceneAct_ClosePanel(), __sceneact_closepanel_reader__);
			CpxMachineFactory.Register(-1590359980, () => new game.entity.scene.SceneAct_OpenPanel(), __sceneact_openpanel_reader__);
			CpxMachineFactory.Register(-1847647243, () => new game.entity.scene.SceneAct_CallEmpty(), __sceneact_callempty_reader__);
			CpxMachineFactory.Register(-1240701347, () => new game.entity.scene.SceneAct_CallLoaded(), __sceneact_callloaded_reader__);
			CpxMachineFactory.Register(254505149, () => new game.entity.scene.SceneAct_CallStart(), __sceneact_callstart_reader__);
			CpxMachineFactory.Register(704295258, () => new game.entity.scene.SceneAct_ClearEntity(), __sceneact_clearentity_reader__);
			CpxMachineFactory.Register(1321589169, () => new game.entity.scene.SceneAct_ClearFinal(), __sceneact_clearfinal_reader__);
			CpxMachineFactory.Register(1753806744, () => new game.entity.scene.SceneAct_DestroyPrev(), __sceneact_destroyprev_reader__);
			CpxMachineFactory.Register(-649133147, () => new game.entity.scene.SceneAct_InitStarter(), __sceneact_initstarter_reader__);
			CpxMachineFactory.Register(-1183834121, () => new game.entity.scene.SceneAct_LastLoadAction(), __sceneact_lastloadaction_reader__);
			CpxMachineFactory.Register(2143047800, () => new game.entity.scene.SceneAct_LoadScene(), __sceneact_loadscene_reader__);
			CpxMachineFactory.Register(-1988190451, () => new game.entity.scene.SceneAct_TransitionHide(), __sceneact_transitionhide_reader__);
			CpxMachineFactory.Register(1311592050, () => new game.entity.scene.SceneAct_TransitionShow(), __sceneact_transitionshow_reader__);
			CpxMachineFactory.Register(-1064393071, () => new game.entity.scene.SceneAct_UnloadScene(), __sceneact_unloadscene_reader__);
			CpxMachineFactory.Register(1514250310, () => new game.entity.scene.SceneAct_UnlockSound(), __sceneact_unlocksound_reader__);
			CpxMachineFactory.Register(-617299228, () => new game.entity.scene.SceneAct_WaitCharacter(), __sceneact_waitcharacter_reader__);
			CpxMachineFactory.Register(997502624, () => new game.entity.scene.SceneAct_WaitPreShowTask(), __sceneact_waitpreshowtask_reader__);
			// AI action types start here and span several namespaces: serv, npc, htask, host,
			// core, client, chase, buff and assist. The namespace only decides which class the
			// lambda constructs; the key and reader beside it belong to that class.
			CpxMachineFactory.Register(-1739309862, () => new game.ai.machine.action.serv.AIAct_ListernClientMove(), __aiact_listernclientmove_reader__);
			CpxMachineFactory.Register(1643165901, () => new game.ai.machine.action.npc.AIAct_BackActionTree(), __aiact_backactiontree_reader__);
			CpxMachineFactory.Register(975954305, () => new game.ai.machine.action.npc.AIAct_BackBirthPlace(), __aiact_backbirthplace_reader__);
			CpxMachineFactory.Register(704161233, () => new game.ai.machine.action.npc.AIAct_CallHelp(), __aiact_callhelp_reader__);
			CpxMachineFactory.Register(-1667622994, () => new game.ai.machine.action.npc.AIAct_CallPolice(), __aiact_callpolice_reader__);
			CpxMachineFactory.Register(-1043685384, () => new game.ai.machine.action.npc.AIAct_Flee(), __aiact_flee_reader__);
			CpxMachineFactory.Register(-1043632301, () => new game.ai.machine.action.npc.AIAct_Help(), __aiact_help_reader__);
			CpxMachineFactory.Register(320539021, () => new game.ai.machine.action.npc.AIAct_Investage(), __aiact_investage_reader__);
			CpxMachineFactory.Register(-118562506, () => new game.ai.machine.action.npc.AIAct_ReceiveMessage(), __aiact_receivemessage_reader__);
			CpxMachineFactory.Register(428135437, () => new game.ai.machine.action.npc.AIAct_RunActionTree(), __aiact_runactiontree_reader__);
			CpxMachineFactory.Register(858843747, () => new game.ai.machine.action.npc.AIAct_SelectSkill(), __aiact_selectskill_reader__);
			CpxMachineFactory.Register(1597437907, () => new game.ai.machine.action.npc.AIAct_SetMode(), __aiact_setmode_reader__);
			CpxMachineFactory.Register(2018305824, () => new game.ai.machine.action.npc.AIAct_Think(), __aiact_think_reader__);
			CpxMachineFactory.Register(1928478437, () => new game.ai.machine.action.npc.AIAct_WaitRebirth(), __aiact_waitrebirth_reader__);
			CpxMachineFactory.Register(-865881772, () => new game.ai.machine.action.npc.AIAct_WaitTargetRebirth(), __aiact_waittargetrebirth_reader__);
			// HostAct_ClearTask's reader reads only the common fields. The three HostAct_TaskGo
			// types registered next each also read luaFile, luaEnter and luaExit.
			CpxMachineFactory.Register(-1811976821, () => new game.ai.machine.action.htask.HostAct_ClearTask(), __hostact_cleartask_reader__);
			CpxMachineFactory.Register(59889735, () => new game.ai.machine.action.htask.HostAct_SetTaskStatus(), __hostact_settaskstatus_reader__);
			CpxMachineFactory.Register(-1546504862, () => new game.ai.machine.action.htask.HostAct_TaskGoEntity(), __hostact_taskgoentity_reader__);
			CpxMachineFactory.Register(-1577548056, () => new game.ai.machine.action.htask.HostAct_TaskGoPosition(), __hostact_taskgoposition_reader__);
			CpxMachineFactory.Register(516889389, () => new game.ai.machine.action.htask.HostAct_TaskGoScene(), __hostact_taskgoscene_reader__);
			CpxMachineFactory.Register(99125452, () => new game.ai.machine.action.host.HostAct_Dead(), __hostact_dead_reader__);
			CpxMachineFactory.Register(356713947, () => new game.ai.machine.action.host.HostAct_DetectFocus(), __hostact_detectfocus_reader__);
			CpxMachineFactory.Register(-540446373, () => new game.ai.machine.action.host.HostAct_DetectSurround(), __hostact_detectsurround_reader__);
			CpxMachineFactory.Register(-607820229, () => new game.ai.machine.action.host.HostAct_FarawayTarget(), __hostact_farawaytarget_reader__);
			CpxMachineFactory.Register(-1248653321, () => new game.ai.machine.action.host.HostAct_HostExecuted(), __hostact_hostexecuted_reader__);
			CpxMachineFactory.Register(1145245162, () => new game.ai.machine.action.host.HostAct_InitHost(), __hostact_inithost_reader__);
			CpxMachineFactory.Register(1015024502, () => new game.ai.machine.action.host.HostAct_IOAttack(), __hostact_ioattack_reader__);
			CpxMachineFactory.Register(922078335, () => new game.ai.machine.action.host.HostAct_IOMove(), __hostact_iomove_reader__);
			CpxMachineFactory.Register(-727194427, () => new game.ai.machine.action.host.HostAct_IOOrient(), __hostact_ioorient_reader__);
			CpxMachineFactory.Register(-1531834163, () => new game.ai.machine.action.host.HostAct_LookAtAttackVO(), __hostact_lookatattackvo_reader__);
			CpxMachineFactory.Register(775767270, () => new game.ai.machine.action.host.HostAct_MarkIOTime(), __hostact_markiotime_reader__);
			CpxMachineFactory.Register(-2056512034, () => new game.ai.machine.action.host.HostAct_MovePath(), __hostact_movepath_reader__);
			CpxMachineFactory.Register(-1514936749, () => new game.ai.machine.action.host.HostAct_MovePush(), __hostact_movepush_reader__);
			CpxMachineFactory.Register(-1847419144, () => new game.ai.machine.action.host.HostAct_MovePushPath(), __hostact_movepushpath_reader__);
			CpxMachineFactory.Register(-1589905659, () => new game.ai.machine.action.host.HostAct_MoveToTarget(), __hostact_movetotarget_reader__);
			CpxMachineFactory.Register(752863882, () => new game.ai.machine.action.host.HostAct_PickDrops(), __hostact_pickdrops_reader__);
			CpxMachineFactory.Register(754063047, () => new game.ai.machine.action.host.HostAct_ResetAutoMode(), __hostact_resetautomode_reader__);
			CpxMachineFactory.Register(-241012300, () => new game.ai.machine.action.host.HostAct_SetTargetSelected(), __hostact_settargetselected_reader__);
			CpxMachineFactory.Register(-1207778194, () => new game.ai.machine.action.host.HostAct_Stand(), __hostact_stand_reader__);
			CpxMachineFactory.Register(-680042163, () => new game.ai.machine.action.host.HostAct_TalkNpc(), __hostact_talknpc_reader__);
			CpxMachineFactory.Register(1402129625, () => new game.ai.machine.action.host.HostAct_TeleportScene(), __hostact_teleportscene_reader__);
			CpxMachineFactory.Register(366960401, () => new game.ai.machine.action.host.HostAct_TimeOverIO(), __hostact_timeoverio_reader__);
			CpxMachineFactory.Register(1334637747, () => new game.ai.machine.action.core.AIAct_AddPrefab(), __aiact_addprefab_reader__);
			CpxMachineFactory.Register(-2075907952, () => new game.ai.machine.action.core.AIAct_Attack(), __aiact_attack_reader__);
			CpxMachineFactory.Register(831403005, () => new game.ai.machine.action.core.AIAct_BlockBySceneMode(), __aiact_blockbyscenemode_reader__);
			CpxMachineFactory.Register(-2000182898, () => new game.ai.machine.action.core.AIAct_BlockOnBuff(), __aiact_blockonbuff_reader__);
			CpxMachineFactory.Register(1820289529, () => new game.ai.machine.action.core.AIAct_BlockOnMode(), __aiact_blockonmode_reader__);
			CpxMachineFactory.Register(-302647973, () => new game.ai.machine.action.core.AIAct_HasAttackVO(), __aiact_hasattackvo_reader__);
			CpxMachineFactory.Register(-219815448, () => new game.ai.machine.action.core.AIAct_InitCameraFollow(), __aiact_initcamerafollow_reader__);
			CpxMachineFactory.Register(743852935, () => new game.ai.machine.action.core.AIAct_InitChildRenderer(), __aiact_initchildrenderer_reader__);
			CpxMachineFactory.Register(60363947, () => new game.ai.machine.action.core.AIAct_InitFogExplorer(), __aiact_initfogexplorer_reader__);
			CpxMachineFactory.Register(63509628, () => new game.ai.machine.action.core.AIAct_InitLabel(), __aiact_initlabel_reader__);
			CpxMachineFactory.Register(-1972087655, () => new game.ai.machine.action.core.AIAct_InitPathDash(), __aiact_initpathdash_reader__);
			CpxMachineFactory.Register(612386655, () => new game.ai.machine.action.core.AIAct_InitPathGuide(), __aiact_initpathguide_reader__);
			CpxMachineFactory.Register(-600744389, () => new game.ai.machine.action.core.AIAct_InitRenderer(), __aiact_initrenderer_reader__);
			CpxMachineFactory.Register(3273774, () => new game.ai.machine.action.core.AIAct_Jump(), __aiact_jump_reader__);
			CpxMachineFactory.Register(2013865858, () => new game.ai.machine.action.core.AIAct_OnHit(), __aiact_onhit_reader__);
			CpxMachineFactory.Register(-1994578609, () => new game.ai.machine.action.core.AIAct_OnKill(), __aiact_onkill_reader__);
			CpxMachineFactory.Register(2014407730, () => new game.ai.machine.action.core.AIAct_Panel(), __aiact_panel_reader__);
			CpxMachineFactory.Register(-1180305622, () => new game.ai.machine.action.core.AIAct_PartOff(), __aiact_partoff_reader__);
			CpxMachineFactory.Register(1234943838, () => new game.ai.machine.action.core.AIAct_PathFinder(), __aiact_pathfinder_reader__);
			CpxMachineFactory.Register(-404579167, () => new game.ai.machine.action.core.AIAct_PathSourcePickup(), __aiact_pathsourcepickup_reader__);
			CpxMachineFactory.Register(-2020257465, () => new game.ai.machine.action.core.AIAct_RemoveTarget(), __aiact_removetarget_reader__);
			CpxMachineFactory.Register(-273327118, () => new game.ai.machine.action.core.AIAct_RemoveTargetOnRelation(), __aiact_removetargetonrelation_reader__);
			CpxMachineFactory.Register(8957396, () => new game.ai.machine.action.core.AIAct_SearchPickTarget(), __aiact_searchpicktarget_reader__);
			CpxMachineFactory.Register(-1046523029, () => new game.ai.machine.action.core.AIAct_SearchTarget(), __aiact_searchtarget_reader__);
			CpxMachineFactory.Register(-765862662, () => new game.ai.machine.action.core.AIAct_SetAnimator(), __aiact_setanimator_reader__);
			CpxMachineFactory.Register(1326299826, () => new game.ai.machine.action.core.AIAct_SetInteractive(), __aiact_setinteractive_reader__);
			CpxMachineFactory.Register(274940994, () => new game.ai.machine.action.core.AIAct_SetVisible(), __aiact_setvisible_reader__);
			CpxMachineFactory.Register(480700746, () => new game.ai.machine.action.client.AIAct_ClientHost(), __aiact_clienthost_reader__);
			CpxMachineFactory.Register(-244013845, () => new game.ai.machine.action.client.AIAct_FollowPosition(), __aiact_followposition_reader__);
			CpxMachineFactory.Register(271083679, () => new game.ai.machine.action.client.AIAct_NotifyMove(), __aiact_notifymove_reader__);
			CpxMachineFactory.Register(-1343976595, () => new game.ai.machine.action.chase.AIAct_AdjustSkillRange(), __aiact_adjustskillrange_reader__);
			CpxMachineFactory.Register(1159434957, () => new game.ai.machine.action.chase.AIAct_Chase(), __aiact_chase_reader__);
			CpxMachineFactory.Register(874636684, () => new game.ai.machine.action.chase.AIAct_FollowTarget(), __aiact_followtarget_reader__);
			CpxMachineFactory.Register(1480472080, () => new game.ai.machine.action.buff.AIAct_BuffBlind(), __aiact_buffblind_reader__);
			CpxMachineFactory.Register(1481268795, () => new game.ai.machine.action.buff.AIAct_BuffChaos(), __aiact_buffchaos_reader__);
			CpxMachineFactory.Register(-1229757627, () => new game.ai.machine.action.buff.AIAct_BuffFrozen(), __aiact_bufffrozen_reader__);
			CpxMachineFactory.Register(1477792827, () => new game.ai.machine.action.buff.AIAct_BuffVertigo(), __aiact_buffvertigo_reader__);
			CpxMachineFactory.Register(555411170, () => new game.ai.machine.action.assist.AIAct_AssistCheckDistance(), __aiact_assistcheckdistance_reader__);
			CpxMachineFactory.Register(-33822120, () => new game.ai.machine.action.assist.AIAct_AssistCheckHostMode(), __aiact_assistcheckhostmode_reader__);
			// Types from the dl namespaces go through the same factory as the game types. Their
			// readers read type-specific fields such as enums, a float and string arrays.
			CpxMachineFactory.Register(1443055504, () => new dl.sequence.entity.AIAct_AddVisibilityAux(), __aiact_addvisibilityaux_reader__);
			CpxMachineFactory.Register(-1325537400, () => new dl.sequence.entity.AIAct_CircleShadown(), __aiact_circleshadown_reader__);
			CpxMachineFactory.Register(1766171234, () => new dl.sequence.entity.AIAct_HudRenderer(), __aiact_hudrenderer_reader__);
			CpxMachineFactory.Register(157587893, () => new dl.sequence.entity.AIAct_InitHudLabel(), __aiact_inithudlabel_reader__);
			CpxMachineFactory.Register(150035782, () => new dl.sequence.entity.AIAct_SequenceChildRenderer(), __aiact_sequencechildrenderer_reader__);
			CpxMachineFactory.Register(-2082903911, () => new dl.sequence.entity.HostAct_SearchFightTarget(), __hostact_searchfighttarget_reader__);
			CpxMachineFactory.Register(-711233820, () => new dl.ai.machine.AIAct_FightRobot(), __aiact_fightrobot_reader__);
			CpxMachineFactory.Register(1802804093, () => new dl.ai.machine.AIAct_InitMapIcon(), __aiact_initmapicon_reader__);
			// Built-in actions from pure.stateMachine.builtin. Of their readers in this class,
			// only Parallel and Sequence read extra fields: maxLoops and returnMode.
			CpxMachineFactory.Register(1419543335, () => new pure.stateMachine.builtin.CpxAct_BlockOnParameter(), __cpxact_blockonparameter_reader__);
			CpxMachineFactory.Register(-1851804735, () => new pure.stateMachine.builtin.CpxAct_DebugScope(), __cpxact_debugscope_reader__);
			CpxMachineFactory.Register(1558363373, () => new pure.stateMachine.builtin.CpxAct_Delay(), __cpxact_delay_reader__);
			CpxMachineFactory.Register(-2036779954, () => new pure.stateMachine.builtin.CpxAct_Lua(), __cpxact_lua_reader__);
			CpxMachineFactory.Register(-777406281, () => new pure.stateMachine.builtin.CpxAct_Nothing(), __cpxact_nothing_reader__);
			CpxMachineFactory.Register(70218443, () => new pure.stateMachine.builtin.CpxAct_Parallel(), __cpxact_parallel_reader__);
			CpxMachineFactory.Register(-1144926262, () => new pure.stateMachine.builtin.CpxAct_ParallelSelector(), __cpxact_parallelselector_reader__);
			CpxMachineFactory.Register(972681064, () => new pure.stateMachine.builtin.CpxAct_RandomSequence(), __cpxact_randomsequence_reader__);
			CpxMachineFactory.Register(-472136580, () => new pure.stateMachine.builtin.CpxAct_RewindParameter(), __cpxact_rewindparameter_reader__);
			CpxMachineFactory.Register(90388643, () => new pure.stateMachine.builtin.CpxAct_Selector(), __cpxact_selector_reader__);
			CpxMachineFactory.Register(248364165, () => new pure.stateMachine.builtin.CpxAct_Sequence(), __cpxact_sequence_reader__);
			CpxMachineFactory.Register(-1341717733, () => new pure.stateMachine.builtin.CpxAct_SetInited(), __cpxact_setinited_reader__);
			CpxMachineFactory.Register(807188332, () => new pure.stateMachine.builtin.CpxAct_SetParameter(), __cpxact_setparameter_reader__);
			CpxMachineFactory.Register(199312851, () => new pure.stateMachine.builtin.CpxAct_SubControl(), __cpxact_subcontrol_reader__);
			CpxMachineFactory.Register(101841068, () => new pure.stateMachine.builtin.CpxAct_RandomElement(), __cpxact_randomelement_reader__);
			CpxMachineFactory.Register(-1344376568, () => new pure.stateMachine.builtin.CpxAct_Repeat(), __cpxact_repeat_reader__);
			CpxMachineFactory.Register(786244089, () => new pure.stateMachine.builtin.CpxAct_UntilFailure(), __cpxact_untilfailure_reader__);
			// This is the last action registration. __reg__ calls __reg_condition__ right after
			// this method returns.
			CpxMachineFactory.Register(5648498, () => new pure.stateMachine.builtin.CpxAct_UntilSuccess(), __cpxact_untilsuccess_reader__);
		}
		
		/// <summary>
		/// Condition types use the same three-argument Register call as actions: key, constructor
		/// lambda and reader. The condition readers in this class read no priority, only useReplace
		/// followed by replaceLua.
		/// </summary>
		private void __reg_condition__()
		{
			// Login conditions from game.entry come first. AI conditions follow, grouped as npc,
			// host and core, and the built-in logical and parameter conditions close the list.
			CpxMachineFactory.Register(361195533, () => new game.entry.LoginCon_HasDirtyAsset(), __logincon_hasdirtyasset_reader__);
			CpxMachineFactory.Register(1079121156, () => new game.entry.LoginCon_IsAbi(), __logincon_isabi_reader__);
			CpxMachineFactory.Register(-1937453898, () => new game.entry.LoginCon_IsLowCritical(), __logincon_islowcritical_reader__);
			CpxMachineFactory.Register(-1525004086, () => new game.entry.LoginCon_IsNetwork(), __logincon_isnetwork_reader__);
			CpxMachineFactory.Register(1994815259, () => new game.entry.LoginCon_IsStreamHigh(), __logincon_isstreamhigh_reader__);
			CpxMachineFactory.Register(1541927162, () => new game.entry.LoginCon_IsVersionHigher(), __logincon_isversionhigher_reader__);
			CpxMachineFactory.Register(-1081431998, () => new game.entry.LoginCon_IsVersionUpdate(), __logincon_isversionupdate_reader__);
			CpxMachineFactory.Register(385688924, () => new game.ai.machine.condition.npc.AICon_HasActionTree(), __aicon_hasactiontree_reader__);
			CpxMachineFactory.Register(-1277554487, () => new game.ai.machine.condition.npc.AICon_InChaseArea(), __aicon_inchasearea_reader__);
			CpxMachineFactory.Register(2127725562, () => new game.ai.machine.condition.npc.AICon_InMode(), __aicon_inmode_reader__);
			CpxMachineFactory.Register(-917480411, () => new game.ai.machine.condition.host.AICon_HasTask(), __aicon_hastask_reader__);
			CpxMachineFactory.Register(366980440, () => new game.ai.machine.condition.host.AICon_IsIOFire(), __aicon_isiofire_reader__);
			CpxMachineFactory.Register(367194867, () => new game.ai.machine.condition.host.AICon_IsIOMove(), __aicon_isiomove_reader__);
			CpxMachineFactory.Register(1325559470, () => new game.ai.machine.condition.core.AICon_DistanceCheck(), __aicon_distancecheck_reader__);
			CpxMachineFactory.Register(1366352042, () => new game.ai.machine.condition.core.AICon_DistanceToHost(), __aicon_distancetohost_reader__);
			CpxMachineFactory.Register(-227030167, () => new game.ai.machine.condition.core.AICon_HasAttackVO(), __aicon_hasattackvo_reader__);
			CpxMachineFactory.Register(309070011, () => new game.ai.machine.condition.core.AICon_HasBuff(), __aicon_hasbuff_reader__);
			CpxMachineFactory.Register(1905559752, () => new game.ai.machine.condition.core.AICon_HasJumpPoint(), __aicon_hasjumppoint_reader__);
			CpxMachineFactory.Register(-63631324, () => new game.ai.machine.condition.core.AICon_HasMission(), __aicon_hasmission_reader__);
			CpxMachineFactory.Register(1160753145, () => new game.ai.machine.condition.core.AICon_HasTarget(), __aicon_hastarget_reader__);
			CpxMachineFactory.Register(1449611205, () => new game.ai.machine.condition.core.AICon_HasTeleport(), __aicon_hasteleport_reader__);
			CpxMachineFactory.Register(1546807719, () => new game.ai.machine.condition.core.AICon_InSceneSpecialMode(), __aicon_inscenespecialmode_reader__);
			CpxMachineFactory.Register(127743697, () => new game.ai.machine.condition.core.AICon_RuntimeParameter(), __aicon_runtimeparameter_reader__);
			CpxMachineFactory.Register(1527800951, () => new game.ai.machine.condition.core.AICon_Selected(), __aicon_selected_reader__);
			CpxMachineFactory.Register(1615903078, () => new game.ai.machine.condition.core.AICon_TargetMode(), __aicon_targetmode_reader__);
			// Logical combinators And, Any and Or, plus the Lua and parameter conditions. They are
			// registered exactly like the game-specific conditions above, each with its own key
			// and reader.
			CpxMachineFactory.Register(1371750136, () => new pure.stateMachine.builtin.CpxCondition_And(), __cpxcondition_and_reader__);
			CpxMachineFactory.Register(-1202668847, () => new pure.stateMachine.builtin.CpxCondition_Any(), __cpxcondition_any_reader__);
			CpxMachineFactory.Register(-108400545, () => new pure.stateMachine.builtin.CpxCondition_IsCpxInited(), __cpxcondition_iscpxinited_reader__);
			CpxMachineFactory.Register(526835715, () => new pure.stateMachine.builtin.CpxCondition_Lua(), __cpxcondition_lua_reader__);
			CpxMachineFactory.Register(-1202675550, () => new pure.stateMachine.builtin.CpxCondition_Or(), __cpxcondition_or_reader__);
			CpxMachineFactory.Register(1409768428, () => new pure.stateMachine.builtin.CpxCondition_Parameter(), __cpxcondition_parameter_reader__);
		}
		
		/// <summary>
		/// These entries use the two-argument Register overload: a key and a reader, with no
		/// constructor lambda. This sets them apart from both lists above.
		/// </summary>
		private void __reg_builtin__()
		{
			// Three CpxState variants come first, each with its own reader: action, any and exit.
			CpxMachineFactory.Register(-1422950858, __cpxstate_action_reader__);
			CpxMachineFactory.Register(96748, __cpxstate_any_reader__);
			CpxMachineFactory.Register(3127582, __cpxstate_exit_reader__);
			// The parameter reader sits between the states and the machine entry. Nothing in this
			// class depends on the order of these six calls.
			CpxMachineFactory.Register(1954460585, __cpxparameter_reader__);
			// __cpxmachine_reader__ has an empty body, so records handled with this key leave ba's
			// position where it was.
			CpxMachineFactory.Register(825312327, __cpxmachine_reader__);
			// The transition reader takes seven values, and its order differs from the action
			// readers: priority comes sixth, not first.
			CpxMachineFactory.Register(-1724158635, __cpxtransition_reader__);
		}
		
		/// <summary>
		/// Fills the three fields that every action reader in this class begins and ends with:
		/// priority first, then useReplace and replaceLua last. Reads are taken one after another
		/// from ba, so their order is the record layout. Inserting or moving a read shifts every
		/// later field and misreads the rest of the record.
		/// </summary>
		private static void __loginact_bgloadasset_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			// The inner cast to the concrete type throws InvalidCastException if cpx is any other
			// type. The outer cast to CpxAction then exposes the base-class fields that the three
			// assignments use.
			var action = (CpxAction)(game.entry.LoginAct_BgLoadAsset)cpx;
			// For an action, priority is always the first value read, before any type-specific
			// field.
			action.priority = ba.ReadInt();
			// useReplace is only stored here, never tested. The string after it is read whether
			// the flag is true or false.
			action.useReplace = ba.ReadBool();
			// Strings go through ByteArrayTools with sp, while ints and bools are read straight
			// from ba. sp itself is only passed along.
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Six-value layout: int priority, string luaFile, string panel, bool keep, bool
		/// useReplace, string replaceLua.
		/// </summary>
		private static void __loginact_copybundle_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			// Cast only to the concrete type, because luaFile, panel and keep are reached through
			// LoginAct_CopyBundle rather than through CpxAction.
			var action = (game.entry.LoginAct_CopyBundle)cpx;
			action.priority = ba.ReadInt();
			// luaFile and panel are two strings back to back, so only their position tells them
			// apart.
			action.luaFile = ByteArrayTools.ReadString(ba, sp);
			action.panel = ByteArrayTools.ReadString(ba, sp);
			// keep and useReplace are consecutive bools. Reading them in the other order would
			// swap their values without raising any error.
			action.keep = ba.ReadBool();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Same six reads as __loginact_copybundle_reader__, in the same order, with the cast going
		/// to LoginAct_LoadBundleFiles instead.
		/// </summary>
		private static void __loginact_loadbundlefiles_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (game.entry.LoginAct_LoadBundleFiles)cpx;
			action.priority = ba.ReadInt();
			action.luaFile = ByteArrayTools.ReadString(ba, sp);
			action.panel = ByteArrayTools.ReadString(ba, sp);
			action.keep = ba.ReadBool();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Three-value reader. It sets only the CpxAction base fields and touches nothing declared
		/// for LoginAct_EnterLogoHide alone.
		/// </summary>
		private static void __loginact_enterlogohide_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_EnterLogoHide)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Same sequence as the BgLoadAsset reader. The inner cast to LoginAct_PreloadHide only
		/// checks the type.
		/// </summary>
		private static void __loginact_preloadhide_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_PreloadHide)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Worked record: int 5, bool false, then a string. This gives priority 5 and useReplace
		/// false, and replaceLua still receives the string because that read has no condition.
		/// </summary>
		private static void __loginact_initconfigure_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_InitConfigure)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Everything on the instance other than the three base fields stays as the constructor
		/// left it.
		/// </summary>
		private static void __loginact_initdiagram_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_InitDiagram)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// The assignments run one by one. If a read throws partway through, the fields assigned
		/// before it keep their new values and the later ones keep their old values.
		/// </summary>
		private static void __loginact_initlua_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_InitLua)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// The method returns nothing. Its whole effect is on the object passed in as cpx, plus the
		/// advance of ba past three values.
		/// </summary>
		private static void __loginact_initmachine_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_InitMachine)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// A null cpx passes both reference casts unchanged, then throws NullReferenceException at
		/// the first assignment.
		/// </summary>
		private static void __loginact_initmainui_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_InitMainUI)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// priority is stored exactly as read, with no range check, so zero or negative values
		/// reach the instance unchanged.
		/// </summary>
		private static void __loginact_initscreen_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_InitScreen)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// LoginAct_InitTree uses the plain three-value layout: int, bool, string.
		/// </summary>
		private static void __loginact_inittree_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_InitTree)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __loginact_initsensitive_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_InitSensitive)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Static and stateless, touching only its arguments. That is why it can be handed to the
		/// factory as a method group without keeping the MachineWrap instance.
		/// </summary>
		private static void __loginact_getconfig_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_GetConfig)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// LoginAct_SdkLogin's record carries no field of its own here; only the three base values
		/// are consumed.
		/// </summary>
		private static void __loginact_sdklogin_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entry.LoginAct_SdkLogin)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// The scene action readers from here to __sceneact_waitcharacter_reader__ all use the
		/// three-value base layout.
		/// </summary>
		private static void __sceneact_clearmemory_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_ClearMemory)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __sceneact_purgeassetbundle_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_PurgeAssetBundle)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __sceneact_callempty_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_CallEmpty)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Like its neighbours, it reads exactly three values, so its records are the same length
		/// in fields as CallEmpty's and CallStart's.
		/// </summary>
		private static void __sceneact_callloaded_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_CallLoaded)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __sceneact_callstart_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_CallStart)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __sceneact_clearentity_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_ClearEntity)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// SceneAct_ClearFinal is filled only through the CpxAction view, after the concrete cast
		/// has confirmed its type.
		/// </summary>
		private static void __sceneact_clearfinal_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_ClearFinal)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __sceneact_destroyprev_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_DestroyPrev)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Nothing specific to SceneAct_LoadScene is read; only the base fields are filled.
		/// </summary>
		private static void __sceneact_loadscene_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_LoadScene)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __sceneact_transitionhide_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_TransitionHide)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// SceneAct_UnloadScene uses the plain three-value layout, the same as SceneAct_LoadScene.
		/// </summary>
		private static void __sceneact_unloadscene_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_UnloadScene)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __sceneact_unlocksound_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_UnlockSound)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __sceneact_waitcharacter_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.entity.scene.SceneAct_WaitCharacter)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// AI action readers use the same three base reads. The concrete cast to
		/// AIAct_ListernClientMove is there only to check the type.
		/// </summary>
		private static void __aiact_listernclientmove_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.serv.AIAct_ListernClientMove)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_backbirthplace_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.npc.AIAct_BackBirthPlace)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_investage_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.npc.AIAct_Investage)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// AIAct_WaitRebirth reads int, bool, string and nothing else.
		/// </summary>
		private static void __aiact_waitrebirth_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.npc.AIAct_WaitRebirth)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_waittargetrebirth_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.npc.AIAct_WaitTargetRebirth)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Unlike the three htask readers after it, this one reads no luaFile, luaEnter or luaExit.
		/// </summary>
		private static void __hostact_cleartask_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.htask.HostAct_ClearTask)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Six reads: priority, the three Lua strings luaFile, luaEnter and luaExit, then
		/// useReplace and replaceLua.
		/// </summary>
		private static void __hostact_taskgoentity_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			// Single cast only, since the Lua fields are reached through HostAct_TaskGoEntity.
			var action = (game.ai.machine.action.htask.HostAct_TaskGoEntity)cpx;
			action.priority = ba.ReadInt();
			// The three Lua strings share one format, so their order here is the only thing that
			// distinguishes them in the record.
			action.luaFile = ByteArrayTools.ReadString(ba, sp);
			action.luaEnter = ByteArrayTools.ReadString(ba, sp);
			action.luaExit = ByteArrayTools.ReadString(ba, sp);
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Same layout as the TaskGoEntity reader, cast to HostAct_TaskGoPosition.
		/// </summary>
		private static void __hostact_taskgoposition_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (game.ai.machine.action.htask.HostAct_TaskGoPosition)cpx;
			action.priority = ba.ReadInt();
			action.luaFile = ByteArrayTools.ReadString(ba, sp);
			action.luaEnter = ByteArrayTools.ReadString(ba, sp);
			action.luaExit = ByteArrayTools.ReadString(ba, sp);
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// The third reader with the htask Lua layout, this one for HostAct_TaskGoScene.
		/// </summary>
		private static void __hostact_taskgoscene_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (game.ai.machine.action.htask.HostAct_TaskGoScene)cpx;
			action.priority = ba.ReadInt();
			action.luaFile = ByteArrayTools.ReadString(ba, sp);
			action.luaEnter = ByteArrayTools.ReadString(ba, sp);
			action.luaExit = ByteArrayTools.ReadString(ba, sp);
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// HostAct_Dead's reader takes only the base values, so its record is three fields long.
		/// </summary>
		private static void __hostact_dead_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.host.HostAct_Dead)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __hostact_inithost_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.host.HostAct_InitHost)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __hostact_ioorient_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.host.HostAct_IOOrient)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// The concrete cast to HostAct_LookAtAttackVO is followed by the same base assignments as
		/// every three-value reader.
		/// </summary>
		private static void __hostact_lookatattackvo_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.host.HostAct_LookAtAttackVO)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __hostact_markiotime_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.host.HostAct_MarkIOTime)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __hostact_pickdrops_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.host.HostAct_PickDrops)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// HostAct_ResetAutoMode is filled through CpxAction only, with no field of its own read.
		/// </summary>
		private static void __hostact_resetautomode_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.host.HostAct_ResetAutoMode)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __hostact_talknpc_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.host.HostAct_TalkNpc)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __hostact_teleportscene_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.host.HostAct_TeleportScene)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_initcamerafollow_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.core.AIAct_InitCameraFollow)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// AIAct_Jump's record is three values: priority, useReplace, replaceLua.
		/// </summary>
		private static void __aiact_jump_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.core.AIAct_Jump)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_pathfinder_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.core.AIAct_PathFinder)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_pathsourcepickup_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.core.AIAct_PathSourcePickup)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// AIAct_SearchPickTarget gets only base fields here, read in the common order.
		/// </summary>
		private static void __aiact_searchpicktarget_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.core.AIAct_SearchPickTarget)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_clienthost_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.client.AIAct_ClientHost)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_notifymove_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.client.AIAct_NotifyMove)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// AIAct_AdjustSkillRange reads int, bool, string, and its concrete cast guards the type.
		/// </summary>
		private static void __aiact_adjustskillrange_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.chase.AIAct_AdjustSkillRange)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_buffchaos_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.buff.AIAct_BuffChaos)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_bufffrozen_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.buff.AIAct_BuffFrozen)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Buff actions such as AIAct_BuffVertigo use the plain three-value layout.
		/// </summary>
		private static void __aiact_buffvertigo_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.buff.AIAct_BuffVertigo)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __aiact_assistcheckdistance_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(game.ai.machine.action.assist.AIAct_AssistCheckDistance)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Four reads: priority, an int for setting, then the two base fields.
		/// </summary>
		private static void __aiact_addvisibilityaux_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (dl.sequence.entity.AIAct_AddVisibilityAux)cpx;
			action.priority = ba.ReadInt();
			// The int is cast to VisibleSetting without validation. C# enum casts accept any int,
			// so a stored 7 becomes (VisibleSetting)7 even if no member has that value.
			action.setting = (dl.sequence.entity.VisibleSetting)ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Reads priority, the material string, the radius float, then the base fields.
		/// </summary>
		private static void __aiact_circleshadown_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (dl.sequence.entity.AIAct_CircleShadown)cpx;
			action.priority = ba.ReadInt();
			action.material = ByteArrayTools.ReadString(ba, sp);
			// radius is the only float read in this class, placed between material and useReplace.
			action.radius = ba.ReadFloat();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Eight reads, in order: priority, hudName, requireBone, boneMode, support, lua,
		/// useReplace, replaceLua.
		/// </summary>
		private static void __aiact_hudrenderer_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (dl.sequence.entity.AIAct_HudRenderer)cpx;
			action.priority = ba.ReadInt();
			action.hudName = ByteArrayTools.ReadString(ba, sp);
			action.requireBone = ByteArrayTools.ReadString(ba, sp);
			// boneMode is an int cast to game.ai.entity.BoneBundleMode, unchecked like every enum
			// cast here.
			action.boneMode = (game.ai.entity.BoneBundleMode)ba.ReadInt();
			// support is a string array read by ByteArrayTools.ReadArray<string>, using the same
			// sp as the single strings.
			action.support = ByteArrayTools.ReadArray<string>(ba, sp);
			// This lua field is separate from replaceLua, which is read two steps later; both are
			// plain strings in the record.
			action.lua = ByteArrayTools.ReadString(ba, sp);
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Reads priority, prefab and labelName, then the base fields; the two strings are told
		/// apart only by order.
		/// </summary>
		private static void __aiact_inithudlabel_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (dl.sequence.entity.AIAct_InitHudLabel)cpx;
			action.priority = ba.ReadInt();
			action.prefab = ByteArrayTools.ReadString(ba, sp);
			action.labelName = ByteArrayTools.ReadString(ba, sp);
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// The longest reader here, with ten reads. Four enums and one string array sit between
		/// priority and the base fields.
		/// </summary>
		private static void __aiact_sequencechildrenderer_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (dl.sequence.entity.AIAct_SequenceChildRenderer)cpx;
			action.priority = ba.ReadInt();
			// name and requireBone come before boneMode and support, the same order
			// AIAct_HudRenderer's reader uses after its own first string.
			action.name = ByteArrayTools.ReadString(ba, sp);
			action.requireBone = ByteArrayTools.ReadString(ba, sp);
			action.boneMode = (game.ai.entity.BoneBundleMode)ba.ReadInt();
			action.support = ByteArrayTools.ReadArray<string>(ba, sp);
			// Three consecutive enum ints: type, setting and frameType. ChildRendererType and
			// ChildRendererSetting come from game.ai.entity, and ChildRendererFrameType from
			// dl.sequence.entity.
			action.type = (game.ai.entity.ChildRendererType)ba.ReadInt();
			action.setting = (game.ai.entity.ChildRendererSetting)ba.ReadInt();
			action.frameType = (dl.sequence.entity.ChildRendererFrameType)ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Reads priority, three enums, the bool once, then the base fields.
		/// </summary>
		private static void __hostact_searchfighttarget_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (dl.sequence.entity.HostAct_SearchFightTarget)cpx;
			action.priority = ba.ReadInt();
			// entityType, npcType and relation are read as ints in that order and cast without
			// range checks.
			action.entityType = (game.ai.entity.EntityType)ba.ReadInt();
			action.npcType = (game.ai.entity.NpcType)ba.ReadInt();
			action.relation = (game.ai.entity.Relation)ba.ReadInt();
			// once and useReplace are consecutive bools, so their position alone separates them.
			action.once = ba.ReadBool();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Cast only to AIAct_FightRobot, not to CpxAction, yet the same three fields are set,
		/// because they are reachable through the concrete type.
		/// </summary>
		private static void __aiact_fightrobot_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (dl.ai.machine.AIAct_FightRobot)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Reads priority, prefab and lua, then the base fields; prefab and lua are two strings in
		/// a row.
		/// </summary>
		private static void __aiact_initmapicon_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (dl.ai.machine.AIAct_InitMapIcon)cpx;
			action.priority = ba.ReadInt();
			action.prefab = ByteArrayTools.ReadString(ba, sp);
			action.lua = ByteArrayTools.ReadString(ba, sp);
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// The built-in DebugScope action reads only the base fields, through the double cast.
		/// </summary>
		private static void __cpxact_debugscope_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(pure.stateMachine.builtin.CpxAct_DebugScope)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __cpxact_nothing_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(pure.stateMachine.builtin.CpxAct_Nothing)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Five reads: priority, maxLoops, returnMode, useReplace, replaceLua.
		/// </summary>
		private static void __cpxact_parallel_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (pure.stateMachine.builtin.CpxAct_Parallel)cpx;
			action.priority = ba.ReadInt();
			// maxLoops is read as a raw int with no bound applied here, so zero or negative values
			// reach the instance as stored.
			action.maxLoops = ba.ReadInt();
			// returnMode is an int cast to CompositionReturnMode from
			// pure.database.structure.tree.
			action.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		private static void __cpxact_rewindparameter_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(pure.stateMachine.builtin.CpxAct_RewindParameter)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Same five-value layout as the Parallel reader, cast to CpxAct_Sequence.
		/// </summary>
		private static void __cpxact_sequence_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (pure.stateMachine.builtin.CpxAct_Sequence)cpx;
			action.priority = ba.ReadInt();
			action.maxLoops = ba.ReadInt();
			action.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// UntilFailure reads only the base fields; nothing here configures how it repeats.
		/// </summary>
		private static void __cpxact_untilfailure_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(pure.stateMachine.builtin.CpxAct_UntilFailure)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// UntilSuccess mirrors the UntilFailure reader exactly, apart from the concrete type in
		/// the cast.
		/// </summary>
		private static void __cpxact_untilsuccess_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var action = (CpxAction)(pure.stateMachine.builtin.CpxAct_UntilSuccess)cpx;
			action.priority = ba.ReadInt();
			action.useReplace = ba.ReadBool();
			action.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Condition readers take two values, useReplace then replaceLua, with no priority. The
		/// double cast checks the concrete type, then assigns through CpxCondition.
		/// </summary>
		private static void __aicon_hasjumppoint_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var condition = (CpxCondition)(game.ai.machine.condition.core.AICon_HasJumpPoint)cpx;
			condition.useReplace = ba.ReadBool();
			condition.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// AICon_HasTeleport uses the same two-value condition layout.
		/// </summary>
		private static void __aicon_hasteleport_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var condition = (CpxCondition)(game.ai.machine.condition.core.AICon_HasTeleport)cpx;
			condition.useReplace = ba.ReadBool();
			condition.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// CpxCondition_Any reads the same two fields as the other condition readers, with no list
		/// of child conditions read here.
		/// </summary>
		private static void __cpxcondition_any_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			var condition = (CpxCondition)(pure.stateMachine.builtin.CpxCondition_Any)cpx;
			condition.useReplace = ba.ReadBool();
			condition.replaceLua = ByteArrayTools.ReadString(ba, sp);
		}
		
		/// <summary>
		/// Empty body: nothing is read from ba and cpx is left as it was, so ba's position after
		/// this reader equals its position before.
		/// </summary>
		private static void __cpxmachine_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
		}
		
		/// <summary>
		/// Seven reads for a CpxTransition. Example: the values 1, true, false, true, 0, 10, false
		/// give selectMode (SelectMode)1, useDefaultParameter true, canTransferToSelf false,
		/// onewayLock true, checkMode (CheckMode)0, priority 10 and force false.
		/// </summary>
		private static void __cpxtransition_reader__(IByteReader ba, IList<string> sp, CpxCore cpx)
		{
			// Only one cast here, straight to CpxTransition. A cpx of any unrelated type throws
			// InvalidCastException.
			var transition = (CpxTransition)cpx;
			// SelectMode and CheckMode are nested enums of CpxTransition. Both are read as ints
			// and cast without any check.
			transition.selectMode = (CpxTransition.SelectMode)ba.ReadInt();
			transition.useDefaultParameter = ba.ReadBool();
			transition.canTransferToSelf = ba.ReadBool();
			transition.onewayLock = ba.ReadBool();
			transition.checkMode = (CpxTransition.CheckMode)ba.ReadInt();
			// priority is read sixth here, unlike the action readers where it always comes first,
			// so transition and action records do not share a layout.
			transition.priority = ba.ReadInt();
			transition.force = ba.ReadBool();
		}
	}
}
