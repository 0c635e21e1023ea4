/*
 * String keys for scene-tree node types: composites and a timer first, then actions, a tween
 * region, effect and station keys, decorators, a condition region, NPC troop operations and
 * miscellaneous settings. Each value is 'scene:' followed by a short tag whose spelling often
 * differs from the constant name, so search data files by value. Because they are const, the
 * strings are compiled into each assembly that uses them, so changing one means rebuilding those
 * users and updating any stored text that holds the old key.
 */
namespace game.ai.scenetree
{
    public static class SceneCompType
    {
        /// <summary>
        /// The tail 'root' matches PersonalityType.Root's tail, and only the 'scene:' versus
        /// 'person:' prefix tells the two apart.
        /// </summary>
        public const string ROOT = "scene:root";

        /// <summary>
        /// 'seq' is a leading substring of SEQUENCE_SELECTOR's 'seq_sel', so a starts-with test
        /// would treat both keys as one type; only full equality separates them.
        /// </summary>
        public const string SEQUENCE = "scene:seq";
        /// <summary>
        /// The selector variant has its own key rather than being the sequence key plus a flag.
        /// </summary>
        public const string SEQUENCE_SELECTOR = "scene:seq_sel";
        /// <summary>
        /// Same pattern as the sequence pair: 'pal' is a leading substring of PARALLEL_SELECTOR's
        /// 'pal_sel'.
        /// </summary>
        public const string PARALLEL = "scene:pal";
        public const string PARALLEL_SELECTOR = "scene:pal_sel";

        /// <summary>
        /// The timer key is listed with the composites, not in the action group that follows.
        /// </summary>
        public const string TIME = "scene:time";

        /*------------以下行为*-----------*/
        public const string ACT_LOOK_AT = "scene:lookAt";
        /// <summary>
        /// The tail is the shortened 'optAnim'; BUFF_SPEED further down uses the same 'opt' form.
        /// </summary>
        public const string OPT_ANIMATION = "scene:optAnim";
        public const string ADD_PREFAB = "scene:addPrefab";
        public const string SET_WEATHER = "scene:setWeather";
        public const string FILM_SCREEN = "scene:filmScreen";
        /// <summary>
        /// The tail is 'playPlot', while the PLOT_ keys further down use tails that begin with
        /// 'plot'.
        /// </summary>
        public const string PLAY_PLOT = "scene:playPlot";
        /// <summary>
        /// 'sound' is a leading substring of both 'soundSource' and 'soundVolumn', so any
        /// prefix-based lookup would lump the three together.
        /// </summary>
        public const string SOUND = "scene:sound";
        public const string SOUND_SOURCE = "scene:soundSource";
        public const string SOUND_VOLUMN = "scene:soundVolumn";
        public const string OPEN_DROP_BOX = "scene:openDropBox";
        /// <summary>
        /// The tail 'callNpcFunc' has no 'act' prefix, unlike the CALL_ keys in the NPC troop group
        /// such as 'actCallGather'.
        /// </summary>
        public const string CALL_NPC_FUNC = "scene:callNpcFunc";
        public const string CALL_MAKE_INTERACTIVE_DROP = "scene:callMakeInteractiveDrop";
        public const string SHOW_HIDE_UI = "scene:showHideUI";
        public const string UI_EFFECT = "scene:uiEffect";
        public const string SET_CHILD_ACTIVE = "scene:setChildActive";
        public const string SET_GAMEOBJECT_ACTIVE = "scene:setGameObjectActive";

        /// <summary>
        /// An ACT_ name does not promise an 'act' tail. This one has it, and ACT_SPEAK_BASIC below
        /// maps to 'actSpeakNormal', but ACT_PLAY_FX is 'playFx' and ACT_GOTO_TARGET is
        /// 'gotoTarget'.
        /// </summary>
        public const string ACT_BUBBLE = "scene:actBubble";

        /// <summary>
        ///     问题类型说话框
        /// </summary>
        public const string ACT_SPEAK_BASIC = "scene:actSpeakNormal";

