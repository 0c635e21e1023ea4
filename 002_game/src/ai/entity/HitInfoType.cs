/*
 * Three hit info kinds: Hit, Dnf and Punch.
 */
namespace game.ai.entity
{
    public enum HitInfoType
    {
        Hit,
        Dnf,
        Punch,
    }
}
