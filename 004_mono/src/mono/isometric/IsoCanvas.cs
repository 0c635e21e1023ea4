/*
 * Concrete IsoCanvas_Dll component whose Unity callbacks also run in edit mode.
 */
using game.mono.isometric;
using UnityEngine;

namespace mono.isometric
{
    [ExecuteInEditMode]
    public class IsoCanvas : IsoCanvas_Dll { }
}
