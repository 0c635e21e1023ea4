/*
 * Registers a fixed set of tree node types with TreeFactory and defines the byte readers for many
 * of them. Each registration pairs an integer key with a lambda that builds a fresh node and with
 * a static reader that fills the node's serialized fields, or with null for the five root types.
 * Init guards registration with a static flag, and __reg__ calls TreeFactory.Reset before its
 * first Register. Every reader casts the TreeCore it receives to one concrete type and then
 * consumes values from the IByteReader in a fixed order, always starting with the enabled bool.
 * Strings go through ByteArrayTools.ReadString together with the sp list, and enum fields are cast
 * from ints, so each method's order of reads is the binary layout of that node type.
 */
using System.Collections.Generic;
using pure.database.structure.tree;
using pure.refactor.serialize;
namespace registerWrap {
    public partial class TreeWrap
    {
        /// <summary>
        /// Static, so this once-only guard is shared by every TreeWrap instance, including the
        /// temporary one Init creates. It starts false, and Init sets it to true only after __reg__
        /// has returned.
        /// </summary>
        static bool register = false;
        /// <summary>
        /// Public path into the private __reg__. The first call fills the factory. Later calls
        /// return without touching TreeFactory, so code that needs the registrations can call Init
        /// freely before using them.
        /// </summary>
        public static void Init()
        {
            // When register is already true, __reg__ is skipped. A second Init therefore neither
            // runs Reset again nor repeats the Register calls.
            if (!register)
            {
                // __reg__ is an instance method, so a throwaway TreeWrap is built just to call it.
                // The readers handed to TreeFactory are static methods, so the delegates created
                // from them do not hold on to this object after registration ends.
                new TreeWrap().__reg__();
            }
            // Reached only if __reg__ returns normally. If any Reset or Register call throws, the
            // exception leaves Init before this assignment and register stays false. The next Init
            // call then repeats the whole pass, starting again from Reset.
            register = true;
        }

