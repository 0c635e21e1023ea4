/*
 * Automatic open and close flags; setting both gives the value 3.
 */
using System;

namespace game.mediator.enums
{
    [Flags]
    public enum PanelAutomatic
    {
        Open = 1,
        Close = 1 << 1
    }
}