        /// <summary>
        ///     剧情对话说话框
        /// </summary>
        public const string ACT_SPEAK_PANEL = "scene:actSpeakPanel";

        /// <summary>
        ///     选择类型说话框
        /// </summary>
        public const string ACT_REPLY = "scene:actReply";

        /// <summary>
        ///     Npc战斗交互
        /// </summary>
        public const string ACT_FIGHT = "scene:actFight";

        /// <summary>
        ///     特效播放
        /// </summary>
        public const string ACT_PLAY_FX = "scene:playFx";

        /// <summary>
        ///     设置特效目标
        /// </summary>
        public const string ACT_SET_FX_TARGET = "scene:setFxTarget";

        /// <summary>
        ///     按照指定路径行进
        /// </summary>
        public const string ACT_PATH = "scene:actPath";

        /// <summary>
        ///     自定义移动行为
        /// </summary>
        public const string ACT_GOTO_TARGET = "scene:gotoTarget";

        /// <summary>
        ///     摄像机拉近拉远
        /// </summary>
        public const string ACT_LOCKCAM = "scene:actLockCam";
        /// <summary>
        /// Keeps the short 'Cam' stem as 'actCamElaticity', whereas ACT_CAM_TWEEN spells out
        /// 'actCameraTween' and ACT_CAM_RELEASE drops the stem to 'actRelease'.
        /// </summary>
        public const string ACT_CAM_ELATICITY = "scene:actCamElaticity";

        /// <summary>
        ///     指定操作相机
        /// </summary>
        public const string ACT_CAM_TWEEN = "scene:actCameraTween";

        /// <summary>
        ///     释放锁定行为
        /// </summary>
        public const string ACT_CAM_RELEASE = "scene:actRelease";

        /// <summary>
        ///     对准摄像机视角大小
        /// </summary>
        public const string ACT_CAM_ORTHSIZE = "scene:actCamOrthSize";

        /// <summary>
        ///     设置Npc位置
        /// </summary>
        public const string ACT_POSITION = "scene:actPosition";

        /// <summary>
        ///     专有死亡动画
        /// </summary>
        public const string ACT_DEAD_ANIM = "scene:actDeadAnim";

        /// <summary>
        ///     进入指定区域
        /// </summary>
        public const string ACT_ENTER_AREA = "scene:actEnterArea";

        /// <summary>
        ///     随机位置传送（不检测导航）
        /// </summary>
        public const string ACT_RANDOM_TELEPORT = "scene:randomTeleport";

        /// <summary>
        ///     环境地面颜色
        /// </summary>
        public const string ENVIOR_GROUND_COLOR = "scene:groundColor";

        /// <summary>
        ///     实例的移除
        /// </summary>
        public const string ACT_DISPOSE = "scene:dispose";

        /// <summary>
        ///     跳跃
        /// </summary>
        public const string JUMP = "scene:jump";

        /// <summary>
        ///     曲线移动
        /// </summary>
        public const string ACT_CURVE_MOVE = "scene:curveMove";

        /// <summary>
        ///     行走本台上播放子弹
        /// </summary>
        public const string ACT_PLAY_BULLET = "scene:playBullet";

        /// <summary>
        /// The tail 'teleportActive' has no 'act' prefix despite the ACT_ name, and it puts
        /// 'teleport' first where ACT_RANDOM_TELEPORT puts it last.
        /// </summary>
        public const string ACT_TELEPORT_ACTIVE = "scene:teleportActive";

        /// <summary>
        ///     可被玩家操纵执行剧情的Actor
        /// </summary>
        public const string PLOT_ACTOR = "scene:plotActor";

        /// <summary>
        ///     剧情中指定的Npc
        /// </summary>
        public const string PLOT_TARGET_ACTOR = "scene:plotTargetActor";

        /// <summary>
        ///     剧情中指定的Npc列表
        /// </summary>
        public const string PLOT_TARGET_ACTOR_LIST = "scene:plotTargetActorList";

        /// <summary>
        ///     剧情面板
        /// </summary>
        public const string PLOT_PANEL = "scene:plotPanel";

