/*
 * Combination mode for a skill coefficient, with values 0 to 2 and Add as the default.
 */
namespace game.ai.firefx.hit
{
    public enum SkillCeoffMode
    {
        ///追加
        Add=0,
        ///乘法
        Multi=1,
        ///替换
        Replace=2
    }
}
