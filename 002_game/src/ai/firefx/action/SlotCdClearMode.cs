/*
 * Chooses the scope of a slot cooldown clear; OneOf is 0 and so is the default.
 */
namespace game.ai.firefx.action
{
    public enum SlotCdClearMode
    {
        ///清除一个CD
        OneOf=0,
        ///清除所有CD
        All=1
    }
}
