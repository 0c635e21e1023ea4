/*
 * A ScriptableObject with the tuning values that CameraSetting_Dll reads. Distance and height give
 * the starting third-person offset behind and above the target. elaticity is the per-follow lerp
 * factor. restoreElaticity (0 to 1) pulls the offset back toward those defaults. pitchLimit and
 * yawLimit clamp rotation in degrees. tpsMaxDistance caps the camera's distance from its center
 * point.
 */
using pure.refactor.attributes;
using UnityEngine;
using UnityEngine.Serialization;

namespace game.cam
{
    public abstract class CamData_Dll :ScriptableObject
    {
        public Vector3 fpsOffset;

        [LayerType]
        public int ignoreLayers;

        public float distance = 7F;
        public float height = 3F;

        public float elaticity = 0.5F;


        public float tpsMaxDistance = 7;
        public float tpsMinDistance = 1;

        //第三人称摄像机中心点偏移
        [FormerlySerializedAs("offset")]
        public Vector3 tpsOffset = new Vector3(0,1,0);

        public Vector2 pitchLimit = new Vector2(-120, 120);
        public Vector2 yawLimit = new Vector2(-360, 360);


        [Range(0, 1)]
        public float restoreElaticity = 0.1F;


    }
}
