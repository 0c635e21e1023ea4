/*
 * Concrete IsoShadow_Dll component whose Unity callbacks also run in edit mode.
 */
using game.mono.isometric;
using UnityEngine;

namespace mono.isometric
{
    [ExecuteInEditMode]
    public class IsoShadow : IsoShadow_Dll { }
}
