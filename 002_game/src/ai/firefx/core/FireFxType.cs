/*
 * Collects the string identifiers for firefx behaviour-tree nodes, attack actions, curves,
 * emitters, bullet actions, position correctors, target and condition nodes, and common and
 * special actions, grouped by region. Each value is a literal with a prefix such as "fx:", "fxb:",
 * "fbx:" or "fcx:". Because they are const, the literals are copied into every assembly that reads
 * them and can be used as switch case labels. The small SightDebug enum sits alongside.
 */
using game.ai.entity;
using pure.behavior;

namespace game.ai.firefx.core
{
    public static class FireFxType
    {

        #region 行为树节点

        /// <summary>
        /// ROOT through UNTIL_FAILURE make up the behaviour tree node set: sequence, parallel,
        /// selector, repeat, random and timing nodes. All of them use the "fx:" prefix.
        /// </summary>
        public const string ROOT = "fx:root";
        public const string SEQUENCE = "fx:seqence";
        public const string PARALLEL = "fx:parallel";
        public const string SELECTOR = "fx:selector";
        public const string PARALLEL_SELECTOR = "fx:parallelSelector";
        public const string REPEAT = "fx:repeat";
        public const string NEVER_STOP = "fx:never_stop";
        public const string TIME = "fx:time";

        /// <summary>
        /// 带中断运行时间
        /// </summary>
        public const string BREAK_TIME = "fx:break_time";
        /// <summary>
        /// RANDOM is "fx:random", which is a different key from RANDOM_CURVE ("fx:randomcurve") in
        /// the fixed curve region.
        /// </summary>
        public const string RANDOM = "fx:random";
        public const string UNTIL_SUCCESS = "fx:untilSucess";
        public const string UNTIL_FAILURE = "fx:untilFailure";

        #endregion 行为树节点


        #region 攻击动作

        /// <summary>
        /// ACT_LOOKAT ("fx:lookAt") and BULLET_LOOKAT ("fxb:lookAt") differ only by prefix, so any
        /// match must keep the prefix.
        /// </summary>
        public const string ACT_LOOKAT = "fx:lookAt";
        public const string ACT_LOOKAT_TARGET = "fx:lookAtTarget";
        public const string ACT_CORRECT_ORIENT = "fx:correctOrient";
        public const string ACT_STOP_CAM_FOLLOW = "fx:stopCameraFollow";
        /// <summary>
        /// ACT_ANIMATION is "fx:anim", while ACT_AUX_ANIMATION further down is "fx:aux_anim"; they
        /// are separate keys.
        /// </summary>
        public const string ACT_ANIMATION = "fx:anim";
        public const string ACT_CHANGE_WEAPON = "fx:change_weapon";
        public const string ACT_PUSH = "fx:push";
        public const string ACT_PULL = "fx:pull";
        public const string ACT_MOVE = "fx:move";
        /// <summary>
        /// These keys are all lower case ("fx:turnorient", "fx:controlmove", "fx:iomovewatcher",
        /// "fx:controlorient"), unlike the camel-case "fx:lookAtTarget" above. Ordinary C# string
        /// equality is case-sensitive.
        /// </summary>
        public const string ACT_TURN_ORIENT = "fx:turnorient";
        public const string ACT_CONTROL_MOVE = "fx:controlmove";
        public const string ACT_IO_MOVE_WATCHER = "fx:iomovewatcher";
        public const string ACT_CONTROL_ORIENT = "fx:controlorient";
        public const string ACT_HIT_REBOUND = "fx:hitrebound";
        public const string ACT_SHIELD = "fx:shield";
        ///开启技能免疫
        public const string ACT_SKILL_PROTECT = "fx:skillprotect";
        ///标记清空CD标记
        public const string ACT_MARK_CD_CLEAR_FLAG = "fx:mark_cd_clear_flag";
        ///清空前一技能CD
        public const string ACT_CLEAR_PREV_SKILL_CD = "fx:clear_prev_skill_cd";
        ///清空槽位CD
        public const string ACT_CLEAR_CD_ON_SLOT = "fx:clear_cd_on_slot";

