using UnityEngine;

namespace mono.screen
{
    /// <summary>
    /// Adds no members; all behaviour is inherited from PostFx_OcclusionOutlineCamera_Dll.
    /// </summary>
    public sealed class PostFx_OcclusionOutlineCamera : game.mono.screen.PostFx_OcclusionOutlineCamera_Dll
    {
    }
}
