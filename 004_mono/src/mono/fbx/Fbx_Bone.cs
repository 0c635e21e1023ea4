/*
 * Unsealed concrete subclass of FbxBone_Dll with an empty body.
 */
using pure.scene.asset;

namespace mono.fbx
{
    public class Fbx_Bone : FbxBone_Dll
    {

    }
}
