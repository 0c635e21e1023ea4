/*
 * Two hit counting modes with implicit values: Total is 0 and Once is 1.
 */
using game.ai.entity;
using game.ai.machine.vo;

namespace game.ai.firefx.condition
{
    using pure.behavior;

    public enum HitCountMode
    {

        Total,
        Once

    }
}
