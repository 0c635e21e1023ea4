/*
 * FlexCollideBone_Dll component, listed under FlexSkeleton/Bone Collider and active in edit mode.
 */
using pure.scene.dnbone;
using UnityEngine;

namespace mono.fbx
{
    [AddComponentMenu("FlexSkeleton/Bone Collider")]
    [ExecuteInEditMode]
    public class FlexBoneCollider : FlexCollideBone_Dll
    {

    }
}
