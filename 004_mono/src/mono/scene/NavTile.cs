/*
 * Sealed component that gets all of its behaviour from NavTile_Dll.
 */
using UnityEngine;

namespace mono.scene
{
    public sealed class NavTile : game.physic.NavTile_Dll
    {
    }
}