        /// <summary>
        /// ACT_HIT_BREAK ("fx:hitbreak") is a separate key from ACT_HIT_REBOUND ("fx:hitrebound")
        /// and from HIT_END in the common action region.
        /// </summary>
        public const string ACT_HIT_BREAK = "fx:hitbreak";
        public const string ACT_LIMIT_ATTACK_ORIENT = "fx:limit_attack_orient";
        //追踪

        public const string ACT_CHASE_MOVE = "fx:chase_move";

        /// <summary>
        /// ACT_MOVE_TO_TARGET and ACT_TWEEN_TO_TARGET keep camel-case keys, while ACT_CHASE_MOVE
        /// above uses an underscore.
        /// </summary>
        public const string ACT_MOVE_TO_TARGET = "fx:moveToTarget";

        public const string ACT_TWEEN_TO_TARGET = "fx:tweenToTarget";

        //等待命中结束

        public const string ACT_WAIT_HIT_DONE = "fx:waitHitDone";

        /// <summary>
        /// 附加动作相关
        /// </summary>
        public const string SOUND = "fx:sound";

        /// <summary>
        /// ACT_AUX_ANIMATION is grouped with SOUND under the additional-action note, and both still
        /// use the "fx:" prefix.
        /// </summary>
        public const string ACT_AUX_ANIMATION = "fx:aux_anim";

        //时标相关
        public const string ACT_TIMESCALE = "fx:time_scale";
        /// <summary>
        /// ACT_TIMESCALE and ACT_GLOBAL_TIMESCALE are distinct keys, "fx:time_scale" and
        /// "fx:global_time_scale".
        /// </summary>
        public const string ACT_GLOBAL_TIMESCALE = "fx:global_time_scale";

        //触发几率
        public const string ACT_CALC_ANIM_INDEX = "fx:calc_anim_index";
        /// <summary>
        /// ACT_CALC_ANIM_INDEX and ACT_GET_ANIM_INDEX are listed together under one heading as
        /// separate keys.
        /// </summary>
        public const string ACT_GET_ANIM_INDEX = "fx:get_anim_index";

        //召唤
        public const string ACT_SUMMON = "fx:summon";

        //发射器
        public const string ACT_UNLOCK_BULLET = "fx:unlock_bullet";

        //设置模式
        public const string SET_MODE = "fx:npc_set_mode";

        /// <summary>
        /// These follow SET_MODE, whose key "fx:npc_set_mode" contains npc in its text although its
        /// constant name does not.
        /// </summary>
        public const string ACT_FIRE_SKILL = "fx:fire_skill";
        public const string ACT_TAUNT = "fx:taunt";

        public const string ACT_SET_EXTRA_CD = "fx:set_skill_extra_cd"; //增加技能CD

        #endregion 攻击动作

        #region 固定曲线

        /// <summary>
        /// RANDOM_CURVE is the only id in the fixed curve region.
        /// </summary>
        public const string RANDOM_CURVE = "fx:randomcurve";

        #endregion 固定曲线

        #region 特效发射器

        /// <summary>
        /// Emitter ids use "fx:emit_" keys; BULLET_BOUNCE ("fxb:bounce") is a separate bullet
        /// action and not an emitter.
        /// </summary>
        public const string EMITTER_NORMAL = "fx:emit_normal";
        public const string EMITTER_LINE = "fx:emit_line";
        public const string EMITTER_BOUNCE = "fx:emit_bounce";

        #endregion 特效发射器

        #region 特效动作

        /// <summary>
        /// Most bullet action ids use "fxb:". BULLET_DISPOSE_WITH_RUNNER, BULLET_ANIMATION_MOVE,
        /// BULLET_DISSOLVE, BULLET_FETCH_TARGET and BULLET_SCREEN_SEEK_TARGET use "fbx:" instead,
        /// so a test on the "fxb:" prefix alone does not select those five.
        /// </summary>
        public const string BULLET_CREATE = "fxb:create";
        public const string BULLET_FLY = "fxb:fly";
        public const string BULLET_FLYSIN = "fxb:flysin";

