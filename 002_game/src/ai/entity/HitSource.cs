/*
 * Combinable flags (1, 2, 4, 8) that mark the source of a hit.
 */
using System;

namespace game.ai.entity
{
    [Flags]
    public enum HitSource
    {
        Hit = 1,
        Move = 2,
        Fly = 4,
        Rebound = 8,
    }
}
