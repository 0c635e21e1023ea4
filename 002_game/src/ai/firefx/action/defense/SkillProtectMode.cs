/*
 * Chooses how long a skill protection lasts, with Forever as the default value 0.
 */
namespace game.ai.firefx.action.defense
{
    public enum SkillProtectMode
    {
        ///无限时
        Forever=0,
        ///有限时
        Duration=1,
        ///受击后关闭
        StopOnHit=2
    }
}
