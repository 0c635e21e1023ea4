/*
 * A ticker component, one per object, that TickableMono components find among their parents.
 */
using pure.scene;
using UnityEngine;

namespace game.mono.mono
{
    [DisallowMultipleComponent]
    public abstract class SceneTicker_Dll : SimpleTicker_Dll
    {
    }
}
