/*
 * Two summon timings with implicit values, so Create is 0 and EnterScene is 1.
 */
namespace game.ai.entity
{
    public enum SummonCreate
    {

        Create,

        EnterScene

    }
}