        /// <summary>
        ///     剧情中指定的说话对象
        /// </summary>
        public const string PLOT_PANEL_SPEAKER = "scene:plotPanelSpeak";

        /// <summary>
        ///     剧情中指定的说话内容
        /// </summary>
        public const string PLOT_PANEL_CONTENT = "scene:plotPanelContent";

        public const string LINEAR_CHASE = "scene:linearChase";

        #region 循迹操作

        /// <summary>
        /// TWEEN_PATH through TWEEN_COLOR are the only eight keys here whose tails begin with
        /// 'tween', so a 'scene:tween' prefix picks out exactly this set.
        /// </summary>
        public const string TWEEN_PATH = "scene:tweenPath";
        public const string TWEEN_SCALE = "scene:tweenScale";
        public const string TWEEN_ORIENT = "scene:tweenOrient";
        /// <summary>
        /// 'tweenLookat' uses a lowercase 'at', while ACT_LOOK_AT uses 'lookAt'. Casing is part of
        /// the key.
        /// </summary>
        public const string TWEEN_LOOKAT = "scene:tweenLookat";
        public const string TWEEN_POSITION = "scene:tweenPosition";
        public const string TWEEN_TRANSLATE = "scene:tweenTranslate";
        public const string TWEEN_CHILD＿POSITION = "scene:tweenChildPosition";
        public const string TWEEN_COLOR = "scene:tweenColor";
        /// <summary>
        /// FX_COLOR and FX_DISPER_TILE sit inside the tween region, but their tails, 'fxColor' and
        /// 'disperTile', have no 'tween' prefix.
        /// </summary>
        public const string FX_COLOR = "scene:fxColor";
        public const string FX_DISPER_TILE = "scene:disperTile";

        #endregion

        /// <summary>
        /// Several keys here drop parts of their names: BUFF_SPEED is 'optSpeed', SET_SCRATCH is
        /// 'scratch', SET_FOOT is 'footprint' and SET_FOOT_EFFECT is 'footEffect'.
        /// </summary>
        public const string BUFF_SPEED = "scene:optSpeed";
        public const string SET_SHADOW = "scene:setShadow";
        public const string SET_SCRATCH = "scene:scratch";
        public const string COLLIDE_PLANT = "scene:collidePlant";
        public const string SET_OCCLUSION = "scene:setOcclusion";
        public const string SET_FOOT = "scene:footprint";
        public const string SET_FOOT_EFFECT = "scene:footEffect";

        /// <summary>
        ///     材质的溶解效果
        /// </summary>
        public const string DISSOVLE = "scene:dissolve";

        /// <summary>
        ///     激活采集遗迹
        /// </summary>
        public const string ACTIVATE_STATION = "scene:activateStation";

        /// <summary>
        ///     显示遗迹点界面
        /// </summary>
        public const string SHOW_STATION_PANEL = "scene:showStationPanel";

        /// <summary>
        ///     显示NPC功能界面
        /// </summary>
        public const string SHOW_NPC_FUNC_PANEL = "scene:showNpcFuncPanel";

        /// <summary>
        ///     打开界面
        /// </summary>
        public const string NPC_OPEN_PANEL = "scene:npcOpenPanel";

        /// <summary>
        ///     等待关闭界面
        /// </summary>
        public const string WAIT_PANEL_CLOSE = "scene:waitPanelClose";

        /// <summary>
        ///     设置跳跃路径
        /// </summary>
        public const string SET_JUMP_PATH = "scene:setJumpPath";

        /*--------------以下装饰器部分------------*/

        /// <summary>
        ///     循环计时（循环次数）
        /// </summary>
        public const string DECO_REPEAT = "scene:deco_repeater";

        /// <summary>
        ///     一直执行到Sucess
        /// </summary>
        public const string DECO_UNTIL_SUCCESS = "scene:deco_untilSucess";

        /// <summary>
        ///     一直执行到Failure
        /// </summary>
        public const string DECO_UNTIL_FAILURE = "scene:deco_untilFailure";

        /// <summary>
        ///     等待一个时间执行子节点，Longrunning
        /// </summary>
        public const string DECO_WAIT = "scene:deco_wait";

