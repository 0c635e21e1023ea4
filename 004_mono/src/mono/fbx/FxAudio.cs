/*
 * Unsealed concrete subclass of FxAudio_Dll that adds no members.
 */
using pure.scene.asset;

namespace mono.fbx
{
    public class FxAudio : FxAudio_Dll { }
}
