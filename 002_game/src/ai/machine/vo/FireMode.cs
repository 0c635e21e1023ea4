/*
 * Ordinals 0 and 1 line up with the int codes documented for IAttackSource.fireMode.
 */
namespace game.ai.machine.vo
{
    public enum FireMode
    {
        Normal,
        Combo
    }
}
