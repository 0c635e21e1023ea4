/*
 * FlexSkeleton_Dll component, listed under FlexSkeleton/Skeleton and active in edit mode.
 */
using UnityEngine;
using pure.scene.dnbone;

namespace mono.fbx
{
    [AddComponentMenu("FlexSkeleton/Skeleton")]
    [ExecuteInEditMode]
    public class FlexSkeleton : FlexSkeleton_Dll
    {
    }
}
