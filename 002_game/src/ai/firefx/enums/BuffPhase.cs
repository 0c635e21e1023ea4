/*
 * Lists the phases at which buffs act, from entering and adding, through firing, attacking, hits
 * and kills, to exit, scene, loot, pick-up and shield events. The values leave gaps between
 * groups, and the attack group has three extra stages numbered 351 to 353. BuffPropertySource and
 * BuffProperty, defined alongside, give the flag sources and the property indices.
 */
using game.ai.entity;
namespace game.ai.firefx.enums
{
	
	public enum BuffPhase
    {
		/// <summary>
        /// 进入
        /// </summary>
        OnEnter = 1,

        /// <summary>
        /// 添加
        /// </summary>
        OnAdded = 10,
        ///发射
        OnFire = 110,

        OnFireDone = 120,

        /// <summary>
        /// 行为树
        /// </summary>
        OnUpdate = 210,

        OnShieldBroken = 220,

        OnTargetShieldBroken = 221,

        //在命中点
        HitPoint = 305,

        //发射时
        OnAttackInfo = 310,

        /// <summary>
        /// //发伤害前
        /// </summary>
        OnAttack = 350,
        ///额外的攻击阶段
        OtherAttack0 = 351,
        ///额外的攻击阶段
        OtherAttack1 = 352,
        ///额外的攻击阶段
        OtherAttack2 = 353,
        ///打斗系统攻击时
        OnFight = 380,


        OnHitInfo = 410,

        /// <summary>
        /// 受伤
        /// </summary>
        OnHit = 450,

        OnRebound = 460,
        
        OnPerfectDodge = 461,

        OnTriggerEquip = 470,

        BeforeKill = 510,

        OnRebirth = 520,

        OnKill = 550,

        OnTargetKilled = 560,

        /// <summary>
        /// 退出
        /// </summary>
        OnExit = 610,

        ///技能CD
        OnSkillCd = 700,

        OnMissionLoot = 800,

        OnEnterScene = 900,

        /// <summary>
        /// These are derived from OnEnterScene: 900 + 50 gives 950 here, and 900 + 60 gives 960 for
        /// OnDeathPunish, so changing OnEnterScene moves both.
        /// </summary>
        OnEnterMainField = OnEnterScene + 50,
        ///受惩罚
        OnDeathPunish = OnEnterScene + 60,
        ///提交重复采集物
        OnSubmitRepeatLootReward = 2000,
        ///点击建筑
        OnClickBuilding = 2001,

        OnRandomMission = 3000,

		OnGetPickRange = 4000,

		OnDrop = 4001,

		OnPickDrop = 4002,

		OnSummonAssistant = 4003,

        OnNpcSelectedCall = 5000,

        OnUseProps = 6000,

        OnAllLightShieldBroken = 7000
		
	}

    /// <summary>
    /// Flags with no zero member: Self | Buff is 3, and a default value of 0 matches neither
    /// source.
    /// </summary>
    [System.Flags]
    public enum BuffPropertySource
    {
        Self = 0x01,
        Buff = 0x02
    }

    /// <summary>
    /// Consecutive indices 0 to 10, eleven properties in all, so each value can index an array of
    /// that length.
    /// </summary>
    public enum BuffProperty
    {
        ///爆炸范围
        ExploseRange = 0,
        ///技能动画时长
        AnimationDuration = 1,
        ///子弹弹射次数
        BulletBounceCount = 2,
        ///子弹弹射范围
        BulletBounceRange = 3,
        HitPower = 4,
        ///击退增益系数
        PushDistanceMul = 5,
        ///弹消无效
        BulletElimiator = 6,
        ///可击中目标数量
        MaxHitTarget = 7,
        ///移动无中断
        MoveDistanceAdd = 8,
        ///减重三个级别
        CutWeight = 9,
        ///减重到等级
        CutWeightTo = 10,
    }
}