        /// <summary>
        ///     随机的一个index执行一次，
        ///     其他的全部设置为idle
        /// </summary>
        public const string DECO_RANDOM = "scene:deco_random";

        /// <summary>
        ///     永远运行不会到Sucess或者Failure状态
        /// </summary>
        public const string DECO_NEVER_STOP = "scene:deco_never_stop";

        #region 判定条件

        /// <summary>
        ///     检查指定任务是否在某个状态
        /// </summary>
        public const string CONDITION_HAS_MISSION = "scene:con_hasMission";

        /// <summary>
        ///     检查指定场景
        /// </summary>
        public const string CONDITION_HAS_SCENE = "scene:con_hasScene";

        /// <summary>
        ///     检查感知中的采集点是否
        /// </summary>
        public const string CONDITION_HAS_STATION = "scene:con_hasstation";

        /// <summary>
        /// Condition keys use a 'con_' tail and mix camelCase with snake_case, as in 'con_hasThing'
        /// and 'con_action_mode'. CONDITION_PROPERTY's 'con_property' differs from
        /// PersonalityType.Property's tail.
        /// </summary>
        public const string CONDITION_HAS_THING = "scene:con_hasThing";

        /// <summary>
        ///     检测属性对比
        /// </summary>
        public const string CONDITION_PROPERTY = "scene:con_property";

        /// <summary>
        ///     检查层级
        /// </summary>
        public const string CONDITION_NAVLAYER_CHECK = "scene:con_navlayerCheck";

        /// <summary>
        ///     检查当前主角性别是否为XX
        /// </summary>
        public const string CONDITION_GENDER = "scene:con_gender";

        /// <summary>
        ///     检查当前主角职业是否为XX
        /// </summary>
        public const string CONDITION_CAREER = "scene:con_career";

        /// <summary>
        ///     检查当前英雄是否属性XX
        /// </summary>
        public const string CONDITION_HERO = "scene:con_hero";

        /// <summary>
        ///     判定距离最近的指定物体
        /// </summary>
        public const string CONDITION_NEAREST_OBJ = "scene:con_nearestObj";

        /// <summary>
        ///     检查两个对象的距离是否小于或等于多少
        /// </summary>
        public const string CONDITION_DISTANCE_COMPARE = "scene:con_distanceCompare";

        /// <summary>
        ///     检查NPC控制器的当前行为类型
        /// </summary>
        public const string CONDITION_ACTION_MODE = "scene:con_action_mode";

        /// <summary>
        ///     炼狱中进入倒计时
        /// </summary>
        public const string CONDITION_ENTER_IDLE_COUNT = "scene:con_enter_idle_count";

        #endregion

        /*------------以下Npc部队*-----------*/

        /// <summary>
        ///     节点执行Npc采集操作
        /// </summary>
        public const string CALL_GATHER = "scene:actCallGather";

        /// <summary>
        /// Joins the 'actCall' family, so the key is 'actCallFinishPath', not 'callFinishPath'.
        /// </summary>
        public const string CALL_FINISH_PATH = "scene:actCallFinishPath";

        /// <summary>
        ///     执行指定任务
        /// </summary>
        public const string CALL_ACTIVEMISSION = "scene:actCallActiveMission";

        /// <summary>
        ///     建筑功能增益
        /// </summary>
        public const string CALL_BUILDING_BUFF = "scene:actCallBuildingBuff";

        /// <summary>
        ///     设置Npc的徘徊范围
        /// </summary>
        public const string NPC_PATROL_RANGE = "scene:npcPartrolRange";

        /// <summary>
        ///     Npc徘徊Area
        /// </summary>
        public const string NPC_PATROL_AREA = "scene:npcPatrolArea";

        /// <summary>
        ///     设置Npc的徘徊路径
        /// </summary>
        public const string NPC_PATROL_PATH = "scene:npcPatrolPath";

        /// <summary>
        ///     修改NPC行为
        /// </summary>
        public const string NPC_CHANGE_MODE = "scene:changeMode";

