/*
 * Serialized holder for a HUD RectTransform and an IsoCamData_Dll, with no behavior of its own.
 */
using game.cam;
using UnityEngine;

namespace game.mono.mono
{
    public abstract class IsoSceneViewLocker_Dll:MonoBehaviour
    {
        public RectTransform hud;

        public IsoCamData_Dll data;
    }
}