        /// 起光圈
        public const string BULLET_START_LIGHTEN = "fxb:startlighten";

        /// <summary>
        /// 伞打
        /// </summary>
        public const string BULLET_FALL = "fxb:fall";

        /// <summary>
        /// 动画播放
        /// </summary>
        public const string BULLET_PLAY = "fxb:play";

        /// <summary>
        /// 抛物线
        /// </summary>
        public const string BULLET_PARABOLA = "fxb:parabola";

        /// <summary>
        /// 寻找目标
        /// </summary>
        public const string BULLET_SEEK = "fxb:seek";

        /// <summary>
        /// 螺旋目标
        /// </summary>
        public const string BULLET_TWIRL = "fxb:twirl";

        /// <summary>
        /// 创建陷阱
        /// </summary>
        public const string BULLET_CREATE_TRAP = "fxb:createTrap";

        /// <summary>
        /// 动画
        /// </summary>
        public const string BULLET_TWEEN = "fxb:tween";

        /// <summary>
        /// 比例
        /// </summary>
        public const string BULLET_SCALE = "fxb:scale";

        /// <summary>
        /// 骨骼发射
        /// </summary>
        public const string BULLET_BONE = "fxb:bonefx";

        /// <summary>
        /// 看向目标
        /// </summary>
        public const string BULLET_LOOKAT = "fxb:lookAt";

        /// <summary>
        /// 连珠炮
        /// </summary>
        public const string BULLET_CHAIN = "fxb:fxchain";

        /// <summary>
        /// 固定骨头
        /// </summary>
        public const string BULLET_FOLLOW = "fxb:follow";

        /// <summary>
        /// 根据攻击节点退出
        /// </summary>
        public const string BULLET_DISPOSE_WITH_RUNNER = "fbx:disposeWithRunner";

        /// <summary>
        /// 弹射
        /// </summary>
        public const string BULLET_BOUNCE = "fxb:bounce";

        /// <summary>
        /// 动画移动
        /// </summary>
        public const string BULLET_ANIMATION_MOVE = "fbx:animationmove";

        /// <summary>
        /// 溶解
        /// </summary>
        public const string BULLET_DISSOLVE = "fbx:dissolve";

        /// <summary>
        /// 攻击范围内搜索对象
        /// </summary>
        public const string BULLET_SEARCH_TARGET = "fxb:screen_target";

        /// <summary>
        /// 碰撞类发射器
        /// </summary>
        public const string BULLET_COLLIDE = "fxb:collide";

        /// <summary>
        /// 特效存活
        /// </summary>
        public const string BULLET_LIFE = "fxb:life";

        public const string BULLET_FETCH_TARGET = "fbx:fetchTarget";

        /// <summary>
        /// BULLET_SCREEN_SEEK_TARGET ("fbx:screenSeekTarget") is a separate key from BULLET_SEEK
        /// ("fxb:seek").
        /// </summary>
        public const string BULLET_SCREEN_SEEK_TARGET = "fbx:screenSeekTarget";

        #endregion 特效动作

        #region 位置校正器

        /// <summary>
        /// Position corrector keys all contain "pos_"; every one uses "fxb:" except POS_HOST, which
        /// is "fbx:pos_host".
        /// </summary>
        public const string POS_AREA = "fxb:pos_area";
        public const string POS_SECTOR = "fxb:pos_sector";
        public const string POS_HOST = "fbx:pos_host";
        public const string POS_LINE = "fxb:pos_line";
        public const string POS_RING = "fxb:pos_ring";
        public const string POS_RESET_DESTINY = "fxb:pos_resetdestiny";
        public const string POS_SEARCH_IN_SIGHT = "fxb:pos_search_in_sight";
        public const string POS_DIVID_SPACE = "fxb:pos_dividspace";
        public const string POS_SCREEN_CENTER = "fxb:pos_screen";

