/*
 * Exposes one read-only two-dimensional wind vector.
 */
using UnityEngine;

namespace game.ai.personality.message
{
    public interface IWindUnit
    {
        Vector2 wind { get; }
    }
}
