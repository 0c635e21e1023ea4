/*
 * Sealed subclass of GridHandMarkSource_Dll in mono.ui.grid, declaring no members.
 */
using UnityEngine;

using XLua;

using pure.refactor.attributes;

using game.mediator;
using game.ui;

namespace mono.ui.grid {
    public sealed class GridLayout_HandMarkSource : GridHandMarkSource_Dll {
    }
}