        #endregion 位置校正器

        #region 目标位置

        /// <summary>
        /// 取得视角范围内的目标
        /// </summary>
        public const string SCREEN_TARGET = "fx:screen_target";

        /// <summary>
        /// REMOVE_TARGET sits between the two screen-target ids, and CLEAR_TARGET in the common
        /// region is a different key.
        /// </summary>
        public const string REMOVE_TARGET = "fx:remove_target";

        /// <summary>
        /// 对当前攻击目标做旋转
        /// </summary>
        public const string SCREEN_TARGET_ROTATE = "fx:screen_target_rotate";

        #endregion 目标位置

        #region 条件选择

        /// <summary>
        /// Every condition id is an "fx:" key except BUFF_AREA, which is "fxb:buff_area".
        /// </summary>
        public const string SEARCH_SUMMON = "fx:search_summon";
        public const string COUNT_SURROUND = "fx:count_surround";
        public const string ACTION_INDEX = "fx:action_index";
        /// <summary>
        /// IS_HOST_SELF's key is "fx:is_host", shorter than the constant name.
        /// </summary>
        public const string IS_HOST_SELF = "fx:is_host";
        public const string IS_CRITICAL_HIT = "fx:is_critical_hit";
        /// <summary>
        /// CHECK_HIT_QTY and CHECK_HIT_INDEX are separate keys, and CHECK_HIT_TARGET in the common
        /// region is a third one.
        /// </summary>
        public const string CHECK_HIT_QTY = "fx:check_hit_qty";
        public const string CHECK_HIT_INDEX = "fx:check_hit_index";

        /// <summary>
        /// 是否可以2重击击
        /// </summary>
        public const string IS_DOUBLE_HIT = "fx:is_double_hit";

        /// <summary>
        /// 是否是kill击
        /// </summary>
        public const string IS_KILL_HIT = "fx:is_kill_hit";

        /// <summary>
        /// 检查怪物类型
        /// </summary>
        public const string CHECK_MONSTER_TYPE = "fx:check_monster_type";

        /// <summary>
        /// 攻击范围内是否有Buff
        /// </summary>
        public const string BUFF_AREA = "fxb:buff_area";

        /// <summary>
        /// 比较按住操作的时间
        /// </summary>
        public const string HOLD_KEY_TIME = "fx:compare_hold_key_time";


        #endregion 条件选择

        #region 常用动作

        /// <summary>
        /// 命中
        /// </summary>
        public const string ON_HIT = "fx:on_hit";

        /// <summary>
        /// 攻击目标限制
        /// </summary>
        public const string SET_TARGET_LIMIT = "fx:set_target_limite";

        /// <summary>
        /// 验证COMBO时间
        /// </summary>
        public const string CHECK_COMBO_TIME = "fx:check_combo_time";

        /// <summary>
        /// 距上次发射的时间
        /// </summary>
        public const string TIME_TO_PREV_FIRETIME = "fx:con_time_to_prev_firetime";

        /// <summary>
        /// 飘字
        /// </summary>
        public const string SET_FLY_TEXT = "fx:setflytext";

        /// <summary>
        /// 伤害几率
        /// </summary>
        public const string HIT_BUFF = "fx:hit_buff";

        /// <summary>
        /// 触发几率
        /// </summary>
        public const string ADD_BUFF = "fx:add_buff";

        /// <summary>
        /// ON_HIT_HANDLER ("fx:on_hit_handler") is distinct from ON_HIT ("fx:on_hit"); a prefix
        /// match on "fx:on_hit" would catch both.
        /// </summary>
        public const string ON_HIT_HANDLER = "fx:on_hit_handler";

        ///触发属性组BUFF
        public const string TRIGGER_PROP_BUFF = "fx:trigger_prop_buff";

        ///增加运行时属性
        public const string ADD_RUNTIME_PROPERTY = "fx:add_runtime_property";

        ///设置运行时属性
        public const string SET_RUNTIME_PROPERTY = "fx:set_runtime_property";

