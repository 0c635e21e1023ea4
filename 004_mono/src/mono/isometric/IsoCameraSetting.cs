/*
 * Concrete IsoCameraSetting_Dll component whose Unity callbacks also run in edit mode.
 */
using game.cam;
using UnityEngine;

namespace mono.isometric
{
    [ExecuteInEditMode]
    public class IsoCameraSetting : IsoCameraSetting_Dll { }
}
