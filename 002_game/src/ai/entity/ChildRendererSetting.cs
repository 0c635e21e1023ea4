/*
 * Flags for child renderers; the values 1, 2 and 4 can be combined.
 */
using System;

namespace game.ai.entity
{
    [Flags]
    public enum ChildRendererSetting
    {
        Collider = 1,
        InstantLoad = 2,
        AnimatorSync = 4,
    }
}
