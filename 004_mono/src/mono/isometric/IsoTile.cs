/*
 * Edit-mode IsoTile_Dll component, hidden from the Add Component menu; Unity adds MeshRenderer and
 * MeshFilter.
 */
using game.mono.isometric;
using UnityEngine;

namespace mono.isometric
{
    [AddComponentMenu("")]
    [ExecuteInEditMode]
    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public class IsoTile : IsoTile_Dll { }
}
