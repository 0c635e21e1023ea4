/*
 * Sealed component marked MonoDll("nav_switcher", Prev); all its behaviour comes from
 * NavSwitcher_Dll.
 */
using game.physic;
using pure.utils.dlltools;
using pure.utils.mathTools;
using UnityEngine;

namespace mono.scene
{
    [MonoDll("nav_switcher", MonoDllTags.Prev)]
    public sealed class NavSwitcher : game.mono.mono.NavSwitcher_Dll
    {
    }
}