        /// <summary>
        /// Runs Reset and then one Register call per node type, in a fixed order. Each call names a
        /// key, a constructor lambda and either a reader or null. The set of types the factory
        /// knows after Init is exactly the set listed here.
        /// </summary>
        private void __reg__()
        {
            // Reset precedes every Register call in this method, so the registrations below build
            // on whatever state Reset leaves. A retry after a failed pass also starts from Reset
            // rather than adding to a partly filled set.
            TreeFactory.Reset();
            
            // Each call passes three things: an integer key, a lambda that constructs a new
            // PanelSetting_ChildNormal every time it is invoked, and the static reader for that
            // type. The reader casts its TreeCore argument to the class the lambda builds. If a
            // reader were paired with an unrelated type's factory, that cast would throw
            // InvalidCastException when the reader ran.
            TreeFactory.Register(1890902816, ()=>new game.mediator.setting.PanelSetting_ChildNormal(), __panelsetting_childnormal_reader__);
            TreeFactory.Register(1849232895, ()=>new game.mediator.setting.PanelSetting_ChildManual(), __panelsetting_childmanual_reader__);
            TreeFactory.Register(2024626997, ()=>new game.mediator.setting.PanelSetting_ChildSelect(), __panelsetting_childselect_reader__);
            TreeFactory.Register(-1596821201, ()=>new game.mediator.setting.PanelSetting_ChildStack(), __panelsetting_childstack_reader__);
            TreeFactory.Register(-630347106, ()=>new game.mediator.setting.PanelSetting_AutoClose(), __panelsetting_autoclose_reader__);
            TreeFactory.Register(1828613706, ()=>new game.mediator.setting.PanelSetting_Duration(), __panelsetting_duration_reader__);
            TreeFactory.Register(-1483249278, ()=>new game.mediator.setting.PanelSetting_Lua(), __panelsetting_lua_reader__);
            TreeFactory.Register(-1535185404, ()=>new game.mediator.setting.PanelSetting_OpenToObject(), __panelsetting_opentoobject_reader__);
            TreeFactory.Register(1263644968, ()=>new game.mediator.setting.PanelSetting_Cull(), __panelsetting_cull_reader__);
            TreeFactory.Register(-460501386, ()=>new game.mediator.setting.PanelSetting_TweenScreen(), __panelsetting_tweenscreen_reader__);
            TreeFactory.Register(-1123250243, ()=>new game.mediator.setting.PanelSetting_AnimationOnly(), __panelsetting_animationonly_reader__);
            TreeFactory.Register(-832406366, ()=>new game.mediator.setting.PanelSetting_Module(), __panelsetting_module_reader__);
            // PanelSetting_Panel gets the reader with the longest layout in this class. That
            // reader consumes twelve values, mixing bools, strings and enums.
            TreeFactory.Register(1263629592, ()=>new game.mediator.setting.PanelSetting_Panel(), __panelsetting_panel_reader__);
            // PanelSetting_Root is registered with null in place of a reader. SceneActRoot,
            // PersonalityRoot, FireFxRoot and DialogRoot are registered the same way below. These
            // five are the only entries here without a field reader, and every other Register call
            // names one.
            TreeFactory.Register(1264086168, ()=>new game.mediator.setting.PanelSetting_Root(), null);
            // The game.ai.scenetree types begin here. Their keys are plain int literals, some of
            // them negative, and this method does not derive them from anything. Adding a type
            // means picking its key and adding a line in the same three-part form.
            TreeFactory.Register(1334628911, ()=>new game.ai.scenetree.SceneAct_CamElacticity(), __sceneact_camelacticity_reader__);
            TreeFactory.Register(-506446496, ()=>new game.ai.scenetree.SceneAct_CamLock(), __sceneact_camlock_reader__);
            TreeFactory.Register(-2025761309, ()=>new game.ai.scenetree.SceneAct_CamOrthSize(), __sceneact_camorthsize_reader__);
            TreeFactory.Register(245479107, ()=>new game.ai.scenetree.SceneAct_CamRelease(), __sceneact_camrelease_reader__);
            TreeFactory.Register(1394971394, ()=>new game.ai.scenetree.SceneAct_CamTween(), __sceneact_camtween_reader__);
            TreeFactory.Register(702896097, ()=>new game.ai.scenetree.SceneCon_ActionMode(), __scenecon_actionmode_reader__);
            TreeFactory.Register(651494537, ()=>new game.ai.scenetree.SceneCon_Career(), __scenecon_career_reader__);
            TreeFactory.Register(772233861, ()=>new game.ai.scenetree.SceneCon_DistanceCompare(), __scenecon_distancecompare_reader__);
            TreeFactory.Register(769585100, ()=>new game.ai.scenetree.SceneCon_Gender(), __scenecon_gender_reader__);
            TreeFactory.Register(856671517, ()=>new game.ai.scenetree.SceneCon_HasMission(), __scenecon_hasmission_reader__);
            TreeFactory.Register(-842920867, ()=>new game.ai.scenetree.SceneCon_HasScene(), __scenecon_hasscene_reader__);
            TreeFactory.Register(520400101, ()=>new game.ai.scenetree.SceneCon_HasStation(), __scenecon_hasstation_reader__);
            TreeFactory.Register(-841844545, ()=>new game.ai.scenetree.SceneCon_HasThing(), __scenecon_hasthing_reader__);
            TreeFactory.Register(-1943301179, ()=>new game.ai.scenetree.SceneCon_Hero(), __scenecon_hero_reader__);
            TreeFactory.Register(-129305553, ()=>new game.ai.scenetree.SceneCon_NavLayerCheck(), __scenecon_navlayercheck_reader__);
            TreeFactory.Register(-1904722108, ()=>new game.ai.scenetree.SceneCon_NeareatObj(), __scenecon_neareatobj_reader__);
            TreeFactory.Register(-2042214410, ()=>new game.ai.scenetree.SceneCon_NpcEnterIdleCount(), __scenecon_npcenteridlecount_reader__);
            TreeFactory.Register(-1965308896, ()=>new game.ai.scenetree.SceneCon_Property(), __scenecon_property_reader__);
            TreeFactory.Register(1530041595, ()=>new game.ai.scenetree.SceneAct_CollidePlant(), __sceneact_collideplant_reader__);
            TreeFactory.Register(-1068714081, ()=>new game.ai.scenetree.SceneAct_Dissovle(), __sceneact_dissovle_reader__);
            TreeFactory.Register(-1370857426, ()=>new game.ai.scenetree.SceneAct_GroundColor(), __sceneact_groundcolor_reader__);
            TreeFactory.Register(-1887109299, ()=>new game.ai.scenetree.SceneAct_SetFootEffect(), __sceneact_setfooteffect_reader__);
            TreeFactory.Register(256292241, ()=>new game.ai.scenetree.SceneAct_SetFootPrint(), __sceneact_setfootprint_reader__);
            TreeFactory.Register(1328327180, ()=>new game.ai.scenetree.SceneAct_SetScratch(), __sceneact_setscratch_reader__);
            TreeFactory.Register(1470843572, ()=>new game.ai.scenetree.SceneAct_SetShadow(), __sceneact_setshadow_reader__);
            TreeFactory.Register(-1061069629, ()=>new game.ai.scenetree.SceneFx_ColorMatrix(), __scenefx_colormatrix_reader__);
            TreeFactory.Register(813652171, ()=>new game.ai.scenetree.SceneFx_DisperTile(), __scenefx_dispertile_reader__);
            TreeFactory.Register(1664162802, ()=>new game.ai.scenetree.SceneAct_CurveMove(), __sceneact_curvemove_reader__);
            TreeFactory.Register(-1676877694, ()=>new game.ai.scenetree.SceneAct_GotoTarget(), __sceneact_gototarget_reader__);
            TreeFactory.Register(2046142044, ()=>new game.ai.scenetree.SceneAct_Jump(), __sceneact_jump_reader__);
            TreeFactory.Register(1443177947, ()=>new game.ai.scenetree.SceneAct_LinearChase(), __sceneact_linearchase_reader__);
            TreeFactory.Register(-1760514327, ()=>new game.ai.scenetree.SceneAct_Path(), __sceneact_path_reader__);
            TreeFactory.Register(319021549, ()=>new game.ai.scenetree.SceneAct_Position(), __sceneact_position_reader__);
            TreeFactory.Register(-1452205210, ()=>new game.ai.scenetree.SceneTween_Color(), __scenetween_color_reader__);
            TreeFactory.Register(-1810941073, ()=>new game.ai.scenetree.SceneTween_LookAt(), __scenetween_lookat_reader__);
            TreeFactory.Register(-1722467166, ()=>new game.ai.scenetree.SceneTween_Orient(), __scenetween_orient_reader__);
            TreeFactory.Register(1061907394, ()=>new game.ai.scenetree.SceneTween_Path(), __scenetween_path_reader__);
            TreeFactory.Register(1936886342, ()=>new game.ai.scenetree.SceneTween_Position(), __scenetween_position_reader__);
            TreeFactory.Register(-1437797043, ()=>new game.ai.scenetree.SceneTween_Scale(), __scenetween_scale_reader__);
            TreeFactory.Register(-740351023, ()=>new game.ai.scenetree.SceneTween_Translate(), __scenetween_translate_reader__);
            TreeFactory.Register(917720936, ()=>new game.ai.scenetree.SceneTween_TweenChildPosition(), __scenetween_tweenchildposition_reader__);
            TreeFactory.Register(260757845, ()=>new game.ai.scenetree.SceneAct_LockIO(), __sceneact_lockio_reader__);
            TreeFactory.Register(1753624019, ()=>new game.ai.scenetree.SceneAct_WaitButton(), __sceneact_waitbutton_reader__);
            TreeFactory.Register(-1026035391, ()=>new game.ai.scenetree.SceneNpc_Adhere(), __scenenpc_adhere_reader__);
            TreeFactory.Register(-1473126153, ()=>new game.ai.scenetree.SceneNpc_CallMakeInteractiveDrop(), __scenenpc_callmakeinteractivedrop_reader__);
            TreeFactory.Register(931290905, ()=>new game.ai.scenetree.SceneNpc_CallNpcFunc(), __scenenpc_callnpcfunc_reader__);
            TreeFactory.Register(1125722000, ()=>new game.ai.scenetree.SceneNpc_CenterWander(), __scenenpc_centerwander_reader__);
            TreeFactory.Register(-1725793425, ()=>new game.ai.scenetree.SceneNpc_ChangeActionSource(), __scenenpc_changeactionsource_reader__);
            TreeFactory.Register(-218152671, ()=>new game.ai.scenetree.SceneNpc_ChangeMode(), __scenenpc_changemode_reader__);
            TreeFactory.Register(-179039622, ()=>new game.ai.scenetree.SceneNpc_ChangeRelatioin(), __scenenpc_changerelatioin_reader__);
            TreeFactory.Register(1833463092, ()=>new game.ai.scenetree.SceneNpc_ChangeThink(), __scenenpc_changethink_reader__);
            TreeFactory.Register(-1328840819, ()=>new game.ai.scenetree.SceneNpc_ClearActionCache(), __scenenpc_clearactioncache_reader__);
            TreeFactory.Register(-1021672209, ()=>new game.ai.scenetree.SceneNpc_FightWander(), __scenenpc_fightwander_reader__);
            TreeFactory.Register(-783944549, ()=>new game.ai.scenetree.SceneNpc_IsMode(), __scenenpc_ismode_reader__);
            TreeFactory.Register(-286846851, ()=>new game.ai.scenetree.SceneNpc_MoveToBirthPlace(), __scenenpc_movetobirthplace_reader__);
            TreeFactory.Register(932349124, ()=>new game.ai.scenetree.SceneNpc_OpenDropBox(), __scenenpc_opendropbox_reader__);
            TreeFactory.Register(-390615926, ()=>new game.ai.scenetree.SceneNpc_OpenFuncPanel(), __scenenpc_openfuncpanel_reader__);
            TreeFactory.Register(-37152729, ()=>new game.ai.scenetree.SceneNpc_OpenPanel(), __scenenpc_openpanel_reader__);
            TreeFactory.Register(517497932, ()=>new game.ai.scenetree.SceneNpc_PatrolArea(), __scenenpc_patrolarea_reader__);
            TreeFactory.Register(517928932, ()=>new game.ai.scenetree.SceneNpc_PatrolPath(), __scenenpc_patrolpath_reader__);
            TreeFactory.Register(674796596, ()=>new game.ai.scenetree.SceneNpc_PatrolRange(), __scenenpc_patrolrange_reader__);
            TreeFactory.Register(1723378293, ()=>new game.ai.scenetree.SceneNpc_PeronalityProperty(), __scenenpc_peronalityproperty_reader__);
            TreeFactory.Register(682982172, ()=>new game.ai.scenetree.SceneNpc_SetBirthPlace(), __scenenpc_setbirthplace_reader__);
            TreeFactory.Register(93051342, ()=>new game.ai.scenetree.SceneNpc_SetInteractive(), __scenenpc_setinteractive_reader__);
            TreeFactory.Register(-1129649312, ()=>new game.ai.scenetree.SceneNpc_SetNearByArea(), __scenenpc_setnearbyarea_reader__);
            TreeFactory.Register(1463182231, ()=>new game.ai.scenetree.SceneNpc_SetNearByPrefab(), __scenenpc_setnearbyprefab_reader__);
            TreeFactory.Register(-1135037740, ()=>new game.ai.scenetree.SceneNpcCon_MagicBox(), __scenenpccon_magicbox_reader__);
            TreeFactory.Register(-1651090376, ()=>new game.ai.scenetree.SceneNpc_UseSkill(), __scenenpc_useskill_reader__);
            TreeFactory.Register(-414730665, ()=>new game.ai.scenetree.SceneNpc_WaitPanelClose(), __scenenpc_waitpanelclose_reader__);
            TreeFactory.Register(-323984160, ()=>new game.ai.scenetree.SceneAct_CollideSetting(), __sceneact_collidesetting_reader__);
            TreeFactory.Register(-742143890, ()=>new game.ai.scenetree.SceneAct_CountOnNavLayer(), __sceneact_countonnavlayer_reader__);
            TreeFactory.Register(-1830456165, ()=>new game.ai.scenetree.SceneAct_OnNavLayer(), __sceneact_onnavlayer_reader__);
            TreeFactory.Register(-1026607486, ()=>new game.ai.scenetree.SceneAct_SetNavLayer(), __sceneact_setnavlayer_reader__);
            TreeFactory.Register(-509447785, ()=>new game.ai.scenetree.SceneAct_SetRvo(), __sceneact_setrvo_reader__);
            TreeFactory.Register(-1615688666, ()=>new game.ai.scenetree.ScenePlot_Actor(), __sceneplot_actor_reader__);
            TreeFactory.Register(-2084944194, ()=>new game.ai.scenetree.ScenePlot_FilmScreen(), __sceneplot_filmscreen_reader__);
            TreeFactory.Register(-1601901515, ()=>new game.ai.scenetree.ScenePlot_Panel(), __sceneplot_panel_reader__);
            TreeFactory.Register(904374916, ()=>new game.ai.scenetree.ScenePlot_PanelContent(), __sceneplot_panelcontent_reader__);
            TreeFactory.Register(731796565, ()=>new game.ai.scenetree.ScenePlot_TargetActor(), __sceneplot_targetactor_reader__);
            TreeFactory.Register(-786020717, ()=>new game.ai.scenetree.ScenePlot_TargetActorGroup(), __sceneplot_targetactorgroup_reader__);
            // SceneActRoot sits in the middle of the scenetree entries and, like the other root
            // types, passes null as its reader.
            TreeFactory.Register(2046374672, ()=>new game.ai.scenetree.SceneActRoot(), null);
            TreeFactory.Register(805753879, ()=>new game.ai.scenetree.SceneAct_AddPrefab(), __sceneact_addprefab_reader__);
            TreeFactory.Register(-1848620426, ()=>new game.ai.scenetree.SceneAct_Animation(), __sceneact_animation_reader__);
            TreeFactory.Register(-20029872, ()=>new game.ai.scenetree.SceneAct_Bubble(), __sceneact_bubble_reader__);
            TreeFactory.Register(-1946709395, ()=>new game.ai.scenetree.SceneAct_ChangeCpx(), __sceneact_changecpx_reader__);
            TreeFactory.Register(-1376472628, ()=>new game.ai.scenetree.SceneAct_ChangeSummoner(), __sceneact_changesummoner_reader__);
            TreeFactory.Register(73574745, ()=>new game.ai.scenetree.SceneAct_DeadAnim(), __sceneact_deadanim_reader__);
            TreeFactory.Register(1073814833, ()=>new game.ai.scenetree.SceneAct_Dispose(), __sceneact_dispose_reader__);
            TreeFactory.Register(1249621452, ()=>new game.ai.scenetree.SceneAct_Fight(), __sceneact_fight_reader__);
            TreeFactory.Register(-700743200, ()=>new game.ai.scenetree.SceneAct_LookAt(), __sceneact_lookat_reader__);
            TreeFactory.Register(-1283687164, ()=>new game.ai.scenetree.SceneAct_PlayBullet(), __sceneact_playbullet_reader__);
            TreeFactory.Register(-589400620, ()=>new game.ai.scenetree.SceneAct_PlayFx(), __sceneact_playfx_reader__);
            TreeFactory.Register(521977187, ()=>new game.ai.scenetree.SceneAct_PlayPlot(), __sceneact_playplot_reader__);
            TreeFactory.Register(729556526, ()=>new game.ai.scenetree.SceneAct_SetChildActive(), __sceneact_setchildactive_reader__);
            TreeFactory.Register(195019159, ()=>new game.ai.scenetree.SceneAct_SetFxTarget(), __sceneact_setfxtarget_reader__);
            TreeFactory.Register(1491308747, ()=>new game.ai.scenetree.SceneAct_SetGameObjectActive(), __sceneact_setgameobjectactive_reader__);
            TreeFactory.Register(937345543, ()=>new game.ai.scenetree.SceneAct_SetJumpPath(), __sceneact_setjumppath_reader__);
            TreeFactory.Register(1169832825, ()=>new game.ai.scenetree.SceneAct_SetOcclusion(), __sceneact_setocclusion_reader__);
            TreeFactory.Register(1816107232, ()=>new game.ai.scenetree.SceneAct_SetWeather(), __sceneact_setweather_reader__);
            TreeFactory.Register(-985965407, ()=>new game.ai.scenetree.SceneAct_Sound(), __sceneact_sound_reader__);
            TreeFactory.Register(1124529180, ()=>new game.ai.scenetree.SceneAct_SoundSource(), __sceneact_soundsource_reader__);
            TreeFactory.Register(1210151716, ()=>new game.ai.scenetree.SceneAct_SoundVolumn(), __sceneact_soundvolumn_reader__);
            TreeFactory.Register(517526549, ()=>new game.ai.scenetree.SceneAct_SpeakBasic(), __sceneact_speakbasic_reader__);
            TreeFactory.Register(1819235606, ()=>new game.ai.scenetree.SceneAct_SpeakPanel(), __sceneact_speakpanel_reader__);
            TreeFactory.Register(-1281056301, ()=>new game.ai.scenetree.SceneAct_StationActivate(), __sceneact_stationactivate_reader__);
            TreeFactory.Register(-2020003333, ()=>new game.ai.scenetree.SceneAct_StationPanel(), __sceneact_stationpanel_reader__);
            TreeFactory.Register(1874683583, ()=>new game.ai.scenetree.SceneAct_TeleportActive(), __sceneact_teleportactive_reader__);
            TreeFactory.Register(477222217, ()=>new game.ai.scenetree.SceneAct_WaitRebirth(), __sceneact_waitrebirth_reader__);
            TreeFactory.Register(-1455979390, ()=>new game.ai.scenetree.SceneBuff_Speed(), __scenebuff_speed_reader__);
            // The four scenetree composites registered here and just below use readers that share
            // one four-value layout with the personality and firefx composite readers.
            TreeFactory.Register(1728580721, ()=>new game.ai.scenetree.SceneComposite_Sequence(), __scenecomposite_sequence_reader__);
            TreeFactory.Register(1384601484, ()=>new game.ai.scenetree.SceneComposite_SequenceSelector(), __scenecomposite_sequenceselector_reader__);
            TreeFactory.Register(1728577709, ()=>new game.ai.scenetree.SceneComposite_Parallel(), __scenecomposite_parallel_reader__);
            TreeFactory.Register(-1397043768, ()=>new game.ai.scenetree.SceneComposite_ParallelSelector(), __scenecomposite_parallelselector_reader__);
            // The scenetree decorators Repeat, NeverStop, Wait, UntilSuccess, UntilFailure and
            // Random each have their own reader. Each of those readers has a firefx counterpart
            // with the same field layout; the Wait reader's counterpart is FirefxDeco_Time's.
            TreeFactory.Register(1734428780, ()=>new game.ai.scenetree.SceneDeco_Repeat(), __scenedeco_repeat_reader__);
            TreeFactory.Register(-835514951, ()=>new game.ai.scenetree.SceneDeco_NeverStop(), __scenedeco_neverstop_reader__);
            TreeFactory.Register(1404152921, ()=>new game.ai.scenetree.SceneDeco_Wait(), __scenedeco_wait_reader__);
            TreeFactory.Register(-969596610, ()=>new game.ai.scenetree.SceneDeco_UntilSuccess(), __scenedeco_untilsuccess_reader__);
            TreeFactory.Register(787798832, ()=>new game.ai.scenetree.SceneDeco_UntilFailure(), __scenedeco_untilfailure_reader__);
            TreeFactory.Register(628217511, ()=>new game.ai.scenetree.SceneDeco_Random(), __scenedeco_random_reader__);
            TreeFactory.Register(2112035236, ()=>new game.ai.scenetree.SceneAct_ActivateMission(), __sceneact_activatemission_reader__);
            TreeFactory.Register(-1465461911, ()=>new game.ai.scenetree.SceneAct_CallBuildingBuff(), __sceneact_callbuildingbuff_reader__);
            TreeFactory.Register(1483484605, ()=>new game.ai.scenetree.SceneAct_CallGather(), __sceneact_callgather_reader__);
            TreeFactory.Register(1374355994, ()=>new game.ai.scenetree.SceneAct_CallPathFinish(), __sceneact_callpathfinish_reader__);
            TreeFactory.Register(-1265963199, ()=>new game.ai.scenetree.SceneAct_EnterArea(), __sceneact_enterarea_reader__);
            TreeFactory.Register(1396448700, ()=>new game.ai.scenetree.SceneAct_RandomTeleport(), __sceneact_randomteleport_reader__);
            TreeFactory.Register(1460035699, ()=>new game.ai.scenetree.SceneAct_UIEffect(), __sceneact_uieffect_reader__);
            TreeFactory.Register(-1923396511, ()=>new game.ai.scenetree.SceneAct_UIShowHide(), __sceneact_uishowhide_reader__);
            // The personality types start with their root, again with a null reader. They are
            // followed by composites, a decorator, iteration nodes, conditions and actions from
            // the each, condition and actions sub-namespaces.
            TreeFactory.Register(-459799065, ()=>new game.ai.personality.PersonalityRoot(), null);
            TreeFactory.Register(677905082, ()=>new game.ai.personality.PersonalityComposition_Seq(), __personalitycomposition_seq_reader__);
            TreeFactory.Register(-925858192, ()=>new game.ai.personality.PersonalityComposition_Pal(), __personalitycomposition_pal_reader__);
            TreeFactory.Register(2095345252, ()=>new game.ai.personality.PersonalityComposition_Selector(), __personalitycomposition_selector_reader__);
            TreeFactory.Register(501759112, ()=>new game.ai.personality.PersonalityDeco_Random(), __personalitydeco_random_reader__);
            TreeFactory.Register(-581754573, ()=>new game.ai.personality.each.Personality_IterAlarmMessage(), __personality_iteralarmmessage_reader__);
            TreeFactory.Register(855412610, ()=>new game.ai.personality.each.Personality_IterAttackMessage(), __personality_iterattackmessage_reader__);
            TreeFactory.Register(-220352215, ()=>new game.ai.personality.each.Personality_IterHelpMessage(), __personality_iterhelpmessage_reader__);
            TreeFactory.Register(-303774838, ()=>new game.ai.personality.each.Personality_IterTargetInSight(), __personality_itertargetinsight_reader__);
            TreeFactory.Register(-1371707185, ()=>new game.ai.personality.condition.Personality_OnHit(), __personality_onhit_reader__);
            TreeFactory.Register(426904551, ()=>new game.ai.personality.condition.Personality_OnMode(), __personality_onmode_reader__);
            TreeFactory.Register(-89368486, ()=>new game.ai.personality.condition.Personality_Property(), __personality_property_reader__);
            TreeFactory.Register(32785933, ()=>new game.ai.personality.actions.Personality_Attack(), __personality_attack_reader__);
            TreeFactory.Register(730782020, ()=>new game.ai.personality.actions.Personality_CallHelp(), __personality_callhelp_reader__);
            TreeFactory.Register(-1854850463, ()=>new game.ai.personality.actions.Personality_CallPolice(), __personality_callpolice_reader__);
            TreeFactory.Register(-460159765, ()=>new game.ai.personality.actions.Personality_Flee(), __personality_flee_reader__);
            TreeFactory.Register(198636558, ()=>new game.ai.personality.actions.Personality_GoHelp(), __personality_gohelp_reader__);
            TreeFactory.Register(-1188545222, ()=>new game.ai.personality.actions.Personality_Investigate(), __personality_investigate_reader__);
            // Registrations for game.ai.firefx and its sub-namespaces start here: server, io, hit,
            // events, core, condition, bullet and action. These make up the largest block in the
            // method.
            TreeFactory.Register(121097174, ()=>new game.ai.firefx.server.FireFxServer_NotifyCollect(), __firefxserver_notifycollect_reader__);
            TreeFactory.Register(1557132533, ()=>new game.ai.firefx.server.FireFxServer_NotifyPicker(), __firefxserver_notifypicker_reader__);
            TreeFactory.Register(601326598, ()=>new game.ai.firefx.io.FireFxAct_ControlMove(), __firefxact_controlmove_reader__);
            TreeFactory.Register(-1886079174, ()=>new game.ai.firefx.io.FireFxAct_ControlOrient(), __firefxact_controlorient_reader__);
            TreeFactory.Register(1314173063, ()=>new game.ai.firefx.io.FireFxAct_HoldKey(), __firefxact_holdkey_reader__);
            TreeFactory.Register(1018372925, ()=>new game.ai.firefx.io.FireFxAct_IOMoveWatcher(), __firefxact_iomovewatcher_reader__);
            TreeFactory.Register(-26613829, ()=>new game.ai.firefx.io.FireFxAct_PressKey(), __firefxact_presskey_reader__);
            TreeFactory.Register(1800031945, ()=>new game.ai.firefx.io.FireFxAct_SetCombo(), __firefxact_setcombo_reader__);
            TreeFactory.Register(593244889, ()=>new game.ai.firefx.hit.FireFxHit_AddBuff(), __firefxhit_addbuff_reader__);
            TreeFactory.Register(-724629869, ()=>new game.ai.firefx.hit.FireFxHit_AddHitPower(), __firefxhit_addhitpower_reader__);
            TreeFactory.Register(511864564, ()=>new game.ai.firefx.hit.FireFxHit_Break(), __firefxhit_break_reader__);
            TreeFactory.Register(508632871, ()=>new game.ai.firefx.hit.FireFxHit_Buff(), __firefxhit_buff_reader__);
            TreeFactory.Register(2004220156, ()=>new game.ai.firefx.hit.FireFxHit_CheckHitTarget(), __firefxhit_checkhittarget_reader__);
            TreeFactory.Register(-791087805, ()=>new game.ai.firefx.hit.FireFxHit_Damage(), __firefxhit_damage_reader__);
            TreeFactory.Register(-1784705145, ()=>new game.ai.firefx.hit.FireFxHit_End(), __firefxhit_end_reader__);
            TreeFactory.Register(508604866, ()=>new game.ai.firefx.hit.FireFxHit_HitAway(), __firefxhit_hitaway_reader__);
            TreeFactory.Register(-1784706104, ()=>new game.ai.firefx.hit.FireFxHit_HitDnf(), __firefxhit_hitdnf_reader__);
            TreeFactory.Register(-471390227, ()=>new game.ai.firefx.hit.FireFxHit_HitPull(), __firefxhit_hitpull_reader__);
            TreeFactory.Register(-1399313190, ()=>new game.ai.firefx.hit.FireFxHit_HitPunch(), __firefxhit_hitpunch_reader__);
            TreeFactory.Register(-471390014, ()=>new game.ai.firefx.hit.FireFxHit_HitPush(), __firefxhit_hitpush_reader__);
            TreeFactory.Register(52056837, ()=>new game.ai.firefx.hit.FireFxHit_IterTargets(), __firefxhit_itertargets_reader__);
            TreeFactory.Register(-1454253086, ()=>new game.ai.firefx.hit.FireFxHit_RuntimeProperty_Add(), __firefxhit_runtimeproperty_add_reader__);
            TreeFactory.Register(159085121, ()=>new game.ai.firefx.hit.FireFxHit_RuntimeProperty_Set(), __firefxhit_runtimeproperty_set_reader__);
            TreeFactory.Register(1748255454, ()=>new game.ai.firefx.hit.FireFxHit_ScreenTargetRotate(), __firefxhit_screentargetrotate_reader__);
            TreeFactory.Register(-2143883994, ()=>new game.ai.firefx.hit.FireFxHit_SetFlyText(), __firefxhit_setflytext_reader__);
            TreeFactory.Register(-268513910, ()=>new game.ai.firefx.hit.FireFxHit_SetHitPhase(), __firefxhit_sethitphase_reader__);
            TreeFactory.Register(1049108314, ()=>new game.ai.firefx.hit.FireFxHit_SetSkillCeoff(), __firefxhit_setskillceoff_reader__);
            TreeFactory.Register(-1073279680, ()=>new game.ai.firefx.hit.FireFxHit_TriggerPropBuff(), __firefxhit_triggerpropbuff_reader__);
            TreeFactory.Register(-163731220, ()=>new game.ai.firefx.events.FireFxHit_CallBuff(), __firefxhit_callbuff_reader__);
            TreeFactory.Register(-1971320061, ()=>new game.ai.firefx.events.FireFxHit_CallFightEvent(), __firefxhit_callfightevent_reader__);
            // The firefx core composites and decorators mirror the scenetree ones. Their readers
            // read the same values in the same order as their scenetree counterparts, but each
            // reader casts to its own firefx class.
            TreeFactory.Register(-729199358, ()=>new game.ai.firefx.core.FirefxComposite_Sequence(), __firefxcomposite_sequence_reader__);
            TreeFactory.Register(-1273800313, ()=>new game.ai.firefx.core.FirefxComposite_SequenceSelector(), __firefxcomposite_sequenceselector_reader__);
            TreeFactory.Register(-1293970513, ()=>new game.ai.firefx.core.FirefxComposite_Parallel(), __firefxcomposite_parallel_reader__);
            TreeFactory.Register(1430572206, ()=>new game.ai.firefx.core.FirefxComposite_ParallelSelector(), __firefxcomposite_parallelselector_reader__);
            TreeFactory.Register(-471282571, ()=>new game.ai.firefx.core.FirefxDeco_Time(), __firefxdeco_time_reader__);
            TreeFactory.Register(-1995598741, ()=>new game.ai.firefx.core.FirefxDeco_Random(), __firefxdeco_random_reader__);
            TreeFactory.Register(-1991844541, ()=>new game.ai.firefx.core.FirefxDeco_Repeat(), __firefxdeco_repeat_reader__);
            TreeFactory.Register(1037917690, ()=>new game.ai.firefx.core.FirefxDeco_UntilSuccess(), __firefxdeco_untilsuccess_reader__);
            TreeFactory.Register(-1403767308, ()=>new game.ai.firefx.core.FirefxDeco_UntilFailure(), __firefxdeco_untilfailure_reader__);
            TreeFactory.Register(1584548221, ()=>new game.ai.firefx.core.FirefxDeco_NeverStop(), __firefxdeco_neverstop_reader__);
            // FireFxRoot is the fourth root type registered with a null reader.
            TreeFactory.Register(-471336310, ()=>new game.ai.firefx.core.FireFxRoot(), null);
            TreeFactory.Register(617831217, ()=>new game.ai.firefx.condition.FireFxCon_ActionIndex(), __firefxcon_actionindex_reader__);
            TreeFactory.Register(-360162275, ()=>new game.ai.firefx.condition.FireFxCon_CheckComboTime(), __firefxcon_checkcombotime_reader__);
            TreeFactory.Register(747603975, ()=>new game.ai.firefx.condition.FireFxCon_CheckHitIndex(), __firefxcon_checkhitindex_reader__);
            TreeFactory.Register(2065588011, ()=>new game.ai.firefx.condition.FireFxCon_CheckHitQty(), __firefxcon_checkhitqty_reader__);
            TreeFactory.Register(-998294018, ()=>new game.ai.firefx.condition.FireFxCon_CheckMonsterType(), __firefxcon_checkmonstertype_reader__);
            TreeFactory.Register(-723612138, ()=>new game.ai.firefx.condition.FireFxCon_CountSurround(), __firefxcon_countsurround_reader__);
            TreeFactory.Register(1841158571, ()=>new game.ai.firefx.condition.FireFxCon_HoldKeyTime(), __firefxcon_holdkeytime_reader__);
            TreeFactory.Register(1975603520, ()=>new game.ai.firefx.condition.FireFxCon_IsCritical(), __firefxcon_iscritical_reader__);
            TreeFactory.Register(-485418062, ()=>new game.ai.firefx.condition.FireFxCon_IsDoubleHit(), __firefxcon_isdoublehit_reader__);
            TreeFactory.Register(-630025995, ()=>new game.ai.firefx.condition.FireFxCon_IsHost(), __firefxcon_ishost_reader__);
            TreeFactory.Register(976178175, ()=>new game.ai.firefx.condition.FireFxCon_IsKillHit(), __firefxcon_iskillhit_reader__);
            TreeFactory.Register(-2069923621, ()=>new game.ai.firefx.condition.FireFxCon_OnHit(), __firefxcon_onhit_reader__);
            TreeFactory.Register(2083486980, ()=>new game.ai.firefx.condition.FireFxCon_RemoveTarget(), __firefxcon_removetarget_reader__);
            TreeFactory.Register(-2100785488, ()=>new game.ai.firefx.condition.FireFxCon_SearchSummon(), __firefxcon_searchsummon_reader__);
            TreeFactory.Register(-2025357284, ()=>new game.ai.firefx.condition.FireFxCon_SearchTarget(), __firefxcon_searchtarget_reader__);
            TreeFactory.Register(831118168, ()=>new game.ai.firefx.condition.FireFxCon_TimeToPrevFireTime(), __firefxcon_timetoprevfiretime_reader__);
            // Bullet node types follow. The later bullet entries use the nested move, emit,
            // capture and area namespaces, but all are registered through the same call form.
            TreeFactory.Register(1102828951, ()=>new game.ai.firefx.bullet.BulletAct_AnimationMove(), __bulletact_animationmove_reader__);
            TreeFactory.Register(1128160128, ()=>new game.ai.firefx.bullet.BulletAct_BindBone(), __bulletact_bindbone_reader__);
            TreeFactory.Register(1128377202, ()=>new game.ai.firefx.bullet.BulletAct_Bounce(), __bulletact_bounce_reader__);
            TreeFactory.Register(-17260593, ()=>new game.ai.firefx.bullet.BulletAct_BuffArea(), __bulletact_buffarea_reader__);
            TreeFactory.Register(115860869, ()=>new game.ai.firefx.bullet.BulletAct_Chain(), __bulletact_chain_reader__);
            TreeFactory.Register(1499093140, ()=>new game.ai.firefx.bullet.BulletAct_Collide(), __bulletact_collide_reader__);
            TreeFactory.Register(1159288294, ()=>new game.ai.firefx.bullet.BulletAct_Create(), __bulletact_create_reader__);
            TreeFactory.Register(-885532109, ()=>new game.ai.firefx.bullet.BulletAct_CreateTrap(), __bulletact_createtrap_reader__);
            TreeFactory.Register(1821992535, ()=>new game.ai.firefx.bullet.BulletAct_DisposeWithRunner(), __bulletact_disposewithrunner_reader__);
            TreeFactory.Register(996952815, ()=>new game.ai.firefx.bullet.BulletAct_Dissolve(), __bulletact_dissolve_reader__);
            TreeFactory.Register(-633356571, ()=>new game.ai.firefx.bullet.BulletAct_Fall(), __bulletact_fall_reader__);
            TreeFactory.Register(-241632851, ()=>new game.ai.firefx.bullet.BulletAct_FetchTarget(), __bulletact_fetchtarget_reader__);
            TreeFactory.Register(1414486044, ()=>new game.ai.firefx.bullet.BulletAct_LookAt(), __bulletact_lookat_reader__);
            TreeFactory.Register(-633048418, ()=>new game.ai.firefx.bullet.BulletAct_Play(), __bulletact_play_reader__);
            TreeFactory.Register(511515399, ()=>new game.ai.firefx.bullet.BulletAct_StartLighten(), __bulletact_startlighten_reader__);
            TreeFactory.Register(1854360641, ()=>new game.ai.firefx.bullet.BulletAct_Tween(), __bulletact_tween_reader__);
            TreeFactory.Register(1854364886, ()=>new game.ai.firefx.bullet.BulletAct_Twirl(), __bulletact_twirl_reader__);
            TreeFactory.Register(-633170330, ()=>new game.ai.firefx.bullet.BulletCon_Life(), __bulletcon_life_reader__);
            TreeFactory.Register(-1769433037, ()=>new game.ai.firefx.bullet.BulletCon_ScreenSeekTarget(), __bulletcon_screenseektarget_reader__);
            TreeFactory.Register(-832803686, ()=>new game.ai.firefx.bullet.BulletCon_SearchTarget(), __bulletcon_searchtarget_reader__);
            TreeFactory.Register(-436072503, ()=>new game.ai.firefx.bullet.move.BulletAct_Fly(), __bulletact_fly_reader__);
            TreeFactory.Register(1240247407, ()=>new game.ai.firefx.bullet.move.BulletAct_FlySin(), __bulletact_flysin_reader__);
            TreeFactory.Register(1242624155, ()=>new game.ai.firefx.bullet.move.BulletAct_Follow(), __bulletact_follow_reader__);
            TreeFactory.Register(1030213836, ()=>new game.ai.firefx.bullet.move.BulletAct_Parabola(), __bulletact_parabola_reader__);
            TreeFactory.Register(-632965662, ()=>new game.ai.firefx.bullet.move.BulletAct_Seek(), __bulletact_seek_reader__);
            TreeFactory.Register(2090883532, ()=>new game.ai.firefx.bullet.emit.BulletEmitter_Bounce(), __bulletemitter_bounce_reader__);
            TreeFactory.Register(1816990776, ()=>new game.ai.firefx.bullet.emit.BulletEmitter_Line(), __bulletemitter_line_reader__);
            TreeFactory.Register(-1860624341, ()=>new game.ai.firefx.bullet.emit.BulletEmitter_Normal(), __bulletemitter_normal_reader__);
            TreeFactory.Register(1556260198, ()=>new game.ai.firefx.bullet.capture.BulletAct_CaptureRound(), __bulletact_captureround_reader__);
            TreeFactory.Register(-1875985579, ()=>new game.ai.firefx.bullet.capture.BulletCapture_AddBuff(), __bulletcapture_addbuff_reader__);
            TreeFactory.Register(822301416, ()=>new game.ai.firefx.bullet.capture.BulletCapture_LockSlot(), __bulletcapture_lockslot_reader__);
            TreeFactory.Register(-1008754678, ()=>new game.ai.firefx.bullet.capture.BulletCapture_SpeedSlow(), __bulletcapture_speedslow_reader__);
            TreeFactory.Register(597118466, ()=>new game.ai.firefx.bullet.area.BulletPosition_Area(), __bulletposition_area_reader__);
            TreeFactory.Register(1257837775, ()=>new game.ai.firefx.bullet.area.BulletPosition_DividSpace(), __bulletposition_dividspace_reader__);
            TreeFactory.Register(1447218993, ()=>new game.ai.firefx.bullet.area.BulletPosition_HostPosition(), __bulletposition_hostposition_reader__);
            TreeFactory.Register(597437801, ()=>new game.ai.firefx.bullet.area.BulletPosition_Line(), __bulletposition_line_reader__);
            TreeFactory.Register(-1374498216, ()=>new game.ai.firefx.bullet.area.BulletPosition_ResetDestiny(), __bulletposition_resetdestiny_reader__);
            TreeFactory.Register(597616549, ()=>new game.ai.firefx.bullet.area.BulletPosition_Ring(), __bulletposition_ring_reader__);
            TreeFactory.Register(-1192905567, ()=>new game.ai.firefx.bullet.area.BulletPosition_Screen(), __bulletposition_screen_reader__);
            TreeFactory.Register(810596901, ()=>new game.ai.firefx.bullet.area.BulletPosition_SearchInSight(), __bulletposition_searchinsight_reader__);
            TreeFactory.Register(-1191490661, ()=>new game.ai.firefx.bullet.area.BulletPosition_Sector(), __bulletposition_sector_reader__);
            // The firefx action types are registered from here through the defense sub-namespace
            // below.
            TreeFactory.Register(-471843911, ()=>new game.ai.firefx.action.FireFxAct_Animation(), __firefxact_animation_reader__);
            TreeFactory.Register(-1392765515, ()=>new game.ai.firefx.action.FireFxAct_BreakableWait(), __firefxact_breakablewait_reader__);
            TreeFactory.Register(2050862758, ()=>new game.ai.firefx.action.FireFxAct_CalcAnimIndex(), __firefxact_calcanimindex_reader__);
            TreeFactory.Register(-1963805, ()=>new game.ai.firefx.action.FireFxAct_ChangeWeapon(), __firefxact_changeweapon_reader__);
            TreeFactory.Register(-452690646, ()=>new game.ai.firefx.action.FireFxAct_ChaseMove(), __firefxact_chasemove_reader__);
            TreeFactory.Register(1267074394, ()=>new game.ai.firefx.action.FireFxAct_ClearCdOnSlot(), __firefxact_clearcdonslot_reader__);
            TreeFactory.Register(905810049, ()=>new game.ai.firefx.action.FireFxAct_ClearPrevSkillCD(), __firefxact_clearprevskillcd_reader__);
            TreeFactory.Register(-1084438165, ()=>new game.ai.firefx.action.FireFxAct_ClearTargets(), __firefxact_cleartargets_reader__);
            TreeFactory.Register(86223015, ()=>new game.ai.firefx.action.FireFxAct_CorrectOrient(), __firefxact_correctorient_reader__);
            TreeFactory.Register(-919747441, ()=>new game.ai.firefx.action.FireFxAct_DispatchEvent(), __firefxact_dispatchevent_reader__);
            TreeFactory.Register(-1715730810, ()=>new game.ai.firefx.action.FireFxAct_FetchContinueSkill(), __firefxact_fetchcontinueskill_reader__);
            TreeFactory.Register(1314766512, ()=>new game.ai.firefx.action.FireFxAct_FireSkill(), __firefxact_fireskill_reader__);
            TreeFactory.Register(29702485, ()=>new game.ai.firefx.action.FireFxAct_GetAnimIndex(), __firefxact_getanimindex_reader__);
            TreeFactory.Register(1769334476, ()=>new game.ai.firefx.action.FireFxAct_GlobalTimeScale(), __firefxact_globaltimescale_reader__);
            TreeFactory.Register(-809627152, ()=>new game.ai.firefx.action.FireFxAct_LimitAttackOrient(), __firefxact_limitattackorient_reader__);
            TreeFactory.Register(2140558042, ()=>new game.ai.firefx.action.FireFxAct_LookAt(), __firefxact_lookat_reader__);
            TreeFactory.Register(1459791115, ()=>new game.ai.firefx.action.FireFxAct_LookAtTarget(), __firefxact_lookattarget_reader__);
            TreeFactory.Register(-1709883790, ()=>new game.ai.firefx.action.FireFxAct_MarkCDClearFlag(), __firefxact_markcdclearflag_reader__);
            TreeFactory.Register(-471485063, ()=>new game.ai.firefx.action.FireFxAct_Move(), __firefxact_move_reader__);
            TreeFactory.Register(1079178373, ()=>new game.ai.firefx.action.FireFxAct_MoveToTarget(), __firefxact_movetotarget_reader__);
            TreeFactory.Register(399017599, ()=>new game.ai.firefx.action.FireFxAct_NpcSetInsteractive(), __firefxact_npcsetinsteractive_reader__);
            TreeFactory.Register(-1229204513, ()=>new game.ai.firefx.action.FireFxAct_RadialBlur(), __firefxact_radialblur_reader__);
            TreeFactory.Register(1620014948, ()=>new game.ai.firefx.action.FireFxAct_RandomCurve(), __firefxact_randomcurve_reader__);
            TreeFactory.Register(-73520986, ()=>new game.ai.firefx.action.FireFxAct_SetMode(), __firefxact_setmode_reader__);
            TreeFactory.Register(-1463702973, ()=>new game.ai.firefx.action.FireFxAct_SetSkillExtraCD(), __firefxact_setskillextracd_reader__);
            TreeFactory.Register(-2066959181, ()=>new game.ai.firefx.action.FireFxAct_SetTargetLimite(), __firefxact_settargetlimite_reader__);
            TreeFactory.Register(-1738347155, ()=>new game.ai.firefx.action.FireFxAct_ShakesScreen(), __firefxact_shakesscreen_reader__);
            TreeFactory.Register(-1725594521, ()=>new game.ai.firefx.action.FireFxAct_Sound(), __firefxact_sound_reader__);
            TreeFactory.Register(1826677248, ()=>new game.ai.firefx.action.FireFxAct_StopCameraFollow(), __firefxact_stopcamerafollow_reader__);
            TreeFactory.Register(-1948520311, ()=>new game.ai.firefx.action.FireFxAct_Summon(), __firefxact_summon_reader__);
            TreeFactory.Register(-1725088058, ()=>new game.ai.firefx.action.FireFxAct_Taunt(), __firefxact_taunt_reader__);
            TreeFactory.Register(756458798, ()=>new game.ai.firefx.action.FireFxAct_TempAntiHit(), __firefxact_tempantihit_reader__);
            TreeFactory.Register(-1560785664, ()=>new game.ai.firefx.action.FireFxAct_TimeScale(), __firefxact_timescale_reader__);
            TreeFactory.Register(-1796361558, ()=>new game.ai.firefx.action.FireFxAct_TurnOrient(), __firefxact_turnorient_reader__);
            TreeFactory.Register(1096832719, ()=>new game.ai.firefx.action.FireFxAct_TweenToTarget(), __firefxact_tweentotarget_reader__);
            TreeFactory.Register(-422041356, ()=>new game.ai.firefx.action.FireFxAct_UIEffect(), __firefxact_uieffect_reader__);
            TreeFactory.Register(1218802101, ()=>new game.ai.firefx.action.FireFxAct_UnlockBullet(), __firefxact_unlockbullet_reader__);
            TreeFactory.Register(-860460072, ()=>new game.ai.firefx.action.FireFxAct_WaitHitDone(), __firefxact_waithitdone_reader__);
            TreeFactory.Register(-1078755360, ()=>new game.ai.firefx.action.defense.FireFxAct_HitRebound(), __firefxact_hitrebound_reader__);
            TreeFactory.Register(369978342, ()=>new game.ai.firefx.action.defense.FireFxAct_OnHitHandler(), __firefxact_onhithandler_reader__);
            TreeFactory.Register(-1960653039, ()=>new game.ai.firefx.action.defense.FireFxAct_Shield(), __firefxact_shield_reader__);
            TreeFactory.Register(-418885370, ()=>new game.ai.firefx.action.defense.FireFxAct_SkillProtect(), __firefxact_skillprotect_reader__);
            // DialogRoot is the last of the five root types with a null reader. Its three dialog
            // node types follow it.
            TreeFactory.Register(-10492972, ()=>new game.ai.dialog.DialogRoot(), null);
            TreeFactory.Register(-1946184284, ()=>new game.ai.dialog.Dialog_Button(), __dialog_button_reader__);
            TreeFactory.Register(508007495, ()=>new game.ai.dialog.Dialog_Content(), __dialog_content_reader__);
            TreeFactory.Register(-335351347, ()=>new game.ai.dialog.Dialog_Group(), __dialog_group_reader__);
            // The remaining entries come from the dl.ai.scene namespace rather than game.ai. Their
            // readers appear at the end of this class and read several fields beyond enabled.
            TreeFactory.Register(504239274, ()=>new dl.ai.scene.SceneAct_HudShowHide(), __sceneact_hudshowhide_reader__);
            TreeFactory.Register(-619951625, ()=>new dl.ai.scene.SceneAct_PlayOffsetBullet(), __sceneact_playoffsetbullet_reader__);
            TreeFactory.Register(-1158382475, ()=>new dl.ai.scene.SceneAct_PlaySkeletonAnimation(), __sceneact_playskeletonanimation_reader__);
            TreeFactory.Register(-663963976, ()=>new dl.ai.scene.SceneCon_FieldNumber(), __scenecon_fieldnumber_reader__);
            TreeFactory.Register(822229567, ()=>new dl.ai.scene.SceneNpc_ClosePanel(), __scenenpc_closepanel_reader__);
            TreeFactory.Register(212766450, ()=>new dl.ai.scene.SceneNpc_RemoveShadow(), __scenenpc_removeshadow_reader__);
            // This is the final registration. A new node type needs its own Register line here
            // plus a reader, or null, that casts to the same class the lambda constructs.
            TreeFactory.Register(1718466712, ()=>new dl.ai.scene.ScenePlot_Announce(), __sceneplot_announce_reader__);
        }

        
        /// <summary>
        /// Consumes one bool and two ints: enabled, then showPhase and hidePhase. The sp list is
        /// not used because this layout has no strings.
        /// </summary>
        private static void __panelsetting_childnormal_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.mediator.setting.PanelSetting_ChildNormal)tree;
            // enabled is the first value every reader in this class consumes, so each record
            // layout begins with this bool.
            t.enabled = ba.ReadBool();
            // Casting an int to an enum in C# never throws. A stored number that matches no
            // declared ShowHidePhase member is kept as that raw number instead of being rejected.
            t.showPhase = (game.mediator.enums.ShowHidePhase)ba.ReadInt();
            t.hidePhase = (game.mediator.enums.ShowHidePhase)ba.ReadInt();
        }
        /// <summary>
        /// Same three-value layout as the ChildNormal and OpenToObject readers. The three are
        /// separate methods, so a change to one node type's fields means editing only that type's
        /// reader and whatever writes its data.
        /// </summary>
        private static void __panelsetting_childmanual_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.mediator.setting.PanelSetting_ChildManual)tree;
            t.enabled = ba.ReadBool();
            t.showPhase = (game.mediator.enums.ShowHidePhase)ba.ReadInt();
            t.hidePhase = (game.mediator.enums.ShowHidePhase)ba.ReadInt();
        }
        /// <summary>
        /// Reads the same enabled, showPhase and hidePhase sequence as the two child readers above.
        /// Data written for any of the three has the same shape in the stream.
        /// </summary>
        private static void __panelsetting_opentoobject_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.mediator.setting.PanelSetting_OpenToObject)tree;
            t.enabled = ba.ReadBool();
            t.showPhase = (game.mediator.enums.ShowHidePhase)ba.ReadInt();
            t.hidePhase = (game.mediator.enums.ShowHidePhase)ba.ReadInt();
        }
        /// <summary>
        /// Consumes twelve values in this order: bool, string, int, int, string, int, int, bool,
        /// string, bool, bool, bool. Dropping or reordering any one step shifts every read after
        /// it. For example, skipping the layer string would make sceneType read the bytes meant for
        /// layer.
        /// </summary>
        private static void __panelsetting_panel_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.mediator.setting.PanelSetting_Panel)tree;
            t.enabled = ba.ReadBool();
            // Strings, unlike the bool, int and float values, are read through
            // ByteArrayTools.ReadString, which takes both ba and sp. This is the only use the
            // readers make of sp.
            t.mediatorName = ByteArrayTools.ReadString(ba, sp);
            // mediatorType and automatic are two separate ints, cast to different enum types. The
            // order between them is fixed by the stream.
            t.mediatorType = (game.mediator.enums.MediatorType)ba.ReadInt();
            t.automatic = (game.mediator.enums.PanelAutomatic)ba.ReadInt();
            // layer is stored as a string, while the neighbouring settings are enums read as ints.
            t.layer = ByteArrayTools.ReadString(ba, sp);
            t.sceneType = (game.mono.manager.SceneType)ba.ReadInt();
            // lifeMode is cast to pure.assetdb.AssetLife, the only enum from that namespace read
            // in this class.
            t.lifeMode = (pure.assetdb.AssetLife)ba.ReadInt();
            // extraPrefab is read before prefab, and the prefab string is read whether extraPrefab
            // is true or false. The layout has no conditional fields, so the string is always
            // present in the stream.
            t.extraPrefab = ba.ReadBool();
            t.prefab = ByteArrayTools.ReadString(ba, sp);
            // The final three values are bools read back to back: loadInstant, prefabIsRoot and
            // disableOnDebuging. Swapping any two of them would silently exchange their values
            // rather than fail.
            t.loadInstant = ba.ReadBool();
            t.prefabIsRoot = ba.ReadBool();
            t.disableOnDebuging = ba.ReadBool();
        }
        /// <summary>
        /// Consumes exactly one bool and leaves sp untouched. Nodes whose readers look like this
        /// have no serialized setting besides enabled in this layout.
        /// </summary>
        private static void __sceneact_camrelease_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneAct_CamRelease)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Another enabled-only reader. The cast still matters, because if the factory hands over a
        /// node of an unrelated type, the cast throws before anything is read.
        /// </summary>
        private static void __scenenpc_callnpcfunc_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneNpc_CallNpcFunc)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled, so the data for this NPC node carries no position or other
        /// parameter.
        /// </summary>
        private static void __scenenpc_movetobirthplace_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneNpc_MoveToBirthPlace)tree;
            t.enabled = ba.ReadBool();
        }
        private static void __scenenpc_opendropbox_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneNpc_OpenDropBox)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled, like the MoveToBirthPlace reader above.
        /// </summary>
        private static void __scenenpc_setbirthplace_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneNpc_SetBirthPlace)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// The only SceneNpcCon type registered here, and its reader consumes just the enabled
        /// bool.
        /// </summary>
        private static void __scenenpccon_magicbox_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneNpcCon_MagicBox)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled. Nothing in the stream configures this node beyond whether it is on.
        /// </summary>
        private static void __sceneact_dispose_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneAct_Dispose)tree;
            t.enabled = ba.ReadBool();
        }
        private static void __sceneact_waitrebirth_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneAct_WaitRebirth)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads enabled, then time as a float, then two ints cast to TimeScaleType and
        /// CompositionReturnMode. Eleven composite readers in this class use exactly this order:
        /// four scenetree, three personality and four firefx. A change to the composite layout must
        /// be applied to all of them to keep the streams readable.
        /// </summary>
        private static void __scenecomposite_sequence_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneComposite_Sequence)tree;
            t.enabled = ba.ReadBool();
            // time is the only float in the composite layout, and it sits between the enabled bool
            // and the two enum ints.
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            // returnMode is cast to CompositionReturnMode from the same tree namespace that
            // TreeFactory is imported from.
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Identical reads to the Sequence reader above; only the cast target differs.
        /// </summary>
        private static void __scenecomposite_sequenceselector_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneComposite_SequenceSelector)tree;
            t.enabled = ba.ReadBool();
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Same four values again, cast to SceneComposite_Parallel.
        /// </summary>
        private static void __scenecomposite_parallel_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneComposite_Parallel)tree;
            t.enabled = ba.ReadBool();
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Last of the four scenetree composite readers, with the same layout.
        /// </summary>
        private static void __scenecomposite_parallelselector_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneComposite_ParallelSelector)tree;
            t.enabled = ba.ReadBool();
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Reads enabled and then three ints in a fixed order. Stored values 3, 1 and 5 would give
        /// count = 3, min = 1 and max = 5. The reader does not check that min is at most max and
        /// does not relate count to them; it stores whatever the stream holds.
        /// </summary>
        private static void __scenedeco_repeat_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneDeco_Repeat)tree;
            t.enabled = ba.ReadBool();
            t.count = ba.ReadInt();
            t.min = ba.ReadInt();
            t.max = ba.ReadInt();
        }
        /// <summary>
        /// Unlike the Repeat and Wait readers, this decorator reads no count or duration, only
        /// enabled.
        /// </summary>
        private static void __scenedeco_neverstop_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneDeco_NeverStop)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads enabled, a float duration, a range through ByteArrayTools.ReadVec2, and an int
        /// cast to TimeScaleType. ReadVec2 takes only ba, so the range does not involve sp.
        /// </summary>
        private static void __scenedeco_wait_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneDeco_Wait)tree;
            t.enabled = ba.ReadBool();
            t.duration = ba.ReadFloat();
            // durationRange is read right after duration, and both are always present, even though
            // the code gives no rule for which one applies.
            t.durationRange = ByteArrayTools.ReadVec2( ba);
            t.durationScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
        }
        /// <summary>
        /// Reads only enabled, so no retry limit or attempt count is part of this decorator's
        /// layout.
        /// </summary>
        private static void __scenedeco_untilsuccess_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneDeco_UntilSuccess)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled, the same as its UntilSuccess counterpart.
        /// </summary>
        private static void __scenedeco_untilfailure_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneDeco_UntilFailure)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads an int cast to ValueCompareType and then a float. A stored method followed by 0.5
        /// would put that comparison type in method and 0.5 in value. Reading the float first would
        /// misread both fields.
        /// </summary>
        private static void __scenedeco_random_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneDeco_Random)tree;
            t.enabled = ba.ReadBool();
            t.method = (pure.utils.enumeration.ValueCompareType)ba.ReadInt();
            t.value = ba.ReadFloat();
        }
        /// <summary>
        /// Reads only enabled for this action.
        /// </summary>
        private static void __sceneact_callgather_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.scenetree.SceneAct_CallGather)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Personality composites reuse the composite layout of the scenetree and firefx readers:
        /// enabled, time, timeScaleType and returnMode.
        /// </summary>
        private static void __personalitycomposition_seq_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.PersonalityComposition_Seq)tree;
            t.enabled = ba.ReadBool();
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Same four reads as the Seq reader, with the cast to PersonalityComposition_Pal.
        /// </summary>
        private static void __personalitycomposition_pal_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.PersonalityComposition_Pal)tree;
            t.enabled = ba.ReadBool();
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Same four reads again, for the selector composite.
        /// </summary>
        private static void __personalitycomposition_selector_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.PersonalityComposition_Selector)tree;
            t.enabled = ba.ReadBool();
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Same two-field layout as the scenetree and firefx Random readers: a ValueCompareType int
        /// followed by a float value.
        /// </summary>
        private static void __personalitydeco_random_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.PersonalityDeco_Random)tree;
            t.enabled = ba.ReadBool();
            t.method = (pure.utils.enumeration.ValueCompareType)ba.ReadInt();
            t.value = ba.ReadFloat();
        }
        /// <summary>
        /// The personality iteration nodes registered with readers here each read only enabled.
        /// </summary>
        private static void __personality_iteralarmmessage_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.each.Personality_IterAlarmMessage)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled, like the alarm iterator reader above.
        /// </summary>
        private static void __personality_iterattackmessage_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.each.Personality_IterAttackMessage)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled; the help-message iterator has no other serialized fields.
        /// </summary>
        private static void __personality_iterhelpmessage_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.each.Personality_IterHelpMessage)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Personality_OnHit reads nothing beyond enabled. FireFxCon_OnHit is registered with its
        /// own separate reader.
        /// </summary>
        private static void __personality_onhit_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.condition.Personality_OnHit)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// The personality action readers that follow read only enabled.
        /// </summary>
        private static void __personality_attack_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.actions.Personality_Attack)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled.
        /// </summary>
        private static void __personality_callhelp_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.actions.Personality_CallHelp)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled.
        /// </summary>
        private static void __personality_flee_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.actions.Personality_Flee)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled, the last of the personality readers in this class.
        /// </summary>
        private static void __personality_gohelp_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.personality.actions.Personality_GoHelp)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// The two firefx server nodes have enabled-only readers.
        /// </summary>
        private static void __firefxserver_notifycollect_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.server.FireFxServer_NotifyCollect)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled, like NotifyCollect.
        /// </summary>
        private static void __firefxserver_notifypicker_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.server.FireFxServer_NotifyPicker)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Of the io nodes, this watcher's reader is the one in this class, and it reads only
        /// enabled.
        /// </summary>
        private static void __firefxact_iomovewatcher_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.io.FireFxAct_IOMoveWatcher)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled, so this hit node has no configurable value in the stream.
        /// </summary>
        private static void __firefxhit_end_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.hit.FireFxHit_End)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// The firefx composites repeat the four-value composite layout, cast to the firefx core
        /// classes.
        /// </summary>
        private static void __firefxcomposite_sequence_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.core.FirefxComposite_Sequence)tree;
            t.enabled = ba.ReadBool();
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Same four reads, for the firefx sequence selector.
        /// </summary>
        private static void __firefxcomposite_sequenceselector_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.core.FirefxComposite_SequenceSelector)tree;
            t.enabled = ba.ReadBool();
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Same four reads, for the firefx parallel composite.
        /// </summary>
        private static void __firefxcomposite_parallel_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.core.FirefxComposite_Parallel)tree;
            t.enabled = ba.ReadBool();
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Same four reads, the last of the eleven composite readers.
        /// </summary>
        private static void __firefxcomposite_parallelselector_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.core.FirefxComposite_ParallelSelector)tree;
            t.enabled = ba.ReadBool();
            t.time = ba.ReadFloat();
            t.timeScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
            t.returnMode = (pure.database.structure.tree.CompositionReturnMode)ba.ReadInt();
        }
        /// <summary>
        /// Same layout as the SceneDeco_Wait reader: enabled, a duration float, a ReadVec2 range,
        /// and a TimeScaleType int.
        /// </summary>
        private static void __firefxdeco_time_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.core.FirefxDeco_Time)tree;
            t.enabled = ba.ReadBool();
            t.duration = ba.ReadFloat();
            t.durationRange = ByteArrayTools.ReadVec2( ba);
            t.durationScaleType = (pure.utils.timeScale.TimeScaleType)ba.ReadInt();
        }
        /// <summary>
        /// Same method-then-value layout as the other two Random decorator readers.
        /// </summary>
        private static void __firefxdeco_random_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.core.FirefxDeco_Random)tree;
            t.enabled = ba.ReadBool();
            t.method = (pure.utils.enumeration.ValueCompareType)ba.ReadInt();
            t.value = ba.ReadFloat();
        }
        /// <summary>
        /// Same count, min and max order as the scenetree Repeat reader, with no check between the
        /// three ints.
        /// </summary>
        private static void __firefxdeco_repeat_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.core.FirefxDeco_Repeat)tree;
            t.enabled = ba.ReadBool();
            t.count = ba.ReadInt();
            t.min = ba.ReadInt();
            t.max = ba.ReadInt();
        }
        /// <summary>
        /// Reads only enabled, mirroring the scenetree UntilSuccess reader.
        /// </summary>
        private static void __firefxdeco_untilsuccess_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.core.FirefxDeco_UntilSuccess)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled, mirroring the scenetree UntilFailure reader.
        /// </summary>
        private static void __firefxdeco_untilfailure_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.core.FirefxDeco_UntilFailure)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled, mirroring the scenetree NeverStop reader.
        /// </summary>
        private static void __firefxdeco_neverstop_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.core.FirefxDeco_NeverStop)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// The bullet readers in this class, this one and StartLighten, read only enabled.
        /// </summary>
        private static void __bulletact_bounce_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.bullet.BulletAct_Bounce)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled.
        /// </summary>
        private static void __bulletact_startlighten_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.bullet.BulletAct_StartLighten)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// The firefx action readers that follow each read only enabled.
        /// </summary>
        private static void __firefxact_clearprevskillcd_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.action.FireFxAct_ClearPrevSkillCD)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled.
        /// </summary>
        private static void __firefxact_cleartargets_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.action.FireFxAct_ClearTargets)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled.
        /// </summary>
        private static void __firefxact_fetchcontinueskill_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.action.FireFxAct_FetchContinueSkill)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled.
        /// </summary>
        private static void __firefxact_getanimindex_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.action.FireFxAct_GetAnimIndex)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads only enabled, the last firefx reader here.
        /// </summary>
        private static void __firefxact_unlockbullet_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (game.ai.firefx.action.FireFxAct_UnlockBullet)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads two bools in a row: enabled, then show. Because both are bools, swapping their
        /// order would not fail but would exchange the on flag with the show flag.
        /// </summary>
        private static void __sceneact_hudshowhide_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (dl.ai.scene.SceneAct_HudShowHide)tree;
            t.enabled = ba.ReadBool();
            t.show = ba.ReadBool();
        }
        /// <summary>
        /// Consumes seven values: bool, string, float, float, int, float, and a vector from
        /// ReadVec2. interval and duration are adjacent floats, so their order alone tells them
        /// apart in the stream.
        /// </summary>
        private static void __sceneact_playoffsetbullet_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (dl.ai.scene.SceneAct_PlayOffsetBullet)tree;
            t.enabled = ba.ReadBool();
            t.prefab = ByteArrayTools.ReadString(ba, sp);
            t.interval = ba.ReadFloat();
            t.duration = ba.ReadFloat();
            // loops is the only int in this layout, and it is read between the duration and
            // distance floats.
            t.loops = ba.ReadInt();
            t.distance = ba.ReadFloat();
            // The vector read from the stream is cast to UnityEngine.Vector3. If ReadVec2 yields a
            // UnityEngine.Vector2, Unity's conversion sets z to 0, so a stored (1.5, 2) becomes
            // (1.5, 2, 0).
            t.offset = (UnityEngine.Vector3)ByteArrayTools.ReadVec2( ba);
        }
        /// <summary>
        /// Consumes six values: bool, string, float, string, int, string. The three strings come
        /// from the stream in the order prefab, panel, animName.
        /// </summary>
        private static void __sceneact_playskeletonanimation_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (dl.ai.scene.SceneAct_PlaySkeletonAnimation)tree;
            t.enabled = ba.ReadBool();
            t.prefab = ByteArrayTools.ReadString(ba, sp);
            t.duration = ba.ReadFloat();
            t.panel = ByteArrayTools.ReadString(ba, sp);
            // loopTime is read as an int between the panel and animName strings.
            t.loopTime = ba.ReadInt();
            t.animName = ByteArrayTools.ReadString(ba, sp);
        }
        /// <summary>
        /// Reads enabled, then fieldId as an int, compare as a ValueCompareType int, and maxValue
        /// as an int. Stored values 7, a compare type and 100 would give fieldId = 7 and maxValue =
        /// 100.
        /// </summary>
        private static void __scenecon_fieldnumber_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (dl.ai.scene.SceneCon_FieldNumber)tree;
            t.enabled = ba.ReadBool();
            t.fieldId = ba.ReadInt();
            t.compare = (pure.utils.enumeration.ValueCompareType)ba.ReadInt();
            // maxValue is an int here, whereas the Random readers store their comparison value as
            // a float.
            t.maxValue = ba.ReadInt();
        }
        /// <summary>
        /// Reads enabled and then a single string through ByteArrayTools.ReadString with sp.
        /// </summary>
        private static void __scenenpc_closepanel_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (dl.ai.scene.SceneNpc_ClosePanel)tree;
            t.enabled = ba.ReadBool();
            t.panel = ByteArrayTools.ReadString(ba, sp);
        }
        /// <summary>
        /// Reads only enabled, the last enabled-only reader in this class.
        /// </summary>
        private static void __scenenpc_removeshadow_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (dl.ai.scene.SceneNpc_RemoveShadow)tree;
            t.enabled = ba.ReadBool();
        }
        /// <summary>
        /// Reads enabled, two strings in the order luaFile then langTxt, and a float time last.
        /// Exchanging the two string reads would not fail, but it would swap the values.
        /// </summary>
        private static void __sceneplot_announce_reader__(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            var t = (dl.ai.scene.ScenePlot_Announce)tree;
            t.enabled = ba.ReadBool();
            t.luaFile = ByteArrayTools.ReadString(ba, sp);
            t.langTxt = ByteArrayTools.ReadString(ba, sp);
            t.time = ba.ReadFloat();
        }
    }
}
