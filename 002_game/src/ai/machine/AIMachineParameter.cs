/*
 * Defines the shared keys that AI machine code uses to look up parameters and blackboard entries.
 * Int keys come from string.GetHashCode on a parameter name, and long blackboard keys come from
 * GUID.GetHashCode64 on a "bbinfo:" name. All are static readonly, so each key is computed once
 * when the class is first used and is then compared as a plain number instead of a string.
 */
using pure.utils.mathTools;

namespace game.ai.machine
{
    /// <summary>
    /// Two entries with the same name string would get the same key, so each name passed to a hash
    /// call here must stay distinct.
    /// </summary>
    public class AIMachineParameter
    {
        
        //E5， E6 ， E5加E6 等于操作单元
        public static readonly int MOVE_MODE = "moveMode".GetHashCode();
        //操作单位提供
        public static readonly int OPERATE_MODE = "operateMode".GetHashCode();
        public static readonly int SKILL_TRIGGER = "skillTrigger".GetHashCode();
        //战斗状态
        public static readonly int IS_ATTACKING = "isAttacking".GetHashCode();
        //跳跃状态
        public static readonly int IS_JUMPING = "isJumping".GetHashCode();
        //技能释放状态
        public static readonly int IS_SKILLING = "isSkilling".GetHashCode();
        //技能定身中
        public static readonly int IS_LOCK_BY_SKILL = "skillLocked".GetHashCode();
        //向技能目标点移动系数
        public static readonly int ASSIST_CEOFF = "assistCeoff".GetHashCode();
        //被受击
        public static readonly int TRIGGER_ON_HIT = "onHit".GetHashCode();
        //击杀目标
        public static readonly int TRIGGER_ON_KILL = "onKill".GetHashCode();
        //自动
        public static readonly int TRIGGER_AUTOSKILL = "autoSkill".GetHashCode();
        //被击浮空状态
        public static readonly int ON_HIT_AWAY = "onHitAway".GetHashCode();
        //可以受击
        public static readonly int CAN_HIT = "canHit".GetHashCode();

        //blackboard
        public static readonly long BB_DESTINY = GUID.GetHashCode64("bbinfo:destiny");
        public static readonly long BB_SCENE_COMP_SOURCE = GUID.GetHashCode64("bbinfo:scenecompsource");
        public static readonly long BB_PATH_SOURCE_DATA = GUID.GetHashCode64("bbinfo:pathsourcedata");
        public static readonly long BB_PATH_INFO = GUID.GetHashCode64("bbinfo:pathinfo");
        public static readonly long BB_JUMP_POINT = GUID.GetHashCode64("bbinfo:jumppoint");
    }
}
