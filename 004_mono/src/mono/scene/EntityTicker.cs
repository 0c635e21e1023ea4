/*
 * Sealed scene component whose logic is all inherited from EntityTicker_Dll.
 */
using game.mono.mono;
using UnityEngine;

namespace mono.scene
{
    public sealed class EntityTicker : game.mono.mono.EntityTicker_Dll
    {
        
    }
}