        /// <summary>
        ///     对比NPC的Action
        /// </summary>
        public const string NPC_IS_MODE = "scene:isMode";

        /// <summary>
        ///     设置可触发状态
        /// </summary>
        public const string NPC_SET_INTERACTIVE = "scene:setInteractive";

        /// <summary>
        ///     使用技能
        /// </summary>
        public const string NPC_USE_SKILL = "scene:useSkill";

        /// <summary>
        ///     设置避障模式
        /// </summary>
        public const string NPC_SET_RVO = "scene:setRvo";

        /// <summary>
        ///     设置NPC执行时的返回出生地
        /// </summary>
        public const string NPC_BACK_BIRTHPLACE = "scene:backBirthPlace";

        /// <summary>
        ///     设置NPC的出生地
        /// </summary>
        public const string NPC_SET_BIRTHPLACE = "scene:setBirthPlace";

        /// <summary>
        ///     增加或减少某个关系的Npc数量
        /// </summary>
        public const string NPC_CHANGE_RELATION = "scene:changeRelation";

        /// <summary>
        ///     进入战斗状态的条件
        /// </summary>
        public const string NPC_PERSONALITY_PROPERTY = "scene:personalityProperty";

        /// <summary>
        ///     Npc切换决策树行为
        /// </summary>
        public const string NPC_CHANGE_THINK = "scene:changeThink";

        /// <summary>
        ///     Npc行为主体
        /// </summary>
        public const string NPC_CHANGE_ACTION_SOURCE = "scene:changeActionSource";

        /// <summary>
        ///     清除行为缓存
        /// </summary>
        public const string NPC_CLEAR_ACTION_CACHE = "scene:clearActionCache";

        /// <summary>
        ///     战斗中的随机走位
        /// </summary>
        public const string NPC_FIGHT_WANDER = "scene:fightWander";

        /// <summary>
        ///     中心点徘徊
        /// </summary>
        public const string NPC_CENTER_WANDER = "scene:centerWander";

        /// <summary>
        ///     设置靠近对象
        /// </summary>
        public const string NPC_SET_NEARBY_PREFAB = "scene:setNearByPrefab";

        /// <summary>
        ///     设置靠近的空间
        /// </summary>
        public const string NPC_SET_NEARBY_AREA = "scene:setNearByArea";

        /// <summary>
        ///     跟随目标对象
        /// </summary>
        public const string NPC_ADHERE = "scene:adhere";

        /// <summary>
        /// 'check_magic_box' is snake_case among camelCase NPC keys, so copy it exactly.
        /// </summary>
        public const string NPC_CHECK_MAGIC_BOX = "scene:check_magic_box";

        /// <summary>
        ///     等待复活
        /// </summary>
        public const string NPC_WAIT_REBIRTH = "scene:waitRebirth";

        /*-------------------以下杂*-------------------*/

        /// <summary>
        ///     构造元素改变
        /// </summary>
        public const string CHANGE_CPX = "scene:changeCpx";

        /// <summary>
        ///     修改追随对象
        /// </summary>
        public const string CHANGE_SUMMONER = "scene:changeSummoner";

        /// <summary>
        ///     设置NPC所在的层级 
        /// </summary>
        public const string SET_NAV_LAYER = "scene:setNavLayer";

        /// <summary>
        ///     检查NPC是否在指定层级
        /// </summary>
        public const string ON_NAV_LAYER = "scene:onNavLayer";

        /// <summary>
        ///     统计专用层中的数量
        /// </summary>
        public const string COUNT_ON_NAV_LAYER = "scene:countOnNavLayer";

        /// <summary>
        ///     碰撞设置
        /// </summary>
        public const string COLLIDE_SETTING = "scene:collideSetting";

        /// <summary>
        /// The tail ends in an uppercase 'IO', and the string must keep that casing.
        /// </summary>
        public const string ACT_LOCK_IO = "scene:actLockIO";
        /// <summary>
        /// Maps to 'waitButtonClick', which adds 'Click' and drops any 'act' prefix.
        /// </summary>
        public const string ACT_WAIT_BUTTON = "scene:waitButtonClick";
    }
}
