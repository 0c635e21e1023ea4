/*
 * Concrete FbxShadow_Dll component whose Unity callbacks also run in edit mode.
 */
using game.mono.shadow;
using UnityEngine;

namespace mono.fbx
{
    [ExecuteInEditMode]
    public class Fbx_Shadow : FbxShadow_Dll
    {
    }
}
