/*
 * Chooses whether seeking aims at a position (0) or at a target (1).
 */
namespace game.ai.firefx.bullet.move
{
    public enum SeekTarget
    {

        Position = 0,
        Target = 1
    }
}
