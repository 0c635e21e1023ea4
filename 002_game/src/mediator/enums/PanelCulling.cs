/*
 * Culling flags 1, 2, 4 and 8; for example, Singleton plus HideScene gives 9.
 */
using System;

namespace game.mediator.enums
{
    /// <summary>
    /// 剔除模式
    /// </summary>
    [Flags]
    public enum PanelCulling
    {
        Singleton = 1,
        RequireSpace = 1 << 1,
        HideViewBelow = 1 << 2,
        HideScene = 1 << 3
    }
}