        /// <summary>
        /// The keys from here to TEMP_ANTIHIT are the constant names in lower case after the "fx:"
        /// prefix.
        /// </summary>
        public const string SET_HIT_PHASE = "fx:set_hit_phase";

        public const string CLEAR_TARGET = "fx:clear_target";

        public const string HIT_DAMAGE = "fx:hit_damage";

        public const string HIT_END = "fx:hit_end";

        public const string TEMP_ANTIHIT = "fx:temp_antihit";

        //设置系数
        public const string SET_SKILL_CEOFF = "fx:set_skill_ceoff";

        public const string HIT_ITERATOR_TARGET = "fx:hit_iterator_targets";

        public const string CHECK_HIT_TARGET = "fx:check_hit_target";
        /// <summary>
        /// 调用局内BUFF
        /// </summary>
        public const string CALL_BUFF = "fx:call_buff";

        public const string CALL_FIGHT_EVENT = "fx:fight_event";

        /// <summary>
        /// 击飞
        /// </summary>
        public const string HIT_AWAY = "fx:hit_away";

        /// <summary>
        /// 击倒
        /// </summary>
        public const string HIT_DNF = "fx:hit_dnf";

        /// <summary>
        /// 击打
        /// </summary>
        public const string HIT_PUNCH = "fx:hit_punch";

        /// <summary>
        /// 增加命中强度
        /// </summary>
        public const string ADD_HIT_POWER = "fx:add_hit_power";

        /// <summary>
        /// 镜头震驱
        /// </summary>
        public const string SHAKE_SCREEN = "fx:shake_screen";

        /// <summary>
        /// 角向模糊
        /// </summary>
        public const string RADUAL_BLUR = "fx:radial_blur";

        /// <summary>
        /// UI_EFFECT and DISPATCH_EVNT are plain "fx:" keys, and the second is
        /// "fx:dispatch_skill_event".
        /// </summary>
        public const string UI_EFFECT = "fx:ui_effect";

        public const string DISPATCH_EVNT = "fx:dispatch_skill_event";

        ///设置COMBO
        public const string SET_COMBO = "fx:set_combo";

        /// <summary>
        /// 拉取连击技
        /// </summary>
        public const string FETCH_CONTINUE_SKILL = "fx:fetch_continue_skill";

        /// <summary>
        /// 按住操作
        /// </summary>
        public const string HOLD_KEY = "fx:hold_key";

        /// <summary>
        /// 按下操作
        /// </summary>
        public const string PRESS_KEY = "fx:press_key";

        /// <summary>
        /// SERVER_COLLECT and SERVER_PICK are separate "fx:server_" keys.
        /// </summary>
        public const string SERVER_COLLECT = "fx:server_collect";

        public const string SERVER_PICK = "fx:server_pick";

        /// <summary>
        /// 设置NPC可交互性
        /// </summary>
        public const string NPC_SET_INTERACTIVE = "fx:npc_set_interactive";

        #endregion 常用动作

        #region 特殊动作

        /// <summary>
        /// BULLET_CAPTURE_ROUND uses "fbx:", while the three capture effects below use "fcx:", a
        /// prefix found nowhere else in this class.
        /// </summary>
        public const string BULLET_CAPTURE_ROUND = "fbx:captureRound";
        //减速
        public const string CAPTURE_SPEED_DOWN = "fcx:speeddown";
        //随机锁定技能槽位
        public const string CAPTURE_LOCK_SLOT = "fcx:lockslot";
        //增加BUFF
        public const string CAPTURE_ADDBUF = "fcx:addbuff";

        #endregion 特殊动作
    }

    /// <summary>
    /// Debug choice for sight, stored as 0, 1 or 2; each member has a Chinese Description label.
    /// </summary>
    public enum SightDebug
    {
        [System.ComponentModel.Description("无")]
        None = 0,
        [System.ComponentModel.Description("最后一个")]
        Single = 1,
        [System.ComponentModel.Description("全部")]
        Continue = 2
    }
}
