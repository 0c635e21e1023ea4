/*
 * Shadow projector that runs in edit mode; its logic comes from ShadowProjector_Dll.
 */
using UnityEngine;

namespace mono.shadow
{
    [ExecuteInEditMode]
    public class ShadowProjector : game.mono.shadow.ShadowProjector_Dll
    {
    }
}
