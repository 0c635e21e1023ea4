/*
 * Concrete IsoSceneViewLocker_Dll component whose Unity callbacks also run in edit mode.
 */
using UnityEngine;
using game.mono.mono;

namespace mono.isometric
{
    [ExecuteInEditMode]
    public class IsoSceneViewLocker : IsoSceneViewLocker_Dll
    {
    }
}
