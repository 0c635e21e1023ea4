/*
 * Component holding an array of combined-model previews, empty rather than null by default.
 */
using game.mono.data;
using game.mono.mono;
using UnityEngine;

namespace game.ui
{
    public abstract class SpaceRoot_Dll : MonoBehaviour
    {
        public CombineModelPreview_Dll[] cbs = new CombineModelPreview_Dll[0];
    }
}
