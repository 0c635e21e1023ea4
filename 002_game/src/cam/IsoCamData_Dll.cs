/*
 * A ScriptableObject with settings for IsoCameraSetting_Dll. offset is added to the focus point,
 * distance and height place the camera back and up, and elaticity (1 to 100) is scaled by 0.01
 * into a per-frame lerp. Only a SCENE type publishes itself to SceneCenter.
 */
using pure.refactor.attributes;
using pure.scene.enumerators;
using UnityEngine;

namespace game.cam
{
    public abstract class IsoCamData_Dll:ScriptableObject
    {
        public enum ScalarAxis { X,Y,Z}


        public CameraType type;
        public Vector3 offset;

        [LayerType]
        public int ignoreLayers;


        public float distance = 7F;
        public float height = 3F;


        [Range(1, 100)] public float elaticity = 1;


        public Axis scalarAxis = Axis.Y;
        public Vector2 range = new Vector2(3, 20);
    }
}
