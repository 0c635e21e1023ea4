using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 光照图烘焙
    /// </summary>
    public sealed class LightmapBake : pure.scene.LightmapBake_Dll
    {
    }
}
