/*
 * Monster, Elite and Boss are 0 to 2 and None is -1, so a default value means Monster.
 */
namespace game.ai.entity
{
    public enum MonsterType
    {

        Monster = 0,

        Elite = 1,

        Boss = 2,

        None = -1

    }
}
